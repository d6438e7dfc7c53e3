/*
 * Moves a note marker along its lane in time with the track and ranks the tap. Each unpaused
 * frame, ObjMovement either positions the note (state 0) or plays the tapped fade (state 1).
 * Positioning asks the track manager where the note's track time falls on screen and measures the
 * time delta. It marks the note in the zone when that delta is within the sloppy window, and calls
 * Missed once the note crosses the kill line. Once Tapped is set, TappedAndDie ranks the delta
 * stored on the last in-zone frame, reports the hit and leaves play after one second.
 */
using UnityEngine;
using System.Collections;

public class CMarkerMovement : CBaseMarker
{
	float m_DeltaWhenTapped;
	Vector3 m_ZoneScale = new Vector3(1.2f, 1.2f, 1.2f);
	Vector3 m_TappedZoneScale = new Vector3(2.2f, 2.2f, 2.2f);
	Vector3 m_NormalScale = new Vector3(1.0f, 1.0f, 1.0f);
	
	// Use this for initialization
	void Start () 
	{
		if (m_Track >= 0)
		{
			m_Label = GetComponentInChildren<UILabel>();
		}
		else
		{
			m_Label = null;
		}
	}
	
	/// <summary>
	/// Resets all per-note state so the same object can serve a new note at trackPos and time.
	/// </summary>
	public void RestartMarker(int trackPos, float time)
	{
		m_State = 0;
		m_TimeInTheZone = 0;
		m_DeltaWhenTapped = 0f;
		Tapped = false;
		m_bIsInPlay = true;
		m_bInTheZone = false;
		m_TrackTime = time;
		m_Track = trackPos;
		StandardPositionInit();
	}

	/// <summary>
	/// Only clears m_bIsInPlay; the GameObject itself is not destroyed here.
	/// </summary>
	void DestroyMarker()
	{
		m_bIsInPlay = false;
	}
	
	/// <summary>
	/// A factor of 0.1 moves 10% of the remaining gap each frame. Once Tapped is set, the sprite is
	/// hidden at once instead of fading.
	/// </summary>
	void PlayWithScaleAndAlpha(Vector3 scale, float destAlpha)
	{
		transform.localScale = Vector3.Lerp(transform.localScale, scale, 0.1f);
		UISprite spr = GetComponent<UISprite>();
		if (spr == null)
		{
			spr = GetComponentInChildren<UISprite>();
		}
		if (spr)
		{
			spr.alpha = Mathf.Lerp(spr.alpha, destAlpha, 0.1f);

			if (Tapped)
			{
				spr.alpha = 0f;
			}
		}
	}
	
	/// <summary>
	/// The sign of the delta gives QUICK when negative, SLOW when positive and PERFECT when exactly
	/// zero. Its size picks the rank; the checks run from the great threshold to good to bad, and
	/// the first one that holds wins. Example: with thresholds 0.05, 0.1 and 0.2 and a delta of
	/// -0.08, the result is GOOD, shown as (COOL)(QUICK). The delta and both labels go to a debug
	/// stat.
	/// </summary>
	void RankTapTiming()
	{
		float absDelta = Mathf.Abs(m_DeltaWhenTapped);
		string timeRank = "(MISS)";
		string accuracy = "(PERFECT)";
		
		if (m_DeltaWhenTapped < 0f)
		{
			accuracy = "(QUICK)";	
		}
		else if (m_DeltaWhenTapped > 0f)
		{
			accuracy = "(SLOW)";
		}
		
		if (absDelta <= m_ActiveTrack.m_GreatSlopInSeconds)
		{
			GameManager.Instance.GetTrackManager().Notify(this, CTrackManager.eNotifications.GREAT, true);
			CScoring.Instance.LastNoteRank(CScoring.eRank.BOOP, absDelta);
			timeRank = "(BOOP)";
		}
		else if (absDelta <= m_ActiveTrack.m_GoodSlopInSeconds)
		{
			GameManager.Instance.GetTrackManager().Notify(this, CTrackManager.eNotifications.GOOD, true);
			CScoring.Instance.LastNoteRank(CScoring.eRank.GOOD, absDelta);
			timeRank = "(COOL)";
		}					
		else if (absDelta <= m_ActiveTrack.m_BadSlopInSeconds)
		{
			GameManager.Instance.GetTrackManager().Notify(this, CTrackManager.eNotifications.POOR, true);
			CScoring.Instance.LastNoteRank(CScoring.eRank.OKAY, absDelta);
			timeRank = "(OKAY)";
		}
		else
		{
			GameManager.Instance.GetTrackManager().Notify(this, CTrackManager.eNotifications.MISS, false);
			CScoring.Instance.LastNoteRank(CScoring.eRank.MISS, absDelta);
		}
		
		CStats.SetValue(eKey.DEBUG_LastTapRate, m_DeltaWhenTapped.ToString("N2") + timeRank + accuracy);
	}
	
	void Missed()
	{
		// Misses count only during GAMEPLAY, so in designer mode a marker past the kill line stays
		// in play.
		if (GameManager.Instance.GetState() == GameManager.eGameState.GAMEPLAY && m_bIsInPlay)
		{
			// A delta of 100 seconds ranks as MISS unless a slop threshold is at least that large.
			m_DeltaWhenTapped = 100f;
			RankTapTiming();
			
			// also update score
			GameManager.Instance.MissedNote();
			DestroyMarker();
		}
	}
	
