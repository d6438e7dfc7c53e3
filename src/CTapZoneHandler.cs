/*
 * Turns EasyTouch gestures on one tap zone into hit, hold, release and swipe input for the marker
 * that the track manager reports in this zone. Handlers subscribe in OnEnable and unsubscribe in
 * OnDisable and OnDestroy. A touch start hits the note, debounced until the next touch up. Touch
 * down and drags over the zone mark breadcrumb head notes as held. Touch up or drag end on the
 * zone marks breadcrumb tail notes, and drag end also checks a pending swipe marker's direction.
 * Nothing happens in designer mode, or if Start found no track manager.
 */
using UnityEngine;
using static CTrackSeqData;

public class CTapZoneHandler : MonoBehaviour
{
	/// <summary>
	/// Key passed to GetMarkerInTheZone to pick the marker for this zone.
	/// </summary>
	public int m_TapZoneID = 1;
	private CTrackManager m_TrackManager = null;
	/// <summary>
	/// Set by a touch start on this zone and cleared by any touch up, so one touch reaches
	/// DidWeHitNote only once.
	/// </summary>
	private bool m_bNeedDebounced = false;
	/// <summary>
	/// Marker waiting for a directional swipe; HandleOn_DragEnd checks it, and it stays set until a
	/// later hit, hold or release assigns or clears it.
	/// </summary>
	private CBaseMarker m_MarkerNeedsSwipe = null;
	public GameObject m_ParticleFXContainer = null;
	public GameObject m_HoldSnakeParticleFXPrefab = null;
	private float m_HoldTime = 0;
	
	void OnEnable()
	{
		// Zeroes the shared same-time tap counter each time the zone is enabled.
		GameManager.Instance.m_SameTimeTaps = 0;
		EasyTouch.On_TouchStart += HandleOn_TouchStart;
		EasyTouch.On_TouchDown += HandleOn_TouchDown;
		EasyTouch.On_TouchUp += HandleOn_TouchUp;
		EasyTouch.On_Drag += HandleOn_Drag;
		EasyTouch.On_DragEnd += HandleOn_DragEnd;
		
		m_bNeedDebounced = false;
	}
	
	private void CleanUpDelegateHandlers()
	{
		EasyTouch.On_TouchStart -= HandleOn_TouchStart;
		EasyTouch.On_TouchDown -= HandleOn_TouchDown;
		EasyTouch.On_TouchUp -= HandleOn_TouchUp;
		EasyTouch.On_Drag -= HandleOn_Drag;
		EasyTouch.On_DragEnd -= HandleOn_DragEnd;
	}
	
	/// <summary>
	/// Uses camera 0 when EasyTouch has one, else camera 1.
	/// </summary>
	private Camera GetEasyTouchCamera()
	{
		if(EasyTouch.GetCamera(0))
			return EasyTouch.GetCamera(0);
		
		return EasyTouch.GetCamera(1);
	}
	
