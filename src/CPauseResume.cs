/*
 * Pauses the game timer group whenever the object is enabled and resumes it on click.
 */
using UnityEngine;

public class CPauseResume : MonoBehaviour {

	public bool m_bPaused;
		
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	void OnEnable()
	{
		CTimerTools.Instance.PauseGameGroup();
	}
	
	public void OnClick()
	{
		CTimerTools.Instance.ResumeGameGroup();
	}
}
