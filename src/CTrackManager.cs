/*
 * Drives a rhythm-game note track: it owns one instantiated copy of a level's sequence data, keeps
 * the song's audio and that sequence's clock in step, and spawns, positions and destroys the
 * marker objects that scroll toward the tap zones. Update branches on the game state: in gameplay
 * it recomputes layout from UI anchor transforms, advances the clock, refreshes lane visibility
 * and spawns a batch of markers whenever the sequence raises NotesToPlay. In the designer it
 * instead rebuilds a window of editable markers around the current time. GameManager events (new
 * game, retry, fail, end, designer init) each stop the song and destroy the dynamic markers.
 * Timeline events run as coroutines that wait, through PauseRoutine, until the sequence clock
 * reaches their time.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using LitJson;

/// <summary>
/// Lanes 0-3 are the horizontal lanes and lanes 4 onward the vertical ones, as the offset of 4 used
/// in ShowTrackMarkers, Notify and DesignerUpdateActiveTrack shows.
/// </summary>
public class CTrackManager : MonoBehaviour
{
	/// <summary>
	/// Which lane set the designer edits; SetEditModeHorizontal and SetEditModeVertical switch it
	/// together with the tap zone and lane flags.
	/// </summary>
	public enum eMode
	{
		HORIZONTAL = 0,
		VERTICAL,
	}

	/// <summary>
	/// Values index m_bTapZones and m_TapZoneObjects; only RIGHT (index 0, horizontal lanes) and
	/// BOTTOM (index 1, vertical lanes) are recomputed by ShowTrackMarkers.
	/// </summary>
	public enum eTapZone
	{
		RIGHT = 0,
		BOTTOM,
		LEFT,
		TOP,
	}

	/// <summary>
	/// Negative values are resolved in Marker: EMPTY_SLOT instantiates m_MarkerEmptySlot and
	/// AUTO_COLOR (implicitly -1) picks m_MarkerPrefabs by lane index, while non-negative values
	/// index m_MarkerPrefabs directly.
	/// </summary>
	public enum eMarkers
	{
		// Dynamic Options here...
		EMPTY_SLOT = -2,
		AUTO_COLOR,
		// Hard references here...
		COLOR01 = 0,
		COLOR02,
		COLOR03,
		COLOR04,
	}
	
	/// <summary>
	/// Hit grade passed to Notify; NONE spawns no popup, and neither NONE nor MISS spawns the star
	/// animation.
	/// </summary>
	public enum eNotifications
	{
		NONE = 0,
		MISS,
		POOR,
		GOOD,
		GREAT,
	}

	public enum eLane
	{
		NUM01 = 0,
		NUM02,
		NUM03,
		NUM04,
	}

	/// <summary>
	/// Handle returned by MasterAudio.PlaySound for the current song; the AudioSource of its
	/// ActingVariation is where playback time is read and set, and StartSong and UpdateTimeline
	/// replace the handle.
	/// </summary>
	public PlaySoundResult			m_PlaySoundResult;

	/// <summary>
	/// Gates DesignerUpdateActiveTrack; set true by HandleOn_DesignerInit and false by the retry
	/// handler, CloseDesigner and SuspendDesigner.
	/// </summary>
	public bool						m_bDesignerMode				= false;

	// Track Arrays
	public eMode 					m_Mode 						= eMode.HORIZONTAL;
	/// <summary>
	/// Indexed by eTapZone; SetEditModeHorizontal and SetEditModeVertical write indices 0-3, so the
	/// inspector must size it to at least four.
	/// </summary>
	public bool[] 					m_bTapZones;
	public GameObject[] 			m_TapZoneObjects;
	/// <summary>
	/// Visibility flags for lanes 0-3, rewritten every frame by ShowTrackMarkers from marker
	/// counts; its length also sets how many horizontal lanes DesignerUpdateActiveTrack fills.
	/// </summary>
	public bool[] 					m_HLaneMarkers;
	public GameObject[]				m_HLaneMarkerObjects;
	/// <summary>
	/// Visibility flags for the vertical lanes, read from m_MarkerTrackCounts starting at lane 4;
	/// its length sets how many vertical lanes the designer fills.
	/// </summary>
	public bool[] 					m_VLaneMarkers;
	public GameObject[] 			m_VLaneMarkerObjects;

	// Notes Track
	public GameObject 				m_ContainerForMarkers;
	/// <summary>
	/// Prefab for NONE notes; markers made from it go into m_BlankMarkersInPlay rather than the
	/// playable note list.
	/// </summary>
	public GameObject 				m_MarkerEmptySlot;

	/// <summary>
	/// Prefab for designer event rows; EventMarker uses whichever of UIPopupList,
	/// CDesignerEventArguments, CMarkerMovement and CDesignerMarker it carries.
	/// </summary>
	public GameObject				m_MarkerEventSlot;

	// color blocks
	public GameObject[] 			m_MarkerPrefabs;
	// Special colors blocks for sustains
	public GameObject[] 			m_SustainMarkerPrefabs;

	// swipes
	public GameObject[] 			m_SwipeMarkerPrefabs;

	// breadcrumbs
	public GameObject[] 			m_BreadcrumbMarkerPrefabs;
	public GameObject 				m_TapZoneColoredPrefab;
	public float 					m_SongDuration;

	// Internals
	private CTrackSeqData 			m_ActiveTrack = null;
	/// <summary>
	/// Live playable markers: GetMarkerInTheZone searches it, CountMarkersPerTrack counts it per
	/// lane, and DestroyFinishedNotes prunes entries whose m_bIsInPlay went false.
	/// </summary>
	public List <CBaseMarker> 		m_NoteMarkersInPlay;
	/// <summary>
	/// Event row markers created by EventMarker in the designer.
	/// </summary>
	public List <CBaseMarker> 		m_EventMarkersInPlay;
	/// <summary>
	/// Empty-slot markers; only DestroyAllNotes destroys these, CleanupMarkersInPlay leaves them
	/// alone.
	/// </summary>
	public List <CBaseMarker>		m_BlankMarkersInPlay;
	/// <summary>
	/// Notification popups, star animations, pop-up markers and particles; CleanupMiscObjects
	/// destroys them all at once.
	/// </summary>
	private List <GameObject> 		m_MiscObjectsInPlay	= new List <GameObject>();
	/// <summary>
	/// One marker count per lane; ShowTrackMarkers reads entries 0-3 for horizontal lanes and
	/// entries from 4 on for vertical lanes.
	/// </summary>
	private int[] 					m_MarkerTrackCounts = new int[CTrackSeqData.NUM_LANES];

	// 4x4 grid of trigger to spawn new sequence
	public Transform[]				m_TriggerPositions;

	// Events markers
	public GameObject 				m_HeartMarkerPrefab;
	public GameObject 				m_MusicNoteMarkerPrefab;
	public GameObject[] 			m_StickerMarkerPrefabs;

	public GameObject				m_NotificationGreat;
	public GameObject				m_NotificationGood;
	public GameObject				m_NotificationPoor;
	public GameObject				m_NotificationMiss;
	/// <summary>
	/// Indexed by lane &amp; 3, so lanes 1 and 5 share the same star animation prefab.
	/// </summary>
	public GameObject[]				m_TappedNoteAnimationPrefabs;

	/// <summary>
	/// Overwritten every frame by CalculateTapZonesSpacing from m_HPosXFormRef[0]; until that first
	/// runs, the inspector value is the divisor of the spacing multiplier.
	/// </summary>
	public float					m_TapZonePositionX;
	public float					m_KillZonePositionX;
	/// <summary>
	/// Distance between the first two horizontal lane anchors; Notify offsets popups by this much
	/// per lane.
	/// </summary>
	public float					m_TrackVerticalSpacing;

	public float					m_TapZonePositionY;
	public float					m_KillZonePositionY;
	/// <summary>
	/// Distance between the first two vertical lane anchors; Notify offsets vertical-lane popups by
	/// this much per lane.
	/// </summary>
	public float					m_TrackHorizontalSpacing;
	/// <summary>
	/// Pixels of travel per second of time delta; used for both the horizontal and the vertical
	/// note positions.
	/// </summary>
	public float					m_HorizontalSpacing;
	public bool						m_bShowTapTimers		= false;

	/// <summary>
	/// Which event lane the designer shows and edits, passed to GetEvent in
	/// DesignerUpdateActiveTrack.
	/// </summary>
	public int						m_EditEventLine			= 0;


	private float					m_SongTimeRemaining		= 0.0f;
	/// <summary>
	/// Counts markers spawned since the last Reset (empty slots, events and pop-ups excluded), not
	/// notes tapped.
	/// </summary>
	int								m_TotalNotes			= 0;
	int                             m_TimeBeforeSliderUpdate = 0;

	/// <summary>
	/// Target alpha that lane marker sprites fade toward while their lane holds markers.
	/// </summary>
	public float					m_VisibleTrackAlpha		= 0.0f;

	public GameObject				m_ContainerForNotifications;

	/// <summary>
	/// Reference X compared against the first horizontal anchor to derive the spacing multiplier.
	/// </summary>
	public float					m_BaseXPosRef;
	public Transform[]				m_HPosXFormRef;
	public Transform[]				m_VPosXFormRef;

	/// <summary>
	/// Indexed by lane &amp; 3 to tint swipe markers.
	/// </summary>
	public Color[]					m_SwipeMarkerColors;
	public GameObject				m_ContainerForParticles;
	public GameObject[]				m_Particles;

	/// <summary>
	/// In the designer only, decides whether a marker rebuild also fires the timeline events.
	/// </summary>
	public bool						m_bTriggerTimelineEvents;

	public int GetTotalNotesPlayed ()
	{
		return m_TotalNotes;
	}

	/// <summary>
	/// Publishes the sequence clock to CStats each frame, both raw seconds and formatted for
	/// display.
	/// </summary>
	private void ShowTime()
	{
		if ( m_ActiveTrack != null )
		{
			CStats.SetValue( eKey.Clock,			m_ActiveTrack.m_Time );
			CStats.SetValue( eKey.ClockDisplay,		CTools.TimeFromFloat( m_ActiveTrack.m_Time ));
		}
	}

	#region pause
	// Returns the coroutine
	public UnityEngine.Coroutine
	_sync(
		) {
		// Each call starts a fresh PauseRoutine; yielding the returned Coroutine makes the caller
		// wait until it finishes.
		return StartCoroutine(PauseRoutine());
	}

	// Activates only when the game is paused
	public
		IEnumerator PauseRoutine(
		){
			// While paused, polls once per fixed update.
			while(GameManager.Instance.IsPaused())
			{
				yield return new WaitForFixedUpdate();
			}
		
			// This final yield makes each _sync last at least until end of frame, so the timeline
			// event loops advance at most one check per frame instead of spinning.
			yield return new WaitForEndOfFrame();
	}
	#endregion

	/// <summary>
	/// Subscribes to GameManager's static events; SetEditModeHorizontal writes into the inspector
	/// arrays, so they must already be assigned when the component wakes.
	/// </summary>
	private void Awake()
	{
		Debug.Log("TrackManager is Awake");
		GameManager.On_NewGame						+= new GameManager.GameHandler_NewGame		( HandleOn_NewGame );

		GameManager.On_LevelRetry					+= new GameManager.GameHandler_LevelRetry	( HandleOn_LevelRetry );
		GameManager.On_LevelFail					+= new GameManager.GameHandler_LevelFail	( HandleOn_LevelFail );
		GameManager.On_LevelEnd						+= new GameManager.GameHandler_LevelEnd		( HandleOn_LevelEnd );
		
		GameManager.On_DesignerInit					+= new GameManager.GameHandler_DesignerInit	( HandleOn_DesignerInit );
		
		SetEditModeHorizontal();

	}

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Unlike the other handlers this checks m_ActiveTrack directly, so with no track it only logs;
	/// Reset below still goes through GetActiveTrack, which creates one from the current level.
	/// </summary>
	void HandleOn_DesignerInit()
	{
		Debug.Log("CTrackManager::DesignerInit");
		StopAllCoroutines();

		if ( m_ActiveTrack != null )
		{
			m_ActiveTrack.HandleOn_NewGame();
			m_ActiveTrack.DesignerInit ();
		}
		else
		{
			Debug.Log("Active Track is NULL");
		}

		StopAudio ();

		CleanupDynamicMarkers();

		Reset ();

		// Causes the track to create and Instantiate Markers
		m_bDesignerMode = true;
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	private void StopAudio()
	{
		StopSong();
	}

	/// <summary>
	/// Destroys note and event markers plus misc objects; blank markers are not part of this
	/// cleanup.
	/// </summary>
	void CleanupDynamicMarkers()
	{
		CleanupMarkersInPlay();
		CleanupMiscObjects();
	}

	/// <summary>
	/// GetActiveTrack may instantiate the sequence from GameManager's current level if none exists
	/// yet.
	/// </summary>
	void HandleOn_NewGame()
	{
		StopAllCoroutines();

		Debug.Log("CTrackManager::On_NewGame Event was fired!");
		GetActiveTrack().HandleOn_NewGame();

		StopAudio();

		CleanupDynamicMarkers();

		Reset ();
	}

	/// <summary>
	/// Same teardown as a new game, and additionally leaves designer mode.
	/// </summary>
	void HandleOn_LevelRetry()
	{
		StopAllCoroutines();

		Debug.Log ("CTrackManager::HandleOn_LevelRetry");

		GetActiveTrack().HandleOn_LevelRetry();

		StopAudio ();

		CleanupDynamicMarkers();		
	
		Reset ();

		m_bDesignerMode = false;
	}
	
	/// <summary>
	/// Unlike the other handlers it neither stops coroutines nor calls Reset, so pending timeline
	/// coroutines keep waiting on the clock.
	/// </summary>
	void HandleOn_LevelFail()
	{
		GameManager.Instance.m_LevelBeingPlayed.Failed();

		GetActiveTrack().HandleOn_LevelFail();
		
		StopAudio ();
		
		CleanupDynamicMarkers();
	}
	
	/// <summary>
	/// Stops coroutines first so no timeline event fires during teardown, then unlocks the level's
	/// completion content.
	/// </summary>
	public void HandleOn_LevelEnd()
	{
		// Turn off track updating
		StopAllCoroutines();

		GameManager.Instance.m_LevelBeingPlayed.UnlockCompletionContent();
		
		StopAudio ();
		
		CleanupDynamicMarkers();
	}

	/// <summary>
	/// Lazily creates the track from GameManager's current level the first time it is asked for;
	/// returns null only if that instantiation yields no CTrackSeqData.
	/// </summary>
	public CTrackSeqData GetActiveTrack()
	{
		if( m_ActiveTrack != null )
		{
			return m_ActiveTrack;
		}

		Debug.Log("No Active Track set up - Default to 0-0");
		// Always default to the current level selected by the User
		SetActiveTrack( GameManager.Instance.m_LevelBeingPlayed );
		return m_ActiveTrack;		
	}

	/// <summary>
	/// Instantiates a copy of the sequence prefab's GameObject under this one, so runtime and
	/// designer edits touch the copy; m_ActiveTrack stays null when the copy has no CTrackSeqData.
	/// </summary>
	private void ActivateGameplayTrack( CTrackSeqData pTrack )
	{
		GameObject obj		= Instantiate( pTrack.gameObject ) as GameObject;
		obj.transform.parent= gameObject.transform;

		m_ActiveTrack		= obj.GetComponent<CTrackSeqData>();
	}


	public void SetActiveTrack( CLevelElement pLevelConfig )
	{
		int act		= pLevelConfig.m_Act;
		int scene	= pLevelConfig.m_Scene;

		Debug.Log("SetActiveTrack->" + act + "-" + scene);
		string clipNameRef	= "_Track" + act.ToString() + "_" + scene.ToString();

		// Do we have an active track
		if(m_ActiveTrack)
		{
			Debug.Log("OLD Track Cleanup");
			// The old copy is destroyed before the new one is made, so only one sequence instance
			// hangs under this object.
			Destroy(m_ActiveTrack.gameObject);
			m_ActiveTrack = null;
		}

		ActivateGameplayTrack( pLevelConfig.m_Sequence );

		if( m_ActiveTrack == null )
		{
			Debug.Log("SetActiveTrack()->FAILED");
		}
	}

	/// <summary>
	/// Returns the clip length in seconds of the playing variation, or 1.0 when there is no sound
	/// handle, no variation or no clip.
	/// </summary>
	public float GetActiveSongDuration()
	{
		float fDuration = 1.0f;

		if( GetActiveTrack() != null )
		{
			if(m_PlaySoundResult == null || m_PlaySoundResult.ActingVariation == null )
			{
			
			}
			else
			{
				if( m_PlaySoundResult.ActingVariation.audio.clip )
				{
					fDuration = m_PlaySoundResult.ActingVariation.audio.clip.length;
				}
			}
		}

		return fDuration;
	}

	/// <summary>
	/// t is a fraction of the song: with a 180 s clip, t = 0.5 sets the sequence clock,
	/// AudioSource.time and MasterAudio's position all to 90 s. Without a clip the duration is 1.0,
	/// so t is taken as seconds. Does nothing without a sound handle.
	/// </summary>
	public void ScrubTime(float t)
	{
		if( GetActiveTrack() != null )
		{
			if(m_PlaySoundResult == null || m_PlaySoundResult.ActingVariation == null )
			{
			}
			else
			{
                m_TimeBeforeSliderUpdate = 10;

				float fDuration = 1.0f;
				if(m_PlaySoundResult.ActingVariation.audio.clip)
				{
					fDuration = m_PlaySoundResult.ActingVariation.audio.clip.length;
				}
				GetActiveTrack().m_Time = fDuration * t;
				m_PlaySoundResult.ActingVariation.audio.time = fDuration * t;
				m_PlaySoundResult.ActingVariation.JumpToTime(fDuration * t);
			}
		}
	}

	public bool IsTrackPlaying()
	{
		bool bIsPlaying = false;

		if( GetActiveTrack() != null )
		{
			if( m_PlaySoundResult.ActingVariation == null )
			{
			}
			else
			{
				bIsPlaying = m_PlaySoundResult.ActingVariation.audio.isPlaying;
			}
		}
		return bIsPlaying;
	}

	/// <summary>
	/// Pausing goes through the variation's Pause, while unpausing calls AudioSource.Play directly.
	/// </summary>
	public void PauseTrack( bool bPause )
	{
		if( GetActiveTrack() == null )
		{
			Debug.Log("ActiveTrack is NULL");
		}
		
		if( m_PlaySoundResult.ActingVariation == null )
		{
			Debug.Log("ActingVariation is NULL");
		}

		if( bPause == true )
		{
			m_PlaySoundResult.ActingVariation.Pause();
		}
		else
		{
			m_PlaySoundResult.ActingVariation.audio.Play();
		}

		Debug.Log("CTrackManager;:PauseTrack->"+ bPause );

	}

	public void ResumeTrack( bool bPause )
	{	
		Debug.Log("Resume Track");
		if( GetActiveTrack() == null )
		{
			Debug.Log("ActiveTrack is NULL");
		}

		if(m_PlaySoundResult.ActingVariation == null )
		{
			Debug.Log("ActingVariation is NULL");
		}

		m_PlaySoundResult.ActingVariation.audio.Play();
	}

	/// <summary>
	/// Gameplay clock: while audio plays, the clock advances by game delta time rather than being
	/// read from the audio. If audio has stopped, the song either counts as finished or the sound
	/// is restarted at the clock's position.
	/// </summary>
	void UpdateTimeline()
	{
        if(GetActiveTrack() != null )
		{
			if(m_PlaySoundResult.ActingVariation == null )
			{

			}
			else
			{
                float audioTime = m_PlaySoundResult.ActingVariation.audio.time;
                // m_SongDuration is filled from the clip length in StartSong.
                float playedFraction = audioTime / m_ActiveTrack.m_SongDuration;

				if( IsTrackPlaying() == true )
				{
					GetActiveTrack().m_Time += CTimerTools.Instance.GameDeltaTime();
					CStats.SetValue( eKey.DESIGNER_TrackSlider, playedFraction );
				}
				else
				{
					Debug.Log("Music Not Playing @:" + GetActiveTrack().m_Time + " -> Dur." + GetActiveTrack().m_SongDuration);

					// Allows 0.15 s of slack: with a 120 s song, a clock of 119.9 counts as
					// finished.
					if( GetActiveTrack().m_Time >= GetActiveTrack().m_SongDuration - 0.15f )
					{
						SongFinished();
					}
					else
					{
						// Set the active track time from it's own delta
						float cachedTime = GetActiveTrack().m_Time;
						GetActiveTrack().m_Time += CTimerTools.Instance.m_GameTimeDelta;

						m_PlaySoundResult.ActingVariation.Stop( true );
						m_PlaySoundResult = MasterAudio.PlaySound( m_ActiveTrack.m_SongName );
						m_PlaySoundResult.ActingVariation.audio.time = cachedTime;				// MasterAudio abstractions require this to adjust
						m_PlaySoundResult.ActingVariation.JumpToTime( cachedTime );
					}
				}
			}
		}
	}

	/// <summary>
	/// 120 is the fallback only when no track could be created.
	/// </summary>
	public float GetBPM()
	{
		if(GetActiveTrack() == null)
			return 120.0f; // default.
		return GetActiveTrack().GetBPM();
	}
	/// <summary>
	/// Reads the value of the NGUI input that raised the callback; Convert.ToInt32 throws a
	/// FormatException on non-numeric text. For 150 BPM the beats per second are 150 / 60 = 2.5,
	/// stored both in CStats and on the track.
	/// </summary>
	public void SetBPM()
	{
		int value = System.Convert.ToInt32(UIInput.current.value);
		Debug.Log("CTrackManager::Setting BPM->" + value);
		
		// Save Beats Per Second for Music Notes Motion
		float bps = value/60.0f;
		CStats.SetValue(eKey.DESIGNER_BPS,bps);
		GetActiveTrack().SetBPS(bps);

		float zone_scale	= (value - 120.0f)/600.0f;
		zone_scale			= Mathf.Clamp(zone_scale, 0.0f, 1.0f);
		
		// Both handled states set the same spacing of 300; other states leave it unchanged.
		switch(GameManager.Instance.GetState())
		{
		case GameManager.eGameState.GAMEPLAY:		
				m_HorizontalSpacing			= 300.0f;
			break;
		case GameManager.eGameState.DESIGNER_MENUS:
			m_HorizontalSpacing			= 300.0f;
			break;
		}

	}

    /// <summary>
    /// Designer clock: while audio plays it advances by GetDeltaTime, and when audio is stopped or
    /// scrubbed it snaps to the AudioSource time so the clock follows the slider. SongFinished at a
    /// fraction of 1 only ends the level in gameplay state, so in the designer it just logs.
    /// </summary>
    void UpdateSliderTimeline()
    {
		if(GetActiveTrack() != null )
		{
			if(m_PlaySoundResult.ActingVariation == null )
			{
				
			}
			else
			{
				float audioTime = m_PlaySoundResult.ActingVariation.audio.time;
                float playedFraction = audioTime / m_ActiveTrack.m_SongDuration;

				if( IsTrackPlaying() == true )
				{
                    GetActiveTrack().m_Time += CTimerTools.Instance.GetDeltaTime();
				}
				else
				{
					GetActiveTrack().m_Time = audioTime;
				}

				CStats.SetValue( eKey.DESIGNER_TrackSlider, playedFraction );

				if ( playedFraction >= 1.0f) {
					SongFinished();
				}

			}
        }
    }

	/// <summary>
	/// The ScrubTime call acts on the previous sound handle before it is replaced. The clip length
	/// becomes the track's song duration, and the group is faded to full volume over one second.
	/// </summary>
	public void StartSong()
	{
		Debug.Log("StartSong:" + GetActiveTrack().m_SongName);

		ScrubTime( 0.0f );

		m_PlaySoundResult = MasterAudio.PlaySound( m_ActiveTrack.m_SongName );
		if(m_PlaySoundResult != null )
		{
			if(m_PlaySoundResult.SoundPlayed == true )
			{
				if( GetActiveTrack() != null )
				{
                    GetActiveTrack().m_SongDuration = m_PlaySoundResult.ActingVariation.audio.clip.length;
				}
				else
				{
					Debug.Log("ActiveTrack:" + GetActiveTrack());
				}
			}

			MasterAudio.FadeSoundGroupToVolume( GetActiveTrack().m_SongName, 1.0f, 1.0f, null );
		}
		else
		{
			Debug.Log("Invalid Result from MasterAudio.PlaySound");
		}
	}

	/// <summary>
	/// Rewinds the clock and audio to zero before stopping, so a later play starts from the
	/// beginning.
	/// </summary>
	public void StopSong()
	{
		Debug.Log("StopSong:" + GetActiveTrack().m_SongName);
		ScrubTime( 0.0f );

		if(m_PlaySoundResult != null )
		{
			if(m_PlaySoundResult.ActingVariation != null )
			{
				m_PlaySoundResult.ActingVariation.Stop( false );
			}
		}

	}

	/// <summary>
	/// Order matters: audio stops, markers and misc objects are destroyed, Reset clears the lists
	/// and counters, animation queues reset, and only then does StartSong play again.
	/// </summary>
	public void RestartSong()
	{
		Debug.Log("RestartSong:" + GetActiveTrack().m_SongName);
		ScrubTime( 0.0f );

		if(m_PlaySoundResult != null )
		{
			if(m_PlaySoundResult.ActingVariation != null )
			{
				m_PlaySoundResult.ActingVariation.Stop( false );

			}
		}

		CleanupMarkersInPlay();
		CleanupMiscObjects();
		Reset();

		GameManager.Instance.ResetAnimationQueues();

		StartSong();
	}

	// Fades the song out, then ends the level
	public void EndSongCommand()
	{
		Debug.Log("EndSongCommand->FadeOutAllOfSound");
		MasterAudio.FadeOutAllOfSound( m_ActiveTrack.m_SongName, 1.8f );
		StopCoroutine("LetSongFadeBeforeExit");
		StartCoroutine("LetSongFadeBeforeExit");

	}

	IEnumerator LetSongFadeBeforeExit()
	{
		yield return new WaitForSeconds( 2.0f );

		Debug.Log("The Music Is Done (EARLY STOP_SOUND COMMAND)!");
		if( GameManager.Instance.GetState() == GameManager.eGameState.GAMEPLAY )
		{
			GameManager.Instance.FireGameEvent( CGameEvents.eType.LEVEL_END, "-undefined-" );
		}

	}

	/// <summary>
	/// Ignored while paused, and only fires LEVEL_END in gameplay state.
	/// </summary>
	private void SongFinished()
	{
		if( GameManager.Instance.IsPaused() == true )
			return;

		Debug.Log("The Music Is Done!");

		if( GameManager.Instance.GetState() == GameManager.eGameState.GAMEPLAY )
		{
			GameManager.Instance.FireGameEvent( CGameEvents.eType.LEVEL_END, "-undefined-" );
		}
	}

	void CleanupMarkersInPlay()
	{
		// Destroy Objects in play
		foreach(CBaseMarker marker in m_NoteMarkersInPlay)
		{
			Destroy( marker.gameObject );
		}
		m_NoteMarkersInPlay.Clear ();

		foreach(CBaseMarker marker in m_EventMarkersInPlay)
		{
			Destroy( marker.gameObject );
		}
		m_EventMarkersInPlay.Clear ();
	}

	void CleanupMiscObjects()
	{
		// Destroy Misc other Objects in play
		foreach(GameObject obj in m_MiscObjectsInPlay)
		{
			Destroy( obj );
		}
		m_MiscObjectsInPlay.Clear ();
	}

	/// <summary>
	/// StopAllCoroutines halts any pending timeline event coroutines. The lists are cleared without
	/// destroying their objects, so callers destroy markers first; m_BlankMarkersInPlay is not
	/// cleared here.
	/// </summary>
	public void Reset()
	{
		// shut off the note creation
		StopAllCoroutines();	
		
		GetActiveTrack().Reset();
		
		m_NoteMarkersInPlay.Clear();	
		m_EventMarkersInPlay.Clear();
		m_MiscObjectsInPlay.Clear();
		
		m_TotalNotes = 0;

	}

	/// <summary>
	/// Returns the last marker in list order that is on the lane, untapped and inside the zone, or
	/// null when none matches.
	/// </summary>
	public CBaseMarker GetMarkerInTheZone( int trackIndex )
	{
		CBaseMarker inZoneMarker = null;
		foreach( CBaseMarker marker in m_NoteMarkersInPlay )
		{
			if (marker.m_Track == trackIndex && !marker.Tapped && marker.m_bInTheZone )
			{
				inZoneMarker = marker;
			}
		}

		return inZoneMarker;
	}

	/// <summary>
	/// Toggles a UISprite's enabled flag; does nothing when the object has no UISprite.
	/// </summary>
	void SetSpriteVisibleOnOff(GameObject pObj, bool bVisibleFlag)
	{
		UISprite sprite = pObj.GetComponent<UISprite>();
		if( sprite )
		{
			sprite.enabled = bVisibleFlag;
		}
	}

	/// <summary>
	/// Eases alpha 10% of the way per call: from 0 toward 1 it goes 0.1, 0.19, 0.271, so the fade
	/// speed depends on frame rate.
	/// </summary>
	void SetSpriteVisibleWithAlpha(GameObject pObj, bool bVisibleFlag, float visibleAlpha)
	{
		UISprite sprite = pObj.GetComponent<UISprite>();
		float finalAlpha = 0.0f;
		if( bVisibleFlag == true )
		{
			finalAlpha = visibleAlpha;
		}
		if( sprite )
		{
			sprite.alpha = Mathf.Lerp( sprite.alpha, finalAlpha, 0.1f);
		}
	}

	/// <summary>
	/// Eases panel alpha 5% of the remaining way per call.
	/// </summary>
	void SetPanelAlpha(GameObject pObj, float alpha)
	{
		UIPanel panel = pObj.GetComponent<UIPanel>();
		if( panel )
		{
			panel.alpha = Mathf.Lerp( panel.alpha, alpha, 0.05f );
		}

	}

	/// <summary>
	/// Fades the zone's panel toward 1 when visible and toward 0 when hidden.
	/// </summary>
	void ShowTapZone( eTapZone index, bool bVisibleFlag)
	{
		float visibleAlpha = 0.0f;
		if( bVisibleFlag == true )
		{
			visibleAlpha = 1.0f;
		}
		GameObject obj = m_TapZoneObjects [(int)index];
		if( obj )
		{
			SetPanelAlpha(obj, visibleAlpha);
		}
	}

	/// <summary>
	/// Markers with a negative lane are skipped. The tap zone fades run before ShowTrackMarkers
	/// recomputes flags 0 and 1, so they use the flags set on the previous frame.
	/// </summary>
	void CountMarkersPerTrack()
	{
		for(int i=0; i< m_MarkerTrackCounts.Length; i++)
		{
			m_MarkerTrackCounts[i] = 0;
		}

		foreach(CBaseMarker marker in m_NoteMarkersInPlay)
		{
			if(marker.m_Track < 0)
			{
				continue;
			}
			m_MarkerTrackCounts[marker.m_Track ]++;
		}

		ShowTapZone( CTrackManager.eTapZone.RIGHT, m_bTapZones[0] );
		ShowTapZone( CTrackManager.eTapZone.BOTTOM, m_bTapZones[1] );
		ShowTapZone( CTrackManager.eTapZone.LEFT, m_bTapZones[2] );
		ShowTapZone( CTrackManager.eTapZone.TOP, m_bTapZones[3] );

		ShowTrackMarkers(m_HLaneMarkers, m_HLaneMarkerObjects, false );
		ShowTrackMarkers(m_VLaneMarkers, m_VLaneMarkerObjects, true );

	}

	/// <summary>
	/// Vertical lanes read counts from offset 4. A lane is flagged whenever it holds at least one
	/// marker, and the RIGHT or BOTTOM tap zone flag becomes true when any lane of that set is
	/// flagged. Each object in pObjs is faded using the flag at its own index.
	/// </summary>
	void ShowTrackMarkers( bool[] bMarkers,  GameObject[] pObjs, bool bVertical)
	{
		int index 	= 0;
		int offset 	= 0;

		if(bVertical)
		{
			offset = 4;
		}

		bool bAnyMarkers = false;
		for(int i=0; i<bMarkers.Length;i++)
		{
			if( m_MarkerTrackCounts[ i + offset ] > 0 )
			{
				bMarkers[i] = true;
				bAnyMarkers = true;
			}
			else
			{
				bMarkers[i] = false;
			}
		}
		
		if(bVertical)
		{
			m_bTapZones[1] = bAnyMarkers;
		}
		else
		{
			m_bTapZones[0] = bAnyMarkers;
		}
		
		foreach(GameObject obj in pObjs)
		{
			if(bVertical)
			{
				SetSpriteVisibleWithAlpha( obj, bMarkers[index], m_VisibleTrackAlpha );
			}
			else
			{
				SetSpriteVisibleWithAlpha( obj, bMarkers[index], m_VisibleTrackAlpha );
			}
			
			index++;
		}
	}

	/// <summary>
	/// Popups sit at the lane's tap zone: horizontal lanes use tap zone X and the first anchor's Y
	/// minus lane times spacing. With anchor Y 100 and spacing 60, lane 2 gives Y -20, and the
	/// popup is drawn 32 higher at 12. Lanes above 3 use tap zone Y, with X stepped from the first
	/// vertical anchor.
	/// </summary>
	public void Notify( CBaseMarker pMarker, eNotifications notifyType, bool bStarFX)
	{
		if(pMarker) {
			GameObject obj 	= null;

			switch ( notifyType )
			{
			case eNotifications.NONE:
				break;
			case eNotifications.MISS:
				obj = Instantiate(m_NotificationMiss) as GameObject;
				break;
			case eNotifications.POOR:
				obj = Instantiate(m_NotificationPoor) as GameObject;
				break;
			case eNotifications.GOOD:
				obj = Instantiate(m_NotificationGood) as GameObject;
				break;
			case eNotifications.GREAT:
				obj = Instantiate(m_NotificationGreat) as GameObject;
				break;
			}

			float xOff = m_TapZonePositionX;
			float yOff = m_HPosXFormRef[0].localPosition.y - ( pMarker.m_Track * m_TrackVerticalSpacing );

			if(pMarker.m_Track > 3 )
			{
				yOff = m_TapZonePositionY;
				xOff = m_VPosXFormRef[0].localPosition.x + ( (pMarker.m_Track - 4 ) * m_TrackHorizontalSpacing ); 				
			}

			if(obj)
			{
				// Tracked as misc objects so level cleanup destroys lingering popups.
				m_MiscObjectsInPlay.Add(obj);
				obj.transform.parent 			= m_ContainerForNotifications.transform;
				obj.transform.localScale 		= new Vector3( 2.0f, 2.0f, 2.0f);
				obj.transform.localPosition 	= new Vector3( xOff, yOff + 32, 0 );
			}
			
			// Show Stars for note hit feedback
			if( bStarFX == true)
			{
				if(notifyType != eNotifications.NONE && notifyType != eNotifications.MISS )
				{
					// Place The Animation
					obj = Instantiate( m_TappedNoteAnimationPrefabs[ pMarker.m_Track & 3 ] ) as GameObject;
					if(obj)
					{
						m_MiscObjectsInPlay.Add(obj);
						obj.transform.parent 			= m_ContainerForMarkers.transform;
						obj.transform.localScale 		= new Vector3( 0.75f, 0.75f, 0.75f );
						obj.transform.localPosition 	= new Vector3( xOff, yOff, 0 );
					}
				}
			}
		}
	}

	/// <summary>
	/// Clock minus lead-in minus note time: with clock 5, lead-in 2 and note at 4, the result is
	/// -1, so the note is one second away.
	/// </summary>
	public float GetTimeDelta( float noteTime)
	{
		return (GetActiveTrack().m_Time - GetActiveTrack().m_LeadIn) - noteTime;
	}

	/// <summary>
	/// Runs every frame. The multiplier uses the previous frame's tap zone X as divisor: with base
	/// 400, anchor 440 and prior X 400 it is 1.1, giving kill zone 440 + 110 = 550 and spacing 341.
	/// Both anchor arrays need at least two entries.
	/// </summary>
	void CalculateTapZonesSpacing()
	{
		// Using the Panels instead because of timing issues when the game is loading.

		if(m_HPosXFormRef == null)
		{
			Debug.Log("Need to FIND UI Ref for TapZones");
			return;
		}

		// Get the spacing multiplier of the original model... yes this is a weird one.
		float spacingMultiplier		= 1.0f + ( m_HPosXFormRef[0].localPosition.x - m_BaseXPosRef )/ m_TapZonePositionX;

		// Then modify according to where the tap zones are.
		// These positions are from the track element as Horizontal track ( Tweened by Designer )
		m_TapZonePositionX 			= m_HPosXFormRef[0].localPosition.x;
		m_KillZonePositionX 		= m_TapZonePositionX + ( 100 * spacingMultiplier ) ;
		m_TrackVerticalSpacing 		= Mathf.Abs( m_HPosXFormRef[0].localPosition.y - m_HPosXFormRef[1].localPosition.y );

		// H Spacing is just a factor for how quickly the note advances
		// ( Modified by the designer )
		m_HorizontalSpacing			= 310.0f * spacingMultiplier;

		// These are determined directly from the vertical defaults
		m_TapZonePositionY 			= m_VPosXFormRef[0].localPosition.y;
		// The vertical kill zone is always 100 units below the vertical tap zone.
		m_KillZonePositionY 		= m_TapZonePositionY - ( 100 ) ;
		m_TrackHorizontalSpacing	= Mathf.Abs( m_VPosXFormRef[0].localPosition.x - m_VPosXFormRef[1].localPosition.x );

	}

	/// <summary>
	/// Only pos.x changes: with tap zone X 400, spacing 300 and delta -0.5, x = ceil(400 - 150) =
	/// 250, and it then grows by m_HorizontalSpacing per second of clock.
	/// </summary>
	public void CalculateHNoteScreenPosition( float noteTime, ref Vector3 pos )
	{
		float screenScale	= Screen.width / 1024f;
		float deltaTime		= GetTimeDelta( noteTime );

		// spacing between notes
		float factor		= m_HorizontalSpacing;

		// distance from tapzone
		float origin		= m_TapZonePositionX ;

		// distance from tap zone times the note speed ( placing the position on the right side of the screen )
		pos.x				= Mathf.CeilToInt(origin + (deltaTime * factor));
	}

	/// <summary>
	/// Only pos.y changes: with origin -200, spacing 300 and delta -0.5, y = ceil(-200 + 150) =
	/// -50, and it then falls by m_HorizontalSpacing per second.
	/// </summary>
	public void CalculateVNoteScreenPosition( float noteTime, ref Vector3 pos )
	{
		float deltaTime		= GetTimeDelta( noteTime );

		// spacing between notes
		float factor		= m_HorizontalSpacing;

		// distance from tapzone
		float origin		= m_TapZonePositionY;

		// Y axis is always the start position and the moves towards the tap zone
		// distance from tap zone times the note speed ( placing the position on the right side of the screen )
		pos.y				= Mathf.CeilToInt(origin - (deltaTime * factor));
	}

	public float GetTapZoneXCoordinate()
	{
		return m_TapZonePositionX;
	}

	public float GetTapZoneYCoordinate()
	{
		return m_TapZonePositionY;
	}

	/// <summary>
	/// Adds the designer marker and NGUI button components and enables the BoxCollider so the
	/// marker can receive clicks in the editor.
	/// </summary>
	void DesignerComponents( GameObject pMarkerObj )
	{
		pMarkerObj.AddComponent<CDesignerMarker>();
		pMarkerObj.AddComponent<UIButton>();
		
		BoxCollider box = pMarkerObj.GetComponent<BoxCollider>();
		if(box)
		{
			box.enabled = true;
		}

	}

	/// <summary>
	/// Empty slots do not raise m_TotalNotes. AUTO_COLOR uses the lane index as prefab index, so
	/// m_MarkerPrefabs must cover every lane that uses it. The marker is tracked only when it has a
	/// CMarkerMovement; otherwise it stays parented but in no list.
	/// </summary>
	void Marker( int index, eMarkers type, float time, CTrackSeqData.CNote pNote)
	{
		GameObject obj 		= null;
		bool bBlankSlot 	= false;

		// place empty marker
		if( type == eMarkers.EMPTY_SLOT )
		{
			obj 		= Instantiate( m_MarkerEmptySlot ) as GameObject;
			bBlankSlot 	= true;
		}
		else
		// Dynamic Marker
		if( type == eMarkers.AUTO_COLOR )
		{
			obj 		= Instantiate( m_MarkerPrefabs[index] ) as GameObject;
			m_TotalNotes++;
		}
		else
		{
			// Static marker
			obj 		= Instantiate( m_MarkerPrefabs[ (int) type ] ) as GameObject;
			m_TotalNotes++;
		}

		// And then move the Track
		if(obj)
		{
			CDesignerMarker designerMarker = null;

			// If this is in the designer, make sure that we have the components required for the designer tools.
			if( GameManager.Instance.GetState() == GameManager.eGameState.DESIGNER_MENUS )
			{
				designerMarker = obj.GetComponent<CDesignerMarker>();
				if( designerMarker == null )
				{
					DesignerComponents( obj );
					designerMarker = obj.GetComponent<CDesignerMarker>();
				}
				
				if( designerMarker )
				{
					designerMarker.m_RefTrackNote = pNote;

					// In the designer the alpha tween is disabled so the marker stays visible
					// while editing.
					TweenAlpha alpha = obj.GetComponent<TweenAlpha>();
					if( alpha )
					{
						alpha.enabled = false;
					}
				}
			}

			obj.transform.parent 		= m_ContainerForMarkers.transform;
			obj.transform.localScale 	= new Vector3(1,1,1);
			CMarkerMovement track 		= obj.GetComponent<CMarkerMovement>();
			if(track)
			{
				track.SetActiveTrack( m_ActiveTrack );
				track.RestartMarker(index, time );

				if( !bBlankSlot )
				{
					m_NoteMarkersInPlay.Add( track );
				}
				else
				{
					m_BlankMarkersInPlay.Add( track );
				}
			}
		}
	}

	/// <summary>
	/// Every breadcrumb uses the first prefab; m_LinkId (0-7 from MakeMarkerFromNote) groups a
	/// head, body and tail into one chain, and m_Type keeps the exact note kind.
	/// </summary>
	void Breadcrumb( int index, float time, CTrackSeqData.CNote pNote, int id)
	{
		GameObject obj 			= Instantiate( m_BreadcrumbMarkerPrefabs[0] ) as GameObject;
		if(obj)
		{
			m_TotalNotes++;
			
			obj.transform.parent 		= m_ContainerForMarkers.transform;
			obj.transform.localScale 	= new Vector3(1,1,1);
			CBreadcrumbMovement track 	= obj.GetComponent<CBreadcrumbMovement>();

			if( GameManager.Instance.GetState() == GameManager.eGameState.DESIGNER_MENUS )
			{
				DesignerComponents( obj );
			}
			else
			{
			}

			if(track)
			{
				track.m_LinkId = id;

				CDesignerMarker designerMarker = null;
				designerMarker = obj.GetComponent<CDesignerMarker>();
				if( designerMarker != null )
				{
					designerMarker.m_RefTrackNote = pNote;
					
					TweenAlpha alpha = obj.GetComponent<TweenAlpha>();
					if( alpha )
					{
						alpha.enabled = false;
					}
				}
				
				track.SetActiveTrack( m_ActiveTrack );
				track.m_Type	= pNote.m_Note;
				track.RestartMarker(index, time);
				m_NoteMarkersInPlay.Add(track);
			}			
		}	
	}
	/// <summary>
	/// type is the direction prefab index 0-7; the tint follows lane &amp; 3, so lane 5 uses colour
	/// 1.
	/// </summary>
	void SwipeMarker( int index, int type, float time, CTrackSeqData.CNote pNote)
	{
		GameObject obj 			= Instantiate( m_SwipeMarkerPrefabs[type] ) as GameObject;
		if(obj)
		{
			// Adjust color per track index
			UISprite 	pSprite = obj.GetComponentInChildren<UISprite>();
			if(pSprite)
			{
				// Apply Altrenating Sprite Colors
				pSprite.color	= m_SwipeMarkerColors[index &3];
			}
			
			m_TotalNotes++;
            
			obj.transform.parent 		= m_ContainerForMarkers.transform;
			obj.transform.localScale 	= new Vector3(1,1,1);

			if( GameManager.Instance.GetState() == GameManager.eGameState.DESIGNER_MENUS )
			{
				DesignerComponents( obj );
			}

			CMarkerMovement track 		= obj.GetComponent<CMarkerMovement>();
			if(track)
			{
				CDesignerMarker designerMarker = null;

				designerMarker = obj.GetComponent<CDesignerMarker>();
				if( designerMarker != null )
				{
					designerMarker.m_RefTrackNote = pNote;
				}

				track.SetActiveTrack( m_ActiveTrack );
				track.RestartMarker(index, time);
				m_NoteMarkersInPlay.Add(track);
			}
		}
	}

	/// <summary>
	/// type 0 or 1 picks the sustain prefab; the marker must carry CSustainMarkerMovement to be
	/// tracked.
	/// </summary>
	void SustainMarker( int index, int type, float time, CTrackSeqData.CNote pNote)
	{
		GameObject obj = Instantiate(m_SustainMarkerPrefabs[type]) as GameObject;
		if(obj)
		{
			m_TotalNotes++;
			
			obj.transform.parent 		= m_ContainerForMarkers.transform;
			obj.transform.localScale 	= new Vector3(1,1,1);
			
			if( GameManager.Instance.GetState() == GameManager.eGameState.DESIGNER_MENUS )
			{
				DesignerComponents( obj );
			}

			CSustainMarkerMovement track= obj.GetComponent<CSustainMarkerMovement>();

			if(track)
			{
				CDesignerMarker designerMarker = null;

				designerMarker = obj.GetComponent<CDesignerMarker>();
				if( designerMarker != null )
				{
					designerMarker.m_RefTrackNote = pNote;
				}
			
				track.SetActiveTrack( m_ActiveTrack );
				track.RestartMarker(index, time);
				m_NoteMarkersInPlay.Add(track);
			}
		}
	}

	/// <summary>
	/// Only particleType is used to pick the prefab, which is parented under the particle container
	/// without being moved or scaled.
	/// </summary>
	void Particles( int particleType, CTrackSeqData.eEventType type, float time )
	{
		GameObject obj = Instantiate(m_Particles[particleType]) as GameObject;
		obj.transform.parent = m_ContainerForParticles.transform;
		m_MiscObjectsInPlay.Add(obj);
	}

	/// <summary>
	/// Heart, MusicNote and the first sticker prefab are the only types that spawn anything; other
	/// types fall through to nothing.
	/// </summary>
	void PopUpMarker( int posType, CTrackSeqData.eEventType type, float time )
	{	
		GameObject obj = null;
		switch (type)
		{
		case CTrackSeqData.eEventType.Heart:
			obj = Instantiate(m_HeartMarkerPrefab) as GameObject;
			break;
		case CTrackSeqData.eEventType.MusicNote:
			obj = Instantiate(m_MusicNoteMarkerPrefab) as GameObject;
			break;
		case CTrackSeqData.eEventType.Sticker:
			obj = Instantiate(m_StickerMarkerPrefabs[0]) as GameObject;
			break;
		default:
			break;
		}

		if(obj)
		{
			obj.transform.parent = m_ContainerForMarkers.transform;
			obj.transform.localScale = new Vector3(1,1,1);
			m_MiscObjectsInPlay.Add(obj);
		}		
	}

	/// <summary>
	/// Maps "&lt;col,row&gt;" to row * 4 + col, so "&lt;2,1&gt;" gives 6. "Random" and any
	/// unmatched string keep the initial roll, which is 0-15 because the integer Range excludes its
	/// maximum.
	/// </summary>
	private int GetPosFromString(string arg01)
	{
		int posType = UnityEngine.Random.Range (0, 16);
		switch (arg01) {
		case "Random":
			break;
		case "<0,0>": posType =0;
			break;
		case "<1,0>": posType =1;
			break;
		case "<2,0>": posType =2;
			break;
		case "<3,0>": posType =3;
			break;
		case "<0,1>": posType =4;
			break;
		case "<1,1>": posType =5;
			break;
		case "<2,1>": posType =6;
			break;
		case "<3,1>": posType =7;
			break;
		case "<0,2>": posType =8;
			break;
		case "<1,2>": posType =9;
			break;
		case "<2,2>": posType =10;
			break;
		case "<3,2>": posType =11;
			break;
		case "<0,3>": posType =12;
			break;
		case "<1,3>": posType =13;
			break;
		case "<2,3>": posType =14;
			break;
		case "<3,3>": posType =15;
			break;
		
		}
		return posType;
	}

	private int GetPosTypeFromMarker(CTrackSeqData.CEvent pEventMarker)
	{
		return GetPosFromString (pEventMarker.m_Arg01);
	}
	
	/// <summary>
	/// "FX01" to "FX04" map to 0-3; any other argument falls back to 0.
	/// </summary>
	private int GetParticleTypeFromArg(CTrackSeqData.CEvent pEventMarker)
	{
		int particleType = 0;
		switch (pEventMarker.m_Arg01) {
		case "FX01":particleType = 0; break;
		case "FX02":particleType = 1; break;
		case "FX03":particleType = 2; break;
		case "FX04":particleType = 3; break;
		}
		return particleType;
	}

	/// <summary>
	/// The popup shows the event enum's name, and the argument panel is filled from the event. The
	/// designer marker refers to the event instead of a note and is told of popup changes.
	/// RestartMarker gets lane -1, so CountMarkersPerTrack-style lane counting never sees it.
	/// </summary>
	void EventMarker(int type , float time, CTrackSeqData.CEvent pEvent)
	{
		GameObject obj = Instantiate( m_MarkerEventSlot ) as GameObject;
		
		if(obj)
		{
			obj.transform.parent 		= m_ContainerForMarkers.transform;
			obj.transform.localScale 	= new Vector3(1,1,1);

			UIPopupList popup = obj.GetComponent<UIPopupList>();
			if(popup)
			{
				popup.value = pEvent.m_Event.ToString();
			}

			// Call into the designer event arg list for updating
			CDesignerEventArguments pEventArgsPanel = obj.GetComponent<CDesignerEventArguments>();
			if(pEventArgsPanel != null)
			{
				pEventArgsPanel.ShowArguments(pEvent);
			}
			
			CMarkerMovement track = obj.GetComponent<CMarkerMovement>();
			if(track)
			{
				CDesignerMarker designerMarker = obj.GetComponent<CDesignerMarker>();
				if(designerMarker)
				{
					designerMarker.m_RefTrackNote	= null;
					designerMarker.m_RefTrackEvent	= pEvent;

					if(popup)
					{
						// EventDelegate.Add appends to onChange, so later popup selections reach
						// the designer marker.
						EventDelegate.Add(popup.onChange, designerMarker.UserChangedSelection);
					}
				}

				track.SetActiveTrack( m_ActiveTrack );
				track.RestartMarker(-1, time);
				m_EventMarkersInPlay.Add(track);
			}

		}

	}

	void RecycleMarkerFromEvent(CTrackSeqData.CEvent pEvent, float time )
	{
		MakeMarkerFromEvent(pEvent,time);
	}

	// This function creates a new marker, storing into the list
	void MakeMarkerFromEvent( CTrackSeqData.CEvent pEvent, float time )
	{
		switch( pEvent.m_Event )
		{
		case CTrackSeqData.CEvent.eEvent.NONE:	
			EventMarker(0, time, pEvent);
			break;
		case CTrackSeqData.CEvent.eEvent.HEART:		
			EventMarker(1, time, pEvent);
			break;
		case CTrackSeqData.CEvent.eEvent.COIN:	
			EventMarker(2, time, pEvent);
			break;
		case CTrackSeqData.CEvent.eEvent.NOTE:	
			EventMarker(3, time, pEvent);
			break;
		case CTrackSeqData.CEvent.eEvent.ANIM_ENV:	
			EventMarker(4, time, pEvent);
			break;
		case CTrackSeqData.CEvent.eEvent.ANIM_BETTY:	
			EventMarker(5, time, pEvent);
			break;
		case CTrackSeqData.CEvent.eEvent.ANIM_BIMBO:	
			EventMarker(6, time, pEvent);
			break;
		case CTrackSeqData.CEvent.eEvent.ANIM_OLDMAN:	
			EventMarker(7, time, pEvent);
			break;
		case CTrackSeqData.CEvent.eEvent.PARTICLES:	
			EventMarker(8, time, pEvent);
			break;
		case CTrackSeqData.CEvent.eEvent.GAME:	
			EventMarker(9, time, pEvent);
			break;
		case CTrackSeqData.CEvent.eEvent.TUTORIAL:	
			EventMarker(9, time, pEvent);
			break;

		}
	}


	/// <summary>
	/// pFirst is never assigned, so this always creates a fresh marker through MakeMarkerFromNote.
	/// </summary>
	void RecycleMarkerFromNote(int i, CTrackSeqData.CNote pNote, float time)
	{
		CBaseMarker pFirst = null;

		if(pFirst == null)
		{
			MakeMarkerFromNote( i, pNote, time );
		}
	}

	// This function creates a new marker, storing into the list
	void MakeMarkerFromNote( int i, CTrackSeqData.CNote pNote, float time )
	{
		switch(pNote.m_Note)
		{
		case CTrackSeqData.CNote.eNote.NONE:	            Marker( i, eMarkers.EMPTY_SLOT,    	time, pNote ); break;
		case CTrackSeqData.CNote.eNote.GREEN:	            Marker( i, eMarkers.COLOR01,    	time, pNote ); break;
		case CTrackSeqData.CNote.eNote.RED:		            Marker( i, eMarkers.COLOR01,    	time, pNote ); break;
		case CTrackSeqData.CNote.eNote.YELLOW:	            Marker( i, eMarkers.COLOR01,    	time, pNote ); break;
		case CTrackSeqData.CNote.eNote.BLUE:	            Marker( i, eMarkers.COLOR01,    	time, pNote ); break;
		case CTrackSeqData.CNote.eNote.TAPZONE:	            Marker( i, eMarkers.AUTO_COLOR,   	time, pNote ); break;
			
		case CTrackSeqData.CNote.eNote.BREADCRUMB_HEAD:	    Breadcrumb( i, time, pNote, 0 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB:	        Breadcrumb( i, time, pNote, 0 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB_TAIL:	    Breadcrumb( i, time, pNote, 0 ); break;		

		case CTrackSeqData.CNote.eNote.BREADCRUMB2_HEAD:	Breadcrumb( i, time, pNote, 1 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB2:			Breadcrumb( i, time, pNote, 1 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB2_TAIL:	Breadcrumb( i, time, pNote, 1 ); break;		
			
		case CTrackSeqData.CNote.eNote.BREADCRUMB3_HEAD:	Breadcrumb( i, time, pNote, 2 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB3:			Breadcrumb( i, time, pNote, 2 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB3_TAIL:	Breadcrumb( i, time, pNote, 2 ); break;		
			
		case CTrackSeqData.CNote.eNote.BREADCRUMB4_HEAD:	Breadcrumb( i, time, pNote, 3 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB4:			Breadcrumb( i, time, pNote, 3 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB4_TAIL:	Breadcrumb( i, time, pNote, 3 ); break;		
			
		case CTrackSeqData.CNote.eNote.BREADCRUMB5_HEAD:	Breadcrumb( i, time, pNote, 4 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB5:			Breadcrumb( i, time, pNote, 4 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB5_TAIL:	Breadcrumb( i, time, pNote, 4 ); break;		
			
		case CTrackSeqData.CNote.eNote.BREADCRUMB6_HEAD:	Breadcrumb( i, time, pNote, 5 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB6:			Breadcrumb( i, time, pNote, 5 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB6_TAIL:	Breadcrumb( i, time, pNote, 5 ); break;		
			
		case CTrackSeqData.CNote.eNote.BREADCRUMB7_HEAD:	Breadcrumb( i, time, pNote, 6 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB7:			Breadcrumb( i, time, pNote, 6 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB7_TAIL:	Breadcrumb( i, time, pNote, 6 ); break;		

		case CTrackSeqData.CNote.eNote.BREADCRUMB8_HEAD:	Breadcrumb( i, time, pNote, 7 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB8:			Breadcrumb( i, time, pNote, 7 ); break;
		case CTrackSeqData.CNote.eNote.BREADCRUMB8_TAIL:	Breadcrumb( i, time, pNote, 7 ); break;		
			
		case CTrackSeqData.CNote.eNote.SWIPE000:            SwipeMarker( i, 0, time, pNote ); break;
		case CTrackSeqData.CNote.eNote.SWIPE045:            SwipeMarker( i, 1, time, pNote ); break;
		case CTrackSeqData.CNote.eNote.SWIPE090:            SwipeMarker( i, 2, time, pNote ); break;
		case CTrackSeqData.CNote.eNote.SWIPE135:            SwipeMarker( i, 3, time, pNote ); break;
		case CTrackSeqData.CNote.eNote.SWIPE180:            SwipeMarker( i, 4, time, pNote ); break;
		case CTrackSeqData.CNote.eNote.SWIPE225:            SwipeMarker( i, 5, time, pNote ); break;
		case CTrackSeqData.CNote.eNote.SWIPE270:            SwipeMarker( i, 6, time, pNote ); break;
		case CTrackSeqData.CNote.eNote.SWIPE315:            SwipeMarker( i, 7, time, pNote ); break;

		case CTrackSeqData.CNote.eNote.SUSTAIN01:           SustainMarker( i, 0, time, pNote ); break;
		case CTrackSeqData.CNote.eNote.SUSTAIN02:           SustainMarker( i, 1, time, pNote ); break;
		}
	}

	#region events
	
	/// Hearts
	private IEnumerator EVENT_HeartTrigger( CTrackSeqData.CEvent pEventMarker )
	{
		float t = pEventMarker.m_Time;
		while(m_ActiveTrack.m_Time < t)
		{
			yield return _sync();
		}

		// Call the Particles
		int posType = GetPosTypeFromMarker(pEventMarker);
		PopUpMarker(posType, CTrackSeqData.eEventType.Heart, m_ActiveTrack.m_Time);
	}
	
	/// <summary>
	/// Waits for the event time, then spawns the particle prefab named by m_Arg01.
	/// </summary>
	private IEnumerator EVENT_ParticlesTrigger( CTrackSeqData.CEvent pEventMarker )
	{
		float t = pEventMarker.m_Time;
		while(m_ActiveTrack.m_Time < t)
		{
			yield return _sync();
		}

		// Call the Particles
		int particleType = GetParticleTypeFromArg(pEventMarker);
		Particles(particleType, CTrackSeqData.eEventType.Particles, m_ActiveTrack.m_Time);
	}
	
	/// <summary>
	/// Waits for the event time, then passes m_Arg01 to GameManager's first performer animation.
	/// </summary>
	private IEnumerator AnimEventPlayer01( CTrackSeqData.CEvent pEventMarker )
	{
		float t = pEventMarker.m_Time;
		while(m_ActiveTrack.m_Time < t)
		{
			yield return _sync();
		}
		
		GameManager.Instance.P1AnimEvent( pEventMarker.m_Arg01, false);
	}
	
	/// <summary>
	/// Same wait, then drives the second performer animation with m_Arg01.
	/// </summary>
	private IEnumerator AnimEventPlayer02( CTrackSeqData.CEvent pEventMarker )
	{
		float t = pEventMarker.m_Time;
		while(m_ActiveTrack.m_Time < t)
		{
			yield return _sync();
		}
		
		GameManager.Instance.P2AnimEvent( pEventMarker.m_Arg01, false);
	}
	
	/// <summary>
	/// Same wait, then drives the third performer animation with m_Arg01.
	/// </summary>
	private IEnumerator AnimEventPlayer03( CTrackSeqData.CEvent pEventMarker )
	{
		float t = pEventMarker.m_Time;
		while(m_ActiveTrack.m_Time < t)
		{
			yield return _sync();
		}
		
		GameManager.Instance.P3AnimEvent( pEventMarker.m_Arg01, false);
	}

	/// <summary>
	/// Same wait, then forwards m_Arg01 as a game timeline event.
	/// </summary>
	private IEnumerator GameEvent( CTrackSeqData.CEvent pEventMarker )
	{
		float t = pEventMarker.m_Time;
		while(m_ActiveTrack.m_Time < t)
		{
			yield return _sync();
		}
		
		GameManager.Instance.GameTimelineEvent( pEventMarker.m_Arg01, false);
	}

	/// <summary>
	/// Same wait, then forwards m_Arg01 as a tutorial timeline event.
	/// </summary>
	private IEnumerator TutorialEvent( CTrackSeqData.CEvent pEventMarker )
	{
		float t = pEventMarker.m_Time;
		while(m_ActiveTrack.m_Time < t)
		{
			yield return _sync();
		}
		
		GameManager.Instance.TutorialTimelineEvent( pEventMarker.m_Arg01, false);
	}
	
	/// <summary>
	/// Each lane's current event gets its time rewritten to clock + lead-in, so with clock 10 and
	/// lead-in 2 the coroutine fires at 12. ANIM_ENV fires immediately without waiting. Starting by
	/// name ties them to this component, so StopAllCoroutines cancels any still waiting.
	/// </summary>
	void ActivateTimelineEvents()
	{
		// Do the Event markers, which trigger global game events
		for(int i=0; i<CTrackSeqData.NUM_LANES; i++)
		{
			CTrackSeqData.CEvent pEventMarker	= m_ActiveTrack.GetEvent(i);
			if(pEventMarker != null)
			{
				// adjust timing for proper event act sequence 
				pEventMarker.m_Time		= m_ActiveTrack.m_Time + m_ActiveTrack.m_LeadIn;
				
				switch(pEventMarker.m_Event)
				{
				case CTrackSeqData.CEvent.eEvent.HEART :				// FX
					StartCoroutine("EVENT_HeartTrigger", pEventMarker);
					break;
					
				case CTrackSeqData.CEvent.eEvent.PARTICLES :				// FX
					StartCoroutine("EVENT_ParticlesTrigger", pEventMarker);
					break;
					
				case CTrackSeqData.CEvent.eEvent.ANIM_ENV :
					GameManager.Instance.EnvironmentAnimEvent( pEventMarker.m_Arg01, false);
					break;							// Anims
					
				case CTrackSeqData.CEvent.eEvent.ANIM_BETTY :
					StartCoroutine("AnimEventPlayer01", pEventMarker);
					break;
				case CTrackSeqData.CEvent.eEvent.ANIM_BIMBO :
					StartCoroutine("AnimEventPlayer02", pEventMarker);
					break;
				case CTrackSeqData.CEvent.eEvent.ANIM_OLDMAN :
					StartCoroutine("AnimEventPlayer03", pEventMarker);
					break;
					
				case CTrackSeqData.CEvent.eEvent.GAME:
					StartCoroutine("GameEvent", pEventMarker);
					break;

				case CTrackSeqData.CEvent.eEvent.TUTORIAL:
					StartCoroutine("TutorialEvent", pEventMarker);
					break;
					
				case CTrackSeqData.CEvent.eEvent.NONE :
				default:
					break;

				}
			}
		}
	}
	
	/// <summary>
	/// Finished markers are gathered first and removed afterwards, because removing from a List
	/// inside its own foreach throws InvalidOperationException.
	/// </summary>
	private void DestroyFinishedNotes()
	{
		List <CBaseMarker> doneMarkers = new List <CBaseMarker>();

		// Recycle Finished Markers
		foreach(CBaseMarker marker in m_NoteMarkersInPlay)
		{
			// recycle Markers that have passed the line and are of course done...
			if(marker.m_bIsInPlay == false )
			{
				doneMarkers.Add( marker );
			}
		}

		// Destroy old ones
		foreach(CBaseMarker marker in doneMarkers)
		{
			m_NoteMarkersInPlay.Remove(marker);
			Destroy( marker.gameObject );
		}
		doneMarkers.Clear();
	}

	#endregion
	
	/// <summary>
	/// One batch per NotesToPlay raise: a marker for each lane's current note, stamped with the
	/// current clock, then the timeline events, then the flag is cleared. Finished markers are
	/// pruned every frame whether or not a batch ran.
	/// </summary>
	private void UpdateActiveTrack()
	{
		if( m_ActiveTrack && m_ActiveTrack.NotesToPlay)
		{
			// Do the Track Notes
			for( int i=0; i< m_ActiveTrack.m_TrackData.Length; i++ )
			{
				CTrackSeqData.CNote pNextNote	= m_ActiveTrack.GetNote(i);
				if(pNextNote == null)
				{
					continue;
				}

				// Empty slots are not shown during gameplay
				if( GameManager.Instance.GetState() == GameManager.eGameState.GAMEPLAY &&
					pNextNote.m_Note == CTrackSeqData.CNote.eNote.NONE )
				{
					continue;
				}

				MakeMarkerFromNote( i, pNextNote, m_ActiveTrack.m_Time );
			}
			
			ActivateTimelineEvents();

			m_ActiveTrack.NotesToPlay = false;
		}


		// Destroy Finished Notes
		DestroyFinishedNotes();
	}

	/// <summary>
	/// The only cleanup that also destroys blank markers.
	/// </summary>
	void DestroyAllNotes()
	{
		foreach (CBaseMarker marker in m_NoteMarkersInPlay)
		{
			Destroy( marker.gameObject );
		}
		m_NoteMarkersInPlay.Clear();
		
		foreach (CBaseMarker marker in m_EventMarkersInPlay)
		{
			Destroy( marker.gameObject );
		}
		m_EventMarkersInPlay.Clear();
		
		foreach (CBaseMarker marker in m_BlankMarkersInPlay)
		{
			Destroy( marker.gameObject );
		}
		m_BlankMarkersInPlay.Clear();
	}

	void RecycleAllNotes()
	{
		DestroyAllNotes();
	}

	/// <summary>
	/// Designer updates are turned off before the song stops and the sequence closes, then every
	/// marker including blanks is destroyed.
	/// </summary>
	public void CloseDesigner()
	{
		SetEditModeHorizontal();

		// Turn OFF update calls
		m_bDesignerMode	= false;
		StopSong();
		// Tell the sequencer file that we are done and can write it out.
		m_ActiveTrack.DesignerClose();

		// Clean up dynamically created notes in scene
		DestroyAllNotes();
	}

	/// <summary>
	/// Unlike CloseDesigner it neither stops the song nor resets the edit mode.
	/// </summary>
	public void SuspendDesigner()
	{
		// Turn OFF update calls
		m_bDesignerMode	= false;

		// Tell the sequencer file that we are done and can write it out.
		m_ActiveTrack.DesignerSuspend();

		// Clean up dynamically created notes in scene
		DestroyAllNotes();
	}

	/// <summary>
	/// offset counts steps back from the current note, matching the loop index in
	/// DesignerUpdateActiveTrack.
	/// </summary>
	void DesignerCreateNote( int trackIndex, int offset, float t)
	{
		CTrackSeqData.CNote pNextNote	= m_ActiveTrack.GetNote(trackIndex,offset);
		if(pNextNote == null)
		{
			return;
		}

		// Notes
		RecycleMarkerFromNote( trackIndex, pNextNote, t );
	}

	/// <summary>
	/// Rebuilds about three seconds of beats ending at the clock: with 2 beats per second, i runs 6
	/// down to 0 and t goes clock - 3.0, - 2.5, up to clock. Each step creates markers for every
	/// lane of the current mode, plus the event of m_EditEventLine.
	/// </summary>
	void DesignerUpdateActiveTrack()
	{
		if(m_bDesignerMode && m_ActiveTrack )
		{
			if(GetActiveTrack().NotesToPlay == true)
			{
                RecycleAllNotes();

				float span = 3 * m_ActiveTrack.GetBPS();
				float bps = m_ActiveTrack.GetBPS();
                for (int i = (int)span; i > -1; i--)
                {
					float t = m_ActiveTrack.m_Time;
                    t -= i * (1.0f / bps);
					
					////// Put notes together
					// HORIZONTAL
					if( m_Mode == eMode.HORIZONTAL )
					{
						for(int j = 0; j < m_HLaneMarkers.Length; j++)
						{
							DesignerCreateNote(j,i,t);
						}
					}
					else
					// VERTICAL
					if( m_Mode == eMode.VERTICAL )
					{
						for(int j = 0; j < m_VLaneMarkers.Length; j++)
						{
							DesignerCreateNote(j+4,i,t);
						}
					}					
					
					////// Put Event in
					// Events ( Second Column Position )
					CTrackSeqData.CEvent pEventMarker = m_ActiveTrack.GetEvent( m_EditEventLine, i ); 
					if( pEventMarker != null )
					{					
						RecycleMarkerFromEvent( pEventMarker, t );	
					}
					else
					{
						Debug.Log("No EVENT Marker");
					}

				}
                

				// Do the Event markers, which trigger global game events
				if( m_bTriggerTimelineEvents == true )
				{
					ActivateTimelineEvents();
				}
				
				m_ActiveTrack.NotesToPlay = false;
			}
		}
		
	}
	
	
	
	// Group Play Callbacks - SWP Manager
	
	public void OnGroupPauseBroadcast( SWP_InternalTimedClass swpTimedClass )
	{
		Debug.Log("CTrackManager::OnGroupPauseBroadcast");
	}
	
	public void OnGroupResumeBroadcast( SWP_InternalTimedClass swpTimedClass )
	{
		Debug.Log("CTrackManager::OnGroupResumeBroadcast");
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(GameManager.Instance.GetState())
		{
		case GameManager.eGameState.GAMEPLAY:

			if( GameManager.Instance.IsPaused() == false )
			{
				CalculateTapZonesSpacing();

				UpdateTimeline();
				ShowTime();

				CountMarkersPerTrack();
				
				UpdateActiveTrack();
			}
			break;
			
		case GameManager.eGameState.DESIGNER_MENUS:
			
			CalculateTapZonesSpacing();

            UpdateSliderTimeline();
			ShowTime();

			CountMarkersPerTrack();

			DesignerUpdateActiveTrack();
			break;
		}
	}
	
	/// <summary>
	/// Lane and tap zone flags 0 and 1 are recomputed each frame by CountMarkersPerTrack, so m_Mode
	/// is what persists from this call.
	/// </summary>
	void SetEditModeHorizontal()
	{
		m_bTapZones[0]	= true;
		m_bTapZones[1]	= false;
		m_bTapZones[2]	= false;
		m_bTapZones[3]	= false;
		
		m_HLaneMarkers[0]	= true;
		m_HLaneMarkers[1]	= true;
		m_HLaneMarkers[2]	= true;
		m_HLaneMarkers[3]	= true;
		
		m_VLaneMarkers[0]	= false;
		m_VLaneMarkers[1]	= false;
		m_VLaneMarkers[2]	= false;
		m_VLaneMarkers[3]	= false;
		
		m_Mode = eMode.HORIZONTAL;
	}

	void SetEditModeVertical()
	{
		m_bTapZones[0]	= false;
		m_bTapZones[1]	= true;
		m_bTapZones[2]	= false;
		m_bTapZones[3]	= false;
		
		m_HLaneMarkers[0]	= false;
		m_HLaneMarkers[1]	= false;
		m_HLaneMarkers[2]	= false;
		m_HLaneMarkers[3]	= false;
		
		m_VLaneMarkers[0]	= true;
		m_VLaneMarkers[1]	= true;
		m_VLaneMarkers[2]	= true;
		m_VLaneMarkers[3]	= true;
		
		m_Mode = eMode.VERTICAL;
	}
	
	/// <summary>
	/// Flips between the two modes and marks the sequence dirty after each switch.
	/// </summary>
	public void ToggleEditMode()
	{
		switch ( m_Mode )
		{
		case eMode.HORIZONTAL:
			SetEditModeVertical();
			GetActiveTrack().Dirty();
			break;
		case eMode.VERTICAL:
			SetEditModeHorizontal();
			GetActiveTrack().Dirty();
			break;
		}
	}

	/// <summary>
	/// Clears the sequence's data, marks it dirty and rebuilds its cached note arrays, in that
	/// order.
	/// </summary>
	public void ResetTrackData()
	{
		GetActiveTrack().ResetTrackData();
		GetActiveTrack().Dirty();
		GetActiveTrack().PreCacheNotesAsArrays();
	}

	/// <summary>
	/// Switches which event lane the designer edits and marks the sequence dirty.
	/// </summary>
	public void SetEventEditIndex( int editTrack )
	{
		Debug.Log("SetEventEditIndex->" + editTrack );
		m_EditEventLine = editTrack;
		GetActiveTrack().Dirty();
	}

	/// <summary>
	/// Loads the sequence, marks it dirty and rebuilds its cached note arrays; GetActiveTrack
	/// creates a track first if none exists.
	/// </summary>
	public void LoadActiveTrackData()
	{
		Debug.Log("LoadActiveTrackData");
		if( GetActiveTrack() )
		{
			GetActiveTrack().Load();
			GetActiveTrack().Dirty();
			GetActiveTrack().PreCacheNotesAsArrays();

		}
	}
	
	/// <summary>
	/// Saves the sequence when one exists or can be created.
	/// </summary>
	public void SaveActiveTrackData()
	{
		Debug.Log("SaveActiveTrackData");
		if( GetActiveTrack() )
		{
			GetActiveTrack().Save();
		}
	}

}
