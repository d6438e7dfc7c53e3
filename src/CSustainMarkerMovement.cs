/*
 * Moves a held (sustain) note along a horizontal track each frame and ranks it by how long it was
 * held in the tap zone. Update calls TimePositionNote while the state is TIME_POSITION_ITEM. That
 * method places the head from the note's track time, stretches the tail and filler to the end
 * time, and adds up the held time and the in-zone time. When a tapped note's in-zone time reaches
 * m_SustainTime, WasNoteTapped starts TappedAndDie, which ranks the note, reports it, and takes it
 * out of play after 0.2 s. If the tail passes the kill zone first, Missed ranks the note and
 * reports a missed note during gameplay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSustainMarkerMovement : CBaseMarker
{
	/// <summary>
	/// Values for m_State that Update switches on; WAS_NOTE_TAPPED only shows the tapped scale
	/// while TappedAndDie runs.
	/// </summary>
	static class eState { public const int TIME_POSITION_ITEM = 0, WAS_NOTE_TAPPED = 1; }
	public float m_SustainTime = 0;
	public Transform m_HeadMarker = null;
	public Transform m_FillerMarker = null;
	public Transform m_TailMarker = null;
	public float m_TimeInTheZoneHeld = 0;
	/// <summary>
	/// Target scales for the per-frame lerp: zone scale while inside the timing window, tapped
	/// scale once the hold is finished.
	/// </summary>
	private Vector3 m_ZoneScale = new Vector3(1.2f, 1.2f, 1.2f);
	private Vector3 m_NormalScale = new Vector3(1.0f, 1.0f, 1.0f);
	private Vector3 m_TappedScale = new Vector3(1.4f, 1.4f, 1.4f);
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	/// <summary>
	/// Resets every counter so a pooled marker can be reused; y is the row times the negative track
	/// spacing, so track 2 with spacing 100 sits at y = -200.
	/// </summary>
	public void RestartMarker(int trackPos, float time)
	{
		m_State = eState.TIME_POSITION_ITEM;
		Tapped = false;
		m_TimeInTheZone = 0f;
		m_TimeInTheZoneHeld = 0f;
		
		m_bIsInPlay = true;
		m_bInTheZone = false;
		m_TrackTime = time;
		m_Track = trackPos;
		m_StartPos.x = -512;
		m_StartPos.y = -GameManager.Instance.GetTrackManager().m_TrackVerticalSpacing * m_Track;
		
		m_EndPos.x = 512;
		m_EndPos.y = m_StartPos.y;
		m_Time = 0.0f;
		
		transform.localPosition = m_StartPos;
	}
	
	private void DestroyMarker()
	{
		m_bIsInPlay = false;
	}
	
	
	private void NoteIsTapped()
	{
		transform.localScale = m_TappedScale;
	}
	
	private void WasNoteTapped()
	{
		if(Tapped)
		{
			StartCoroutine("TappedAndDie");
			m_State = eState.WAS_NOTE_TAPPED;
		}
	}
	
	private void RankTapTiming()
	{
		// For example, 1.7 s held of a 2.0 s sustain gives 0.85 (GREAT/BOOP, remainder 0.3 s), and
		// 1.0 s held gives 0.5 (POOR/OKAY).
		float percent = m_TimeInTheZoneHeld / m_SustainTime;
		if(percent > 0.8f)
		{
			GameManager.Instance.GetTrackManager().Notify(this, CTrackManager.eNotifications.GREAT, false);
			CScoring.Instance.LastNoteRank(CScoring.eRank.BOOP, m_SustainTime - m_TimeInTheZoneHeld);
		}
		else if(percent > 0.6f)
		{
			GameManager.Instance.GetTrackManager().Notify(this, CTrackManager.eNotifications.GOOD, false);
			CScoring.Instance.LastNoteRank(CScoring.eRank.GOOD, m_SustainTime - m_TimeInTheZoneHeld);
		}
		else if(percent > 0.3f)
		{
			GameManager.Instance.GetTrackManager().Notify(this, CTrackManager.eNotifications.POOR, false);
			CScoring.Instance.LastNoteRank(CScoring.eRank.OKAY, m_SustainTime - m_TimeInTheZoneHeld);
		}
		else
		{
			GameManager.Instance.GetTrackManager().Notify(this, CTrackManager.eNotifications.MISS, false);
			CScoring.Instance.LastNoteRank(CScoring.eRank.MISS, m_SustainTime - m_TimeInTheZoneHeld);
		}
	}
	
	private void Missed()
	{
		if(GameManager.Instance.GetState() == GameManager.eGameState.GAMEPLAY)
		{
			RankTapTiming();
			GameManager.Instance.MissedNote();
			DestroyMarker();
		}
	}
	
	
	/// <summary>
	/// Started by name from WasNoteTapped; the delay lets the tapped scale show before m_bIsInPlay
	/// is cleared.
	/// </summary>
	private IEnumerator TappedAndDie()
	{
		RankTapTiming();
		GameManager.Instance.GotNote();
		yield return new WaitForSeconds(0.2f);
		DestroyMarker();
	}
	
	private void TimePositionNote()
	{
		Vector3 destinationScale = m_NormalScale;

		float xScale = 1.0f;

		Vector3 pos = transform.localPosition;
		GameManager.Instance.GetTrackManager().CalculateHNoteScreenPosition(m_TrackTime, ref pos);
		
		if(m_bTapped)
		{
			float zoneX = GameManager.Instance.GetTrackManager().GetTapZoneXCoordinate();
			
			// Once a tapped head reaches the tap zone, it is pinned at zoneX and held time grows
			// each frame.
			if(pos.x >= zoneX)
			{
				m_TimeInTheZoneHeld += CTimerTools.Instance.GameDeltaTime();
				pos.x = zoneX;
				destinationScale = m_ZoneScale;
				xScale = 1;
				Debug.Log("HOLD: " + m_TimeInTheZoneHeld + "/" + m_SustainTime);
				GameManager.Instance.SustainNote();
			}
			else
			{
				m_bInTheZone = false;
				destinationScale = m_NormalScale;
			}
			
			// Completion is tested against m_TimeInTheZone, which is counted from the timing
			// window below, not against the held time.
			if(m_TimeInTheZone >= m_SustainTime)
			{
				Debug.Log("SUSTAINED FOR " + m_TimeInTheZoneHeld + " secs. of " + m_SustainTime + " secs.");
				WasNoteTapped();
			}
		}
		
		pos.y = m_StartPos.y;
		pos.z = m_StartPos.z;
		
		if(GameManager.Instance.GetState() == GameManager.eGameState.DESIGNER_MENUS)
		{
			CDesignerMarker dm = this.gameObject.GetComponent<CDesignerMarker>();
			if(dm)
				pos += dm.m_Offset;
		}
		
		transform.localPosition = pos;
		
		Vector3 posEnd = m_TailMarker.localPosition;
		// The tail is a child of this marker, so it gets the offset from the head; with the head
		// at x 100 and the end at -200, the tail sits at -300, the filler at -150, and the filler
		// is 300 wide.
		GameManager.Instance.GetTrackManager().CalculateHNoteScreenPosition(m_TrackTime + m_SustainTime, ref posEnd);
		posEnd.y = m_StartPos.y;
		posEnd.z = m_StartPos.z;
		
		
		m_TailMarker.localPosition = posEnd - pos;
		
		Vector3 spot = m_TailMarker.localPosition;
		spot.x /= 2;
		m_FillerMarker.localPosition = spot;
		
		UISprite filler = m_FillerMarker.GetComponent<UISprite>();
		if(filler)
		{
			filler.width = (int)Mathf.Abs(pos.x - posEnd.x);
		}
		
		float delta = GameManager.Instance.GetTrackManager().GetTimeDelta(m_TrackTime);
		
		// The window runs from SloppySeconds before the note's time to sustain plus SloppySeconds
		// after; a delta of exactly 0 matches neither branch.
		if(delta < 0 && delta > -m_ActiveTrack.m_SloppySeconds)
		{
			m_bInTheZone = true;
			destinationScale = m_ZoneScale;
		}
		else if(delta > 0 && delta <= (m_SustainTime + m_ActiveTrack.m_SloppySeconds))
		{
			m_bInTheZone = true;
			destinationScale = m_ZoneScale;
		}
		else
		{
			m_bInTheZone = false;
			destinationScale = m_NormalScale;
		}
		
		if(m_bInTheZone)
		{
			m_TimeInTheZone += CTimerTools.Instance.GameDeltaTime();
		}
		
		// Moves 10% of the way to the target scale each frame, so size changes ease in.
		transform.localScale = Vector3.Lerp(transform.localScale, destinationScale, 0.1f);
		
		// The m_bIsInPlay check stops Missed from running again once DestroyMarker has cleared it.
		if(posEnd.x > GameManager.Instance.GetTrackManager().m_KillZonePositionX && m_bIsInPlay)
		{
			Missed();
		}
	}
	
	void Update ()
	{
		// A marker with no active track is taken out of play without being ranked.
		if(m_ActiveTrack == null)
		{
			DestroyMarker();
			return;
		}
		
		switch(m_State)
		{
			case eState.TIME_POSITION_ITEM:
			{
				TimePositionNote();
				break;
			}
					
			case eState.WAS_NOTE_TAPPED:
			{
				NoteIsTapped();
				break;
			}
		}
	}
}
