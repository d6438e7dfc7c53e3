using UnityEngine;
using Xunit;

/// <summary>
/// The gameplay finds of issue 17: drags on the tap zones, spot notes and vertical notes, trail links
/// and curves, timing markers, and a level whose camera clip comes with a short animation list.
/// </summary>
public class GameplayFindsTests : HostTestBase
{
	// ------------------------------------------------------------------ drags on the tap zones

	[Theory]
	[InlineData("frames 618")]		// a trail middle sits in zone 0: the drag holds it
	[InlineData("frames 638")]		// a trail tail sits in zone 0: the drag's end releases it
	public void SwipeOnAnotherZoneLeavesTheTrailNoteInZone0(string when)
	{
		GameHost host = Start(ToStageSelect + "click Button_PlayStage\n" + when + "\nswipe TapZone_3 right\nframes 5");
		Assert.Equal(0f, Stat(host, eKey.PERSIST_GAME_NotesTapped));
	}

	// ------------------------------------------------------------------ spot notes and vertical notes

	[Fact]
	public void SpotNotesStartAtTheLaneStartAndVerticalNotesEndAtTheBottom()
	{
		// the designer's event slots are spot notes; in vertical mode they run down the first vertical lane
		GameHost host = Start(ToMainMenu + "click Button_Designer\nwait 1.5\nkey Space\nwait 0.2\nclick Button_EditMode\nwait 0.1");
		CBaseMarker note = GameHost.FindActive("Note_4_0").GetComponent<CBaseMarker>();
		CBaseMarker spot = GameHost.FindActive("Event_0").GetComponent<CBaseMarker>();
		Assert.Equal(note.transform.localPosition.x, spot.transform.localPosition.x);
		Assert.Equal(new Vector3(note.m_StartPos.x, -512, 0), note.m_EndPos);
		Assert.Equal(new Vector3(spot.m_StartPos.x, -512, 0), spot.m_EndPos);

		// back to horizontal: on the frame the slots are made anew they stand at the lane's left edge
		host.Run("click Button_EditMode\nframes 1");
		Assert.Equal(-512f, GameHost.FindActive("Event_0").transform.localPosition.x);
	}

	// ------------------------------------------------------------------ trails

	[Fact]
	public void TwoTrailsOfOneIdLinkEveryNodeTheyMarkAndARestartedHeadShowsItsCurve()
	{
		// trail heads on lanes 0 and 1 of row 0, middles on row 1, all of link id 0
		Start(ToMainMenu + "click Button_Designer\nwait 1.5\nkey Space\nwait 0.2\nclick Brush_BREADCRUMB_HEAD\nclick Note_0_0\nwait 0.1\nclick Note_1_0\nwait 0.1\nclick Brush_BREADCRUMB\nclick Note_0_1\nwait 0.1\nclick Note_1_1\nwait 0.1");
		List<CBreadcrumbMovement> crumbs = GameManager.Instance.GetTrackManager().m_NoteMarkersInPlay.OfType<CBreadcrumbMovement>().ToList();
		Assert.Equal(4, crumbs.Count);
		Assert.All(crumbs.Where(c => c.m_bIsLinked), c => Assert.Contains(crumbs, o => o.m_LinkedNode == c));

		// a head taken again as a middle node draws its link line
		CBreadcrumbMovement head = crumbs.First(c => c.m_bIsHead);
		head.m_Type = CTrackSeqData.CNote.eNote.BREADCRUMB;
		head.RestartMarker(0, head.m_TrackTime);
		Assert.True(head.m_CurvedLine.gameObject.activeSelf);
	}

	// ------------------------------------------------------------------ timing markers

	[Fact]
	public void TimingMarkerStaysFinishedAfterItsHold()
	{
		new GameHost();
		CMarkers marker = new GameObject("Marker").AddComponent<CMarkers>();
		marker.m_ZoomTimeInSeconds = 0.1f;
		marker.m_HoldTimeInSeconds = 0.1f;
		marker.RestartMarker(new GameObject("Spot").transform, 0f);
		for (int i = 0; i < 10; i++)
		{
			Engine.Frame();
		}
		Assert.False(marker.m_bIsInPlay);
		Vector3 end = marker.transform.localPosition;
		for (int i = 0; i < 10; i++)
		{
			Engine.Frame();
			Assert.Equal(end, marker.transform.localPosition);
		}
	}

	// ------------------------------------------------------------------ level start

	[Fact]
	public void LevelWithACameraClipAndOneAnimationListStartsPlaying()
	{
		GameHost host = new GameHost();
		CLevelElement level = GameManager.Instance.m_LevelToLoad;
		level.m_CameraAnimation = new AnimationClip();
		level.m_AnimationEvents = new[] { GameManager.Instance.m_P2AnimEventsDefault };
		host.Run(ToStageSelect + "click Button_PlayStage\nwait 1");
		Assert.Equal(GameManager.eGameState.GAMEPLAY, GameManager.Instance.GetState());
		Assert.Same(level.m_AnimationEvents[0], GameManager.Instance.m_PlayerAnimEvents[0]);
	}
}