	void WasNoteTapped()
	{
		if (Tapped)
		{
			StartCoroutine("TappedAndDie");
			// Moving to state 1 right after starting the coroutine stops further positioning and
			// tap checks, so the note is ranked only once.
			m_State = 1;
		}
	}
	
	void NoteIsTapped()
	{
		PlayWithScaleAndAlpha(m_TappedZoneScale, 0f);
	}
	
	IEnumerator TappedAndDie()
	{
		RankTapTiming();
		GameManager.Instance.GotNote();
		yield return new WaitForSeconds(1.0f);
		DestroyMarker();
	}
	
	void TimePositionNote()
	{
		// Track -1 follows the manager's mode: horizontal in HORIZONTAL mode, vertical otherwise. Tracks
		// 4 to 7 move vertically, and every other track moves horizontally.
		switch (m_Track)
		{
			case -1:
				if (GameManager.Instance.GetTrackManager().m_Mode == CTrackManager.eMode.HORIZONTAL)
				{
					HorizontalPositioning();
				}
				else
				{
					VerticalPositioning();
				}
				break;

			default:
				HorizontalPositioning();
				break;
			
			case 4:
			case 5:
			case 6:
			case 7:
				VerticalPositioning();
				break;
		}
	}
	
	void HorizontalPositioning()
	{
		Vector3 destinationScale = m_NormalScale;
		float   destinationAlpha = 1.0f;
		
		Vector3 calcPosition = transform.localPosition;
		if (GameManager.Instance.GetTrackManager() == null)
		{
			return;
		}
		
		GameManager.Instance.GetTrackManager().CalculateHNoteScreenPosition(m_TrackTime, ref calcPosition);
		// Only x comes from the track time; y and z keep the start position, rounded up to whole
		// units.
		calcPosition.y = Mathf.CeilToInt(m_StartPos.y);
		calcPosition.z = Mathf.CeilToInt(m_StartPos.z);
		
		if (GameManager.Instance.GetState() == GameManager.eGameState.DESIGNER_MENUS)
		{
			CDesignerMarker dragObj = gameObject.GetComponent<CDesignerMarker>();
			if (dragObj)
			{
				// The drag offset is added after the timed position, so a dragged marker follows
				// the pointer while still moving with time.
				calcPosition += dragObj.m_Offset;
			}
		}
		
		transform.localPosition = calcPosition;
		
		float timeDelta = GameManager.Instance.GetTrackManager().GetTimeDelta(m_TrackTime);
		m_TimeDelta = timeDelta;
		SetLabelDeltaTime(timeDelta);

		// m_DeltaWhenTapped changes only while the note is in the zone, so a tap registered later
		// is ranked with the last in-zone delta.
		if (Mathf.Abs(timeDelta) <= m_ActiveTrack.m_SloppySeconds)
		{
			m_DeltaWhenTapped = timeDelta;
			m_bInTheZone = true;
			destinationScale = m_ZoneScale;
		}
		else
		{
			m_bInTheZone = false;
		}
		
		PlayWithScaleAndAlpha(destinationScale, destinationAlpha);
		
		// Horizontal notes are missed once they pass the kill x line to the right.
		if (calcPosition.x > GameManager.Instance.GetTrackManager().m_KillZonePositionX)
		{
			Missed();
		}
	}
	
	void VerticalPositioning()
	{
		Vector3 destinationScale = m_NormalScale;
		float   destinationAlpha = 1.0f;
		
		Vector3 calcPosition = transform.localPosition;
		GameManager.Instance.GetTrackManager().CalculateVNoteScreenPosition(m_TrackTime, ref calcPosition);
		
		calcPosition.x = Mathf.CeilToInt(m_StartPos.x);
		calcPosition.z = Mathf.CeilToInt(m_StartPos.z);
		
		if (GameManager.Instance.GetState() == GameManager.eGameState.DESIGNER_MENUS)
		{
			CDesignerMarker dragObj = gameObject.GetComponent<CDesignerMarker>();
			if (dragObj)
			{
				calcPosition += dragObj.m_Offset;
			}
		}
		
		transform.localPosition = calcPosition;
		
		float timeDelta = GameManager.Instance.GetTrackManager().GetTimeDelta(m_TrackTime);
		m_TimeDelta = timeDelta;
		SetLabelDeltaTime(timeDelta);

		if (Mathf.Abs(timeDelta) <= m_ActiveTrack.m_SloppySeconds)
		{
			m_DeltaWhenTapped = timeDelta;
			m_bInTheZone = true;
			destinationScale = m_ZoneScale;
		}
		else
		{
			m_bInTheZone = false;
		}
		
		PlayWithScaleAndAlpha(destinationScale, destinationAlpha);
		
		// Vertical notes are missed once they fall below the kill y line.
		if (calcPosition.y < GameManager.Instance.GetTrackManager().m_KillZonePositionY)
		{
			Missed();
		}
	}
	
	void ObjMovement()
	{
		// Without an active track, the marker leaves play at once.
		if (m_ActiveTrack == null)
		{
			DestroyMarker();
			return;
		}
		
		switch (m_State)
		{
		case 0:
			TimePositionNote();
			WasNoteTapped();
			break;
		case 1:
			NoteIsTapped();
			break;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Paused frames skip all movement and tap checks, so notes hold still.
		if (GameManager.Instance.IsPaused())
		{
			return;
		}

		ObjMovement();
	}
}
