/*
 * On click, hands its assigned level to GameManager, if one is set.
 */
using UnityEngine;

public class CSetupLevel : MonoBehaviour 
{
	public CLevelElement    m_pLevelToLoad;
	
	void OnClick()
	{
		if( m_pLevelToLoad )
		{
			GameManager.Instance.m_LevelToLoad = m_pLevelToLoad;
		}
	}
}
