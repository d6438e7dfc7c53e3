/*
 * Fires one inspector-chosen game event through GameManager, either whenever the object becomes
 * enabled or when it is clicked, as m_bFireOnClick decides. The event is always passed with the
 * text -undefined- as its second argument.
 */
using UnityEngine;

/// <summary>
/// CGameEvents
///		Acts as a hook to fire game events to anything (eg, buttons).
/// </summary>
public class CGameEvents : MonoBehaviour 
{	//---------------------------------------------------------
	#region VARIABLES
	public bool m_bFireOnClick;
	
	public enum eType
	{
		NONE	 		= 0,
		NEW_GAME,
		PAUSE_GAME,
		RESUME_GAME,
		EXIT_GAME,
		SAVE_GAME,
		LOAD_GAME,
		RESTORE_GAME,
		LEVEL_SUCCESS,
		LEVEL_FAIL,
		LEVEL_RETRY,
		LEVEL_QUIT,
		LEVEL_END,
		
		DESIGNER_INIT,
		DESIGNER_EDIT,
		DESIGNER_LOAD_FILE,
		DESIGNER_SAVE_FILE,
		DESIGNER_EXIT,
		DESIGNER_EDIT_MODE_TOGGLE,
		DESIGNER_RESET_TRACK,
		DESIGNER_QUICK_PLAY,
		DESIGNER_LOAD_LEVEL,	
		DESIGNER_RESTART_SONG,
		
		/// <summary>
		/// DEBUG_RESET_IAP is pinned at 1000, while the other values count up from 0.
		/// </summary>
		DEBUG_RESET_IAP			= 1000,
	};
	public eType m_Event;
	
	#endregion

	//---------------------------------------------------------
	#region MAIN FUNCTIONALITY
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	void OnEnable()
	{
		// OnEnable runs on every re-enable, so an event fired on enable repeats each time the
		// object is shown again.
		if( m_bFireOnClick == false )
		{
			//fire event as soon as enabled
			FireEvent();
		}
	}
	
	void FireEvent()
	{
		Debug.Log("CGameEvents->FireEvent:"+m_Event);
		
		GameManager.Instance.FireGameEvent(m_Event, "-undefined-");
	}
	
	void OnClick()
	{
		if( m_bFireOnClick )
		{
			FireEvent();
		}
	}
	#endregion
}
