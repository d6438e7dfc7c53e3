/*
 * Moves a marker from depth 256 straight forward to depth 0 at its current x and y, then spins it
 * about z for a hold period, then takes it out of play. RestartMarker resets this sequence. Update
 * advances one step per frame, and the zoom hands over to the spin on the frame it ends. Both
 * phases count progress from 0 to 1.
 */
using UnityEngine;

public class CMarkers : CBaseMarker
{
	static class eState { public const int ZOOM_IN = 0, MOVING = 1, END_TRACK = 2; }
	public float m_ZoomTimeInSeconds;
	public float m_HoldTimeInSeconds;
	// Use this for initialization
	void Start ()
	{
		// A zero or negative zoom time would break the per-frame step that RestartMarker computes
		// from it, so it falls back to one second.
		if (m_ZoomTimeInSeconds <= 0.0f)
			m_ZoomTimeInSeconds = 1.0f;
	}
	
	public void SetActiveTrack(CTrackSeqData pActiveTrack)
	{
		m_ActiveTrack = pActiveTrack;
	}
	
	public void RestartMarker(Transform xForm, float time)
	{
		m_State = eState.ZOOM_IN;
		// Progress moves per Update, not per second, assuming 30 frames a second. A one-second
		// zoom gives a step of 1/30, which reaches 1 after 30 frames.
		m_TimeDelta = 1.0f / (m_ZoomTimeInSeconds * 30.0f);
		m_TimeInTheZone = 0.0f;
		m_bIsInPlay = true;
		m_bInTheZone = false;
		m_TrackTime = time;
		m_Track = 0;
		
		m_StartPos.x = xForm.localPosition.x;
		m_StartPos.y = xForm.localPosition.y;
		m_StartPos.z = 256.0f;
		m_EndPos.x = m_StartPos.x;
		m_EndPos.y = m_StartPos.y;
		m_EndPos.z = 0.0f;
		m_Time = 0.0f;
		transform.localPosition = m_StartPos;
	}

	void DestroyMarker()
	{	
		m_bIsInPlay = false;
	}

	void ZoomMarker()
	{
		Vector3 position = Vector3.Lerp(m_StartPos, m_EndPos, m_Time);
		transform.localPosition = position;
		m_Time += m_TimeDelta;
		if (m_Time >= 1.0f)
		{
			m_Time = 0.0f;
			m_TimeDelta = 1.0f / (m_HoldTimeInSeconds * 30.0f);	
			m_State = eState.MOVING;
			// Calling HoldMarker here starts the spin on the same frame the zoom finishes, so no
			// frame is lost between the two phases.
			HoldMarker();
		}
	}

	void HoldMarker()
	{
		transform.Rotate(0.0f, 0.0f, m_TimeDelta * 40.0f);
		m_Time += m_TimeDelta;
		if (m_Time >= 1.0f)
		{
			m_Time = 0.0f;
			m_State = eState.END_TRACK;
			DestroyMarker();
		}
	}

	void Update ()
	{
		switch (m_State)
		{
			case eState.ZOOM_IN:
				ZoomMarker();
				break;
			
			case eState.MOVING:
				HoldMarker();
				break;
			
			// A finished marker stays out of play.
			case eState.END_TRACK:
				break;
			
			// Any state other than zoom, hold or end starts the zoom again on the next frame.
			default:
				m_State = eState.ZOOM_IN;
				break;
		}
	}
}
