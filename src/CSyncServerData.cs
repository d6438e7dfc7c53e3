/*
 * Click handler that refuses to act while a server sync is flagged as running.
 */
using UnityEngine;

public class CSyncServerData : MonoBehaviour 
{
	bool m_bSyncing;
	public	CCard[]					m_GameCardPrefabs;
	
	void OnClick()
	{
		if( m_bSyncing )
		{
			Debug.Log("SERVER TASK RUNNING - PLEASE WAIT!");
			return;
		}
	}
}