	private void HandleOn_Drag(Gesture gesture)
	{
		Vector3 position = gesture.position;
		
		// Re-picks the object under the finger against pickable layers on every drag step; hold
		// logic runs only while that object is this zone.
		Ray ray = GetEasyTouchCamera().ScreenPointToRay( position );
		RaycastHit hitInfos;
		LayerMask mask = EasyTouch.GetPickableLayer();
		if ( Physics.Raycast( ray.origin, ray.direction, out hitInfos, System.Single.MaxValue, mask ) )
		{
			EasyTouch.SetCurrentPickedObject( gesture.fingerIndex, hitInfos.collider.gameObject );
			if(hitInfos.collider.gameObject == gameObject)
				AreWeHoldingForNote(gesture);
		}
	}
	
	
	private void HandleOn_DragEnd(Gesture gesture)
	{
		if(m_MarkerNeedsSwipe)
		{
			float angle = gesture.GetSwipeOrDragAngle();
			// Normalised swipe direction: the cardinal cases use EasyTouch's swipe type, while the
			// diagonals only check component signs; a swipe of (30, 40), length 50, gives (0.6,
			// 0.8) and passes UpRight.
			Vector2 dir = gesture.swipeVector/gesture.swipeLength;
			
			switch(m_MarkerNeedsSwipe.m_SwipeDir)
			{
				case CBaseMarker.eSwipeDir.Right: 
				{
					if(gesture.swipe == EasyTouch.SwipeType.Right)
					{
						m_MarkerNeedsSwipe.Tapped = true;
					}
					break;
				}
				
				case CBaseMarker.eSwipeDir.Up: 
				{
					if(gesture.swipe == EasyTouch.SwipeType.Up)
					{
						m_MarkerNeedsSwipe.Tapped = true;
					}
					break;
				}
					
				case CBaseMarker.eSwipeDir.Left: 
				{
					if(gesture.swipe == EasyTouch.SwipeType.Left)
					{
						m_MarkerNeedsSwipe.Tapped = true;
					}
					break;
				}
				
				case CBaseMarker.eSwipeDir.Down: 
				{
					if(gesture.swipe == EasyTouch.SwipeType.Down)
					{
						m_MarkerNeedsSwipe.Tapped = true;
					}
					break;
				}
					
				case CBaseMarker.eSwipeDir.UpRight: 
				{
					if(dir.x > 0 && dir.y > 0)
					{
						m_MarkerNeedsSwipe.Tapped = true;
					}
					break;
				}
					
				case CBaseMarker.eSwipeDir.UpLeft: 
				{
					if(dir.x < 0 && dir.y > 0)
					{
						m_MarkerNeedsSwipe.Tapped = true;
					}
					break;
				}
					
				case CBaseMarker.eSwipeDir.DownRight: 
				{
					if(dir.x > 0 && dir.y < 0)
					{
						m_MarkerNeedsSwipe.Tapped = true;
					}
					break;
				}
				
				case CBaseMarker.eSwipeDir.DownLeft: 
				{
					if(dir.x < 0 && dir.y < 0)
					{
						m_MarkerNeedsSwipe.Tapped = true;
					}
					break;
				}
			}
		}
		
		// Ending a drag on this zone also counts as a release, so a held note's tail can be
		// triggered without a separate touch up.
		if(gesture.pickObject == gameObject)
			AreWeReleasingForNote();
	}
	
	/// <summary>
	/// Each call spawns a new hold effect as a child at the zone's origin with unit scale.
	/// </summary>
	private void HoldNoteFX()
	{
		GameObject go = Instantiate(m_HoldSnakeParticleFXPrefab) as GameObject;
		if(go)
		{
			go.transform.parent = this.gameObject.transform;
			
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
		}
	}
	
	/// <summary>
	/// On touch start, breadcrumb heads only get the effect (hold sets their flag), JustTap markers
	/// are tapped at once, and other markers wait for a swipe; the counter goes back to 0 when no
	/// marker is in the zone.
	/// </summary>
	private void DidWeHitNote()
	{
		if(GameManager.Instance.IsDesignerMode())
			return;
		
		if(m_TrackManager)
		{
			GameManager.Instance.m_SameTimeTaps++;
			
			CBaseMarker m = m_TrackManager.GetMarkerInTheZone(m_TapZoneID);
			if(m)
			{
				switch(m.m_Type)
				{
					case CNote.eNote.BREADCRUMB2:
					case CNote.eNote.BREADCRUMB3:
					case CNote.eNote.BREADCRUMB5:
					case CNote.eNote.BREADCRUMB6:
					case CNote.eNote.BREADCRUMB7:
					case CNote.eNote.BREADCRUMB8:
					case CNote.eNote.BREADCRUMB:	
					case CNote.eNote.BREADCRUMB4:
					{
						HoldNoteFX();
						break;
					}
					
					default:
					{
						if(m.m_SwipeDir == CBaseMarker.eSwipeDir.JustTap)
						{	
							m.m_bTapped = true;
							m_MarkerNeedsSwipe = null;
						}
						else
						{
							m_MarkerNeedsSwipe = m;
						}
						break;
					}
				}
			}
			else
			{
				GameManager.Instance.m_SameTimeTaps = 0;
			}
		}
	}
	
