/*
 * Keeps a clamped game clock and forwards pausing to a scene time group. Each frame Update adds
 * the clamped delta from the timed component on this object to m_GameTime. Menu time reads the
 * engine delta directly.
 */
using UnityEngine;

public class CTimerTools : MonoBehaviour 
{
	///////////////////////////////////////////////////////////////////////////////////////
	// Singleton Accessor
	///////////////////////////////////////////////////////////////////////////////////////
	private static CTimerTools m_Instance;
	public static CTimerTools Instance
	{
		get
		{
			if( m_Instance == null )
				Debug.LogError( "You must attach this script to a Monobehaviour. Also, don't call it from Awake" );

			return m_Instance;
		}
	}
	///////////////////////////////////////////////////////////////////////////////////////
	public	SWP_TimedGameObject 	m_pTime;
	public	SWP_TimeGroupController m_PauseController;
	
	public	float					m_GameTime;
	public	float					m_GameTimeDelta;
	void Awake()
	{
		Debug.Log("CTimerTools has awoken...");
		m_Instance = this;
	}
	
	void OnEnable()
	{
		m_pTime 		= GetComponent<SWP_TimedGameObject>();
		
		// Finds the scene object named TimeGroupController by name, for pause and resume.
		GameObject pauseController 	= GameObject.Find("TimeGroupController");
		
		if( pauseController == null )
		{
			Debug.Log("NO PAUSE CONTROLLER IN SCENE!");
		}
		else
		{
			m_PauseController = pauseController.GetComponent<SWP_TimeGroupController>();
		}
	}
	
	void Update()
	{
		m_GameTimeDelta = GameDeltaTime();
		m_GameTime+= m_GameTimeDelta;
    }

    /////////////////////////////////////////////////////////
	// Time Functions
	/////////////////////////////////////////////////////////
	public	float GetDeltaTime()
	{
		return	Time.deltaTime;
	}

	public	float GameTimeScale()
	{
		return	Time.timeScale;
	}
	
	public	float GameDeltaTime()
	{
		float fReturn 							= m_pTime.TimedDeltaTime();
		// Caps a frame at 1/15 s: a 0.2 s hitch counts as about 0.067 s, while 0.0167 s at 60 fps
		// passes unchanged.
		if( fReturn > 1f/15 )
		{
			fReturn = 1f/15;
		}
		
		return	fReturn;
	}

	public	float MenusDeltaTime()
	{
		// Reads the engine delta directly rather than the timed component.
		return	Time.deltaTime;
	}

	public	void PauseGameGroup()
	{
		m_PauseController.PauseGroupTime();
	}

	public	void ResumeGameGroup()
	{
		m_PauseController.ResumeGroupTime();
	}
	
}
