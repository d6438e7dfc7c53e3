/*
 * Makes a note or event marker editable through NGUI callbacks. Every handler except
 * UserChangedSelection returns early unless the game is in DESIGNER_MENUS. Dragging adds to
 * m_Offset, which the movement code adds to the marker's timed position; releasing or clicking
 * resets it. Dropping one marker on another swaps their notes or events through GameManager.
 * Clicking an event marker arms m_bUserSelection, so the next popup change is sent to
 * GameManager.EditEvent and the arguments panel is then refreshed.
 */
using UnityEngine;


public class CDesignerMarker : MonoBehaviour 
{
	public CTrackSeqData.CNote m_RefTrackNote;
	public CTrackSeqData.CEvent m_RefTrackEvent;

	public Vector3 m_Offset;
	
	/// <summary>
	/// Set by a click on an event marker and cleared after one popup change, so a popup change with
	/// no click before it is ignored.
	/// </summary>
	bool m_bUserSelection;

	public void UserChangedSelection()
	{
		if (m_bUserSelection)
		{
			if (m_RefTrackEvent != null)
			{
				string description = UIPopupList.current.value;
				Debug.LogWarning("EVENT:" + description);
				GameManager.Instance.EditEvent(m_RefTrackEvent, description);
			}

			m_bUserSelection = false;

			// update event args
			if (m_RefTrackEvent != null)
			{
				Debug.Log("ARGUMENT UPDATE");
				// The arguments panel is looked up on this same GameObject; if it is absent, the
				// edit still applies without a refresh.
				CDesignerEventArguments args = gameObject.GetComponent<CDesignerEventArguments>();
				if (args != null)
				{
					args.ShowArguments(m_RefTrackEvent);
				}
			}
		}
	}

	public void UserEventArg01Change()
	{
		if (GameManager.Instance.GetState() != GameManager.eGameState.DESIGNER_MENUS)
		{
			Debug.Log ("Not In Designer Mode");
			return;
		}

		if (m_RefTrackEvent != null)
		{
			string description = UIPopupList.current.value;
			Debug.Log ("Arg01:" + description);
			m_RefTrackEvent.m_Arg01 = UIPopupList.current.value;
		}
		else
		{
			Debug.Log ("No Linkage to ref track");
		}
	}

	void OnDrop(GameObject draggedObj)
	{
		Debug.Log("DROPPED:" + draggedObj);
		if (GameManager.Instance.GetState() != GameManager.eGameState.DESIGNER_MENUS)
		{
			return;
		}

		CDesignerMarker marker = draggedObj.GetComponent<CDesignerMarker>();
		if (marker)
		{
			// A swap happens only between two markers of the same kind; a note dropped on an event
			// marker, or the reverse, does nothing.
			if (marker.m_RefTrackNote != null && m_RefTrackNote != null)
			{
				GameManager.Instance.SwapNotes(m_RefTrackNote, marker.m_RefTrackNote);
			}
			else if (marker.m_RefTrackEvent != null && m_RefTrackEvent != null)
			{
				GameManager.Instance.SwapEvents(m_RefTrackEvent, marker.m_RefTrackEvent);
			}
		}
	}

	void OnDrag(Vector2 drag)
	{
		if (GameManager.Instance.GetState() != GameManager.eGameState.DESIGNER_MENUS)
		{
			return;
		}

		m_Offset.x += drag.x;
		m_Offset.y += drag.y;
	}

	void OnPress(bool isDown)
	{
		if (GameManager.Instance.GetState() != GameManager.eGameState.DESIGNER_MENUS)
		{
			return;
		}

		if (isDown == false)
		{
			m_Offset.Set(0,0,0);
		}
	}

	void OnClick()
	{
		if (GameManager.Instance.GetState() != GameManager.eGameState.DESIGNER_MENUS)
		{
			return;
		}

		Debug.LogWarning ("OnClick()");
		m_Offset.Set(0,0,0);

		if (m_RefTrackNote != null)
		{
			GameManager.Instance.ClickedEditableNote(m_RefTrackNote);
		}
		else if (m_RefTrackEvent != null)
		{
			m_bUserSelection = true;
			Debug.Log ("EDIT SEQ EVENT:" + m_RefTrackEvent.m_Event);
		}
	}
}