	/// <summary>
	/// Runs every touch-down frame and drag step: breadcrumb heads are flagged and spawn another
	/// effect on each call, tails are left for release, and swipe notes become the pending swipe
	/// marker.
	/// </summary>
	private void AreWeHoldingForNote(Gesture gesture)
	{
		if(GameManager.Instance.IsDesignerMode())
			return;
		
		if(m_TrackManager)
		{
			CBaseMarker m = m_TrackManager.GetMarkerInTheZone(m_TapZoneID);
			if(m)
			{
				GameManager.Instance.m_SameTimeTaps++;
				
				switch(m.m_Type)
				{
					case CNote.eNote.BREADCRUMB:
					case CNote.eNote.BREADCRUMB2:
					case CNote.eNote.BREADCRUMB3:
					case CNote.eNote.BREADCRUMB4:
					case CNote.eNote.BREADCRUMB5:
					case CNote.eNote.BREADCRUMB6:
					case CNote.eNote.BREADCRUMB7:
					case CNote.eNote.BREADCRUMB8:	
					{
						m.m_bTapped = true;
						m_MarkerNeedsSwipe = null;
						m_HoldTime = 0;
						HoldNoteFX();
						break;
					}
					
					case CNote.eNote.BREADCRUMB2_TAIL:
					case CNote.eNote.BREADCRUMB3_TAIL:
					case CNote.eNote.BREADCRUMB4_TAIL:
					case CNote.eNote.BREADCRUMB5_TAIL:
					case CNote.eNote.BREADCRUMB6_TAIL:
					case CNote.eNote.BREADCRUMB7_TAIL:
					case CNote.eNote.BREADCRUMB8_TAIL:	
					case CNote.eNote.BREADCRUMB_TAIL:	
					{
						break;
					}
					
					case CNote.eNote.SWIPE000:
					case CNote.eNote.SWIPE045:
					case CNote.eNote.SWIPE090:
					case CNote.eNote.SWIPE135:
					case CNote.eNote.SWIPE180:
					case CNote.eNote.SWIPE225:
					case CNote.eNote.SWIPE270:
					case CNote.eNote.SWIPE315:
					{
						m_MarkerNeedsSwipe = m;
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only tail types react to a release; the tail is flagged tapped and any pending swipe is
	/// dropped.
	/// </summary>
	private void AreWeReleasingForNote()
	{
		if(GameManager.Instance.IsDesignerMode())
			return;
		
		if(m_TrackManager)
		{
			CBaseMarker m = m_TrackManager.GetMarkerInTheZone(m_TapZoneID);
			if(m)
			{
				switch(m.m_Type)
				{
					case CNote.eNote.BREADCRUMB2:
					case CNote.eNote.BREADCRUMB3:
					case CNote.eNote.BREADCRUMB4:
					case CNote.eNote.BREADCRUMB5:
					case CNote.eNote.BREADCRUMB6:
					case CNote.eNote.BREADCRUMB7:
					case CNote.eNote.BREADCRUMB8:	
					case CNote.eNote.BREADCRUMB:	
					{
						break;
					}
					
					case CNote.eNote.BREADCRUMB2_TAIL:
					case CNote.eNote.BREADCRUMB3_TAIL:
					case CNote.eNote.BREADCRUMB4_TAIL:
					case CNote.eNote.BREADCRUMB5_TAIL:
					case CNote.eNote.BREADCRUMB6_TAIL:
					case CNote.eNote.BREADCRUMB7_TAIL:
					case CNote.eNote.BREADCRUMB8_TAIL:	
					case CNote.eNote.BREADCRUMB_TAIL:	
					{
						m.m_bTapped = true;
						m_MarkerNeedsSwipe = null;
						HoldNoteFX();
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Any touch up clears the debounce, but only a touch up on this zone counts as a release.
	/// </summary>
	private void HandleOn_TouchUp( Gesture gesture)
	{
		if(gesture.pickObject == gameObject)
		{
			m_bNeedDebounced = false;
			AreWeReleasingForNote();
		}
		else
		{
			m_bNeedDebounced = false;
		}
	}
	
	
	private void HandleOn_TouchStart(Gesture gesture)
	{
		if(gesture.pickObject == gameObject)
		{
			if(m_bNeedDebounced)
				return;
			
			m_bNeedDebounced = true;
			m_HoldTime = 0;
			DidWeHitNote();
		}
	}
	
	
	private void HandleOn_TouchDown(Gesture gesture)
	{
		if(gesture.pickObject == gameObject)
		{
			m_HoldTime += CTimerTools.Instance.GameDeltaTime();
			AreWeHoldingForNote(gesture);
		}
	}
	
	void OnDisable()
	{
		CleanUpDelegateHandlers();
	}
	
	void OnDestroy()
	{
		CleanUpDelegateHandlers();
	}
	
	void Start()
	{
		// Found by object name; if it is absent, m_TrackManager stays null and every note handler
		// does nothing.
		GameObject go = GameObject.Find("_TrackManager");
		
		if(go)
		{
			m_TrackManager = go.GetComponent<CTrackManager>();
		}
	}

}
