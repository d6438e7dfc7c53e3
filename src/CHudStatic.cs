/*
 * In Awake, registers the fail, level-complete and designer screens and this component itself with
 * GameManager, so they are reachable before any Start runs.
 */
using UnityEngine;

public class CHudStatic : MonoBehaviour 
{
	public GameObject m_DesignerScreen;
	public GameObject m_LevelFailedScreen;
	public GameObject m_LevelCompletedScreen;

	public GameObject[] m_DesignerModeScreensOn;
	public GameObject[] m_DesignerModeScreensOff;

	public GameObject[] m_GamePlayModeScreensOn;
	public GameObject[] m_GamePlayModeScreensOff;

	void Awake()
	{
		GameManager.Instance.m_FailScreen = m_LevelFailedScreen;
		GameManager.Instance.m_LevelEndScreen = m_LevelCompletedScreen;
		GameManager.Instance.m_DesignerScreen = m_DesignerScreen;

		GameManager.Instance.m_HudStatic = this;
	}

	void OnEnable()
	{
	}

}
