/*
 * Drives a GameHost through text scripts of commands such as wait, frames, click, touch, swipe and
 * drag, starting from the shared ToMainMenu and ToStageSelect prefixes, then checks what the
 * player would see: active screens, label texts, stat values and saved PlayerPrefs. PlayDemoTrack
 * turns DemoTrack.json into a frame-timed input script that answers each note as its row reaches
 * the tap zones, and FinishStageOne runs it to the level-end screen for the finish and save tests.
 * xUnit makes a new instance per test, so each test gets its own PlayerPrefs folder from the base
 * constructor. Saved state carries over only between two Start calls in one test, and the second
 * start depends on the first having quit or paused so that prefs were written.
 */
using System.Globalization;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the start command, run through the host's scene and commands as a player would,
/// asserting on what the player sees: screens, labels, stats and saved values. Then the rules and
/// error paths those jobs rest on.
/// </summary>
public class HostJobsTests : HostTestBase
{
	// ------------------------------------------------------------------ helpers

	// From the click on PLAY to the first row's notes at the tap zones, in frames
	const int FirstNoteFrames = 138;

	/// <summary>
	/// Waits (0.1 s at a time, at most the given seconds) until the object is active.
	/// </summary>
	static bool WaitFor(GameHost host, string name, float seconds)
	{
		// Checks before each wait, so an object that is already active returns at once without
		// advancing the game.
		for (float t = 0; t < seconds; t += 0.1f)
		{
			if (Active(name))
			{
				return true;
			}
			host.Run("wait 0.1");
		}
		// One last check after the final wait covers the whole span; false means the object never
		// became active.
		return Active(name);
	}

	/// <summary>
	/// The commands that play the demo track after PLAY is clicked: every note on its lane at its
	/// time, tapped, swiped, held, or held through a trail.
	/// </summary>
	static string PlayDemoTrack()
	{
		// A swipe note's text is SWIPE followed by an angle, and the angle divided by 45 picks the
		// direction, e.g. SWIPE135 gives 135 / 45 = 3, "upleft"; an angle of 360 or more would
		// index past the array.
		string[] swipes = { "right", "upright", "up", "upleft", "left", "downleft", "down", "downright" };
		JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(Scene.DataFolder(), "tracks", "DemoTrack.json")));
		// Sorting by row keeps the scripted frame counts rising; OrderBy is stable, so notes that
		// share a row keep their file order.
		var notes = doc.RootElement.GetProperty("Notes").EnumerateArray()
			.Select(n => (row: n.GetProperty("Row").GetInt32(), lane: n.GetProperty("Lane").GetInt32(), note: n.GetProperty("Note").GetString()))
			.OrderBy(n => n.row).ToList();
		StringBuilder script = new StringBuilder();
		// Frames already written into the script since the click on PLAY.
		int at = 0;
		foreach (var n in notes)
		{
			bool swipe = n.note.StartsWith("SWIPE");
			// Rows arrive 20 frames apart after the first, e.g. row 3 at 138 + 60 = 198; a swipe
			// starts 2 frames early (196) because the swipe command is counted as 2 frames below.
			int target = FirstNoteFrames + 20 * n.row - (swipe ? 2 : 0);
			// When earlier input already ran past this note's frame, no wait is added and the note
			// is answered straight after. A second tap in the same row has target 1 less than at,
			// and a 120-frame hold pushes later notes back.
			if (target > at)
			{
				script.Append("frames " + (target - at) + "\n");
				at = target;
			}
			if (swipe)
			{
				// Substring(5) drops the five letters of SWIPE and keeps only the angle digits.
				script.Append("swipe TapZone_" + n.lane + " " + swipes[(int.Parse(n.note.Substring(5)) / 45)] + "\n");
				at += 2;
			}
			else if (n.note.StartsWith("SUSTAIN"))
			{
				// SUSTAIN01 is held 1 s and any other sustain 2 s. The script counts 60 frames to
				// a second here, and the invariant culture keeps the seconds text parseable.
				int frames = n.note == "SUSTAIN01" ? 60 : 120;
				script.Append("touch TapZone_" + n.lane + " " + (frames / 60f).ToString(CultureInfo.InvariantCulture) + "\n");
				at += frames;
			}
			else if (n.note.StartsWith("BREADCRUMB") && !n.note.EndsWith("HEAD") && !n.note.EndsWith("TAIL"))
			{
				// Trail middles are held 0.1 s, counted as 6 frames; trail heads and tails fall
				// through to the plain touch below.
				script.Append("touch TapZone_" + n.lane + " 0.1\n");
				at += 6;
			}
			else
			{
				// Taps, trail heads, trail tails and any other kind get a single one-frame touch.
				script.Append("touch TapZone_" + n.lane + "\n");
				at += 1;
			}
		}
		return script.ToString();
	}

	/// <summary>
	/// Plays stage 1 on EASY from the start to the level-end screen.
	/// </summary>
	GameHost FinishStageOne()
	{
		GameHost host = Start(ToStageSelect + "click Button_PlayStage\n" + PlayDemoTrack());
		// After the last input the results screen has up to 10 more seconds to appear.
		Assert.True(WaitFor(host, "SCREEN_LevelEnd", 10));
		return host;
	}

	// ------------------------------------------------------------------ 1. boot

	[Fact]
	public void Boot_ShowsInitScreenThenBootThenNewDayPanelOnItsTimer()
	{
		GameHost host = Start("frames 1");
		Assert.Contains("SCREEN_Init", Screens(host));
		// After a single frame the designer's beats per second already read their start value of
		// 1.6.
		Assert.Equal(1.6f, Stat(host, eKey.DESIGNER_BPS));
		Assert.Equal(0f, Stat(host, eKey.PERSIST_GAME_ACT));

		// The init screen gives way to the boot screen after about 4 s, and the boot screen to the
		// new-day panel about 3 s later.
		host.Run("wait 4.1");
		Assert.Contains("SCREEN_Boot", Screens(host));
		Assert.DoesNotContain("SCREEN_Init", Screens(host));

		host.Run("wait 3.1");
		Assert.Contains("SCREEN_NewDay", Screens(host));
		Assert.DoesNotContain("SCREEN_Boot", Screens(host));
	}

	[Fact]
	public void Boot_SameDaySessionGoesStraightToMainMenuOnClick()
	{
		// The first start reaches the main menu and quits, writing prefs into this test's folder;
		// the second start on the same day skips the new-day panel.
		Start(ToMainMenu + "quit");
		GameHost host = Start("wait 4.2\nclick SCREEN_Boot\nwait 0.2");
		List<string> screens = Screens(host);
		Assert.Contains("SCREEN_DemoMain", screens);
		Assert.DoesNotContain("SCREEN_NewDay", screens);
	}

	// ------------------------------------------------------------------ 2. menus

	[Fact]
	public void Menus_BackButtonShowsOnlyWithHistoryAndGoesBack()
	{
		GameHost host = Start(ToMainMenu);
		Assert.Equal("MAIN MENU(Auto Built)", Text("Label_MenuTitle"));
		Assert.False(Active("Button_Back"));

		host.Run("click Button_Options\nwait 0.2");
		Assert.Contains("SCREEN_Options", Screens(host));
		Assert.DoesNotContain("SCREEN_DemoMain", Screens(host));
		Assert.Equal("OPTIONS(Auto Built)", Text("Label_MenuTitle"));
		Assert.True(Active("Button_Back"));

		host.Run("click Button_Back\nwait 0.2");
		Assert.Contains("SCREEN_DemoMain", Screens(host));
		Assert.DoesNotContain("SCREEN_Options", Screens(host));
	}

	[Fact]
	public void Menus_KeysSelectAndCancel()
	{
		GameHost host = Start(ToMainMenu + "key Return\nwait 0.2");
		Assert.Contains("SCREEN_StageSelect", Screens(host));
		host.Run("key Backspace\nwait 0.2");
		Assert.Contains("SCREEN_DemoMain", Screens(host));
		Assert.DoesNotContain("SCREEN_StageSelect", Screens(host));
	}

	[Fact]
	public void Menus_MainMenuGameCentreAndRestorePurchases()
	{
		// offline at start: nothing is restored, so the button shows
		GameHost host = Start("online no\n" + ToMainMenu);
		// Run returns the host's output text, so log lines written by a click can be asserted on.
		Assert.Contains("CMainMenu:GameCenter", host.Run("click Button_GameCenter"));
		Assert.True(Active("Button_RestorePurchases"));
		host.Run("click Button_RestorePurchases\nwait 0.2");
		Assert.True(Active("Button_RestorePurchases"));
		// online, a restore hides it
		Assert.Contains("transactions restored", host.Run("online yes\nclick Button_RestorePurchases\nwait 0.2"));
		Assert.False(Active("Button_RestorePurchases"));
	}

	// ------------------------------------------------------------------ 3. stage select

	[Fact]
	public void StageSelect_DefaultStageThenLockedStageShowsHowToUnlock()
	{
		GameHost host = Start(ToStageSelect + "wait 0.1");
		Assert.Equal("Downtown", Text("Label_StageName"));
		Assert.Equal("0", Text("Label_HighScore"));
		Assert.Equal("-", Text("Label_BestRank"));
		Assert.True(Active("Button_PlayStage"));
		foreach (string d in new[] { "Button_Easy", "Button_Normal", "Button_Hard", "Button_Insane" })
		{
			Assert.True(Active(d), d);
		}

		// Touching a stage card only selects it; nothing is played.
		host.Run("touch Stage_02");
		Assert.Equal("Moonlit Pier", Text("Label_StageName"));
		Assert.Equal("Finish Downtown on EASY", Text("Label_HowToUnlock"));
		Assert.True(Active("Sprite_Locked"));
		Assert.False(Active("Button_PlayStage"));
		Assert.False(Active("Button_Easy"));

		// each scene load makes the screens anew: the title follows, the locked stage stays unplayable
		host.Run("click Button_MainMenu\nwait 0.2");
		Assert.Equal("MAIN MENU(Auto Built)", Text("Label_MenuTitle"));
		host.Run("click Button_Play\nwait 0.2");
		Assert.Equal("Moonlit Pier", Text("Label_StageName"));
		Assert.False(Active("Button_PlayStage"));
	}

	[Fact]
	public void StageSelect_DifficultyButtonPicksThatLevelAndItIsPlayed()
	{
		GameHost host = Start(ToStageSelect + "touch Stage_01\nclick Button_Hard\nclick Button_PlayStage\nwait 1");
		Assert.Contains("SCREEN_HUDStatic", Screens(host));
		Assert.Equal(CLevelElement.eDifficulty.HARD, GameManager.Instance.m_LevelBeingPlayed.m_Difficulty);
	}

	[Fact]
	public void StageSelect_QuickPlayButtonPlaysItsLevel()
	{
		// Quick play starts Downtown on NORMAL without passing through stage select.
		GameHost host = Start(ToStageSelect + "click Button_MainMenu\nwait 0.2\nclick Button_QuickPlay\nwait 1");
		Assert.Contains("SCREEN_HUDStatic", Screens(host));
		Assert.Equal(CLevelElement.eDifficulty.NORMAL, GameManager.Instance.m_LevelBeingPlayed.m_Difficulty);
		Assert.Equal("Downtown", GameManager.Instance.m_LevelBeingPlayed.m_StageName);

		// then PLAY on stage select plays the EASY level it shows
		host.Run("click Button_Pause\nclick Button_PauseQuit\nwait 0.5\nclick Button_Play\nwait 0.2\nclick Button_PlayStage\nwait 1");
		Assert.Equal(CLevelElement.eDifficulty.EASY, GameManager.Instance.m_LevelBeingPlayed.m_Difficulty);
	}

	// ------------------------------------------------------------------ 4. play

	[Fact]
	public void Play_TapOnTimeIsJudgedGreatAndScores()
	{
		// The second touch comes 19 frames after the first, because the touch itself takes one
		// frame, giving the 20-frame row spacing PlayDemoTrack uses; two hits make a combo of 2.
		GameHost host = Start(ToStageSelect + "click Button_PlayStage\nframes " + FirstNoteFrames + "\ntouch TapZone_0\nframes 19\ntouch TapZone_1");
		Assert.Contains("SCREEN_HUDStatic", Screens(host));
		Assert.True(Active("Notify_Great(Clone)"));
		Assert.Contains("(BOOP)", host.Run("stat DEBUG_LastTapRate"));
		Assert.True(Stat(host, eKey.PERSIST_GAME_PlayerScore) > 0);
		Assert.Equal(2f, Stat(host, eKey.PERSIST_GAME_Combo));
		Assert.True(Active("Notify_Great(Clone)"));
		host.Run("wait 0.1");
		Assert.StartsWith("SCORE ", Text("Label_Score"));
		Assert.NotEqual("SCORE 0", Text("Label_Score"));
		// the tutorial page of the first row
		Assert.True(Active("Panel_Tutorial(Clone)"));
	}

	[Fact]
	public void Play_UntappedNoteIsMissedAndCostsHealth()
	{
		// 25 frames past the first row's arrival, so an untouched note there counts as missed.
		GameHost host = Start(ToStageSelect + "click Button_PlayStage\nframes " + (FirstNoteFrames + 25));
		Assert.True(Stat(host, eKey.PERSIST_GAME_MissedNotes) >= 1);
		Assert.True(Stat(host, eKey.PERSIST_GAME_Health) < 1.0f);
		Assert.True(Active("Notify_Miss(Clone)"));
	}

	[Fact]
	public void Play_EveryNoteKindOnItsLaneIsHit()
	{
		GameHost host = Start(ToStageSelect + "click Button_PlayStage\n" + PlayDemoTrack());
		float tapped = Stat(host, eKey.PERSIST_GAME_NotesTapped);
		float missed = Stat(host, eKey.PERSIST_GAME_MissedNotes);
		// Thresholds leave slack: at least 30 hits and at most 5 misses over the whole demo track.
		Assert.True(tapped >= 30, "tapped " + tapped);
		Assert.True(missed <= 5, "missed " + missed);
	}

	[Fact]
	public void Play_HeartAndKissAreCollected()
	{
		GameHost host = Start(ToStageSelect + "click Button_PlayStage");
		Assert.True(WaitFor(host, "Heart(Clone)", 8));
		// The heart is touched 4.3 s after it first shows.
		host.Run("wait 4.3\ntouch Heart(Clone)");
		Assert.Equal(1f, Stat(host, eKey.PERSIST_GAME_HeartsCollected));
		Assert.True(WaitFor(host, "Kiss(Clone)", 10));
		host.Run("wait 0.6\ntouch Kiss(Clone)");
		float hearts = Stat(host, eKey.PERSIST_GAME_HeartsCollected);
		Assert.True(hearts >= 2);
		host.Run("wait 0.2");
		// The count is a float, but a whole number prints without decimals, e.g. "HEARTS 2".
		Assert.Equal("HEARTS " + hearts, Text("Label_Hearts"));
		Assert.False(Active("Kiss(Clone)"));
	}

	// ------------------------------------------------------------------ 5. pause

	[Fact]
	public void Pause_StopsTheSongClockAndResumeRestartsIt()
	{
		GameHost host = Start(ToStageSelect + "click Button_PlayStage\nwait 1.5\nclick Button_Pause\nwait 0.1");
		Assert.Contains("SCREEN_Pause", Screens(host));
		float clock = Stat(host, eKey.Clock);
		host.Run("wait 1");
		// The Clock stat stands still across a full second while the pause screen is up.
		Assert.Equal(clock, Stat(host, eKey.Clock));

		host.Run("click Button_Resume\nwait 0.5");
		Assert.DoesNotContain("SCREEN_Pause", Screens(host));
		// Only 0.5 s pass after resuming, so requiring 0.4 s leaves 0.1 s for frame steps.
		Assert.True(Stat(host, eKey.Clock) > clock + 0.4f);
	}

	// ------------------------------------------------------------------ 6. fail, retry, quit

	[Fact]
	public void Fail_NoHealthShowsFailScreenAfterASecondThenRetry()
	{
		// On INSANE the missed notes drain health so that the fail screen shows within 10 s.
		GameHost host = Start(ToStageSelect + "click Button_Insane\nclick Button_PlayStage");
		Assert.True(WaitFor(host, "SCREEN_Fail", 10));
		Assert.Equal(0f, Stat(host, eKey.PERSIST_GAME_Health));
		Assert.Equal("LEVEL FAILED", Text("Label_Failed"));

		host.Run("click Button_FailRetry\nwait 0.2");
		Assert.DoesNotContain("SCREEN_Fail", Screens(host));
		Assert.Contains("SCREEN_HUDStatic", Screens(host));
		// Retry restores health to its full 1.0 and returns to gameplay.
		Assert.Equal(1f, Stat(host, eKey.PERSIST_GAME_Health));
		Assert.Equal(GameManager.eGameState.GAMEPLAY, GameManager.Instance.GetState());
	}

	[Fact]
	public void Fail_QuitGoesBackToTheMainMenu()
	{
		GameHost host = Start(ToStageSelect + "click Button_Insane\nclick Button_PlayStage");
		Assert.True(WaitFor(host, "SCREEN_Fail", 10));
		host.Run("click Button_FailQuit\nwait 0.2");
		List<string> screens = Screens(host);
		Assert.Contains("SCREEN_DemoMain", screens);
		Assert.DoesNotContain("SCREEN_Fail", screens);
		Assert.DoesNotContain("SCREEN_HUDStatic", screens);
		// Quitting a failed level stores RANK_FAILED as that level's best rank.
		Assert.Equal(CLevelElement.eRanking.RANK_FAILED, GameManager.Instance.m_LevelBeingPlayed.m_BestRank);
	}

	// ------------------------------------------------------------------ 7. finish

	[Fact]
	public void Finish_ResultsScreenCountsBonusSavesBestAndUnlocksNextStage()
	{
		GameHost host = FinishStageOne();
		// int.Parse throws if the label holds anything but a number, failing the test.
		int score = int.Parse(Text("Label_ScoreResult"));
		Assert.True(score > 0);
		Assert.Equal("NEW RECORD", Text("Label_RecordHeading"));
		Assert.Equal("Downtown : Dance on the street corner", Text("Label_SongTitle"));
		Assert.Equal("EASY", Text("Label_Difficulty"));
		Assert.EndsWith("%", Text("Label_Accuracy"));
		Assert.True(int.Parse(Text("Label_Great")) > 0);
		host.Run("wait 3");
		Assert.StartsWith("COINS ", Text("Label_Coins"));
		Assert.True(PlayerPrefs.GetInt("LEVEL_Downtown_EASY_BestScore", 0) > 0);
		// Keys read LEVEL_<stage>_<difficulty>_<field>; the default of -1 tells a missing key
		// apart from a saved one.
		Assert.Equal((int)CLevelElement.eLocked.UNLOCKED, PlayerPrefs.GetInt("LEVEL_Moonlit Pier_EASY_Locked", -1));

		// the stage select scene is loaded anew: it shows the saved best and rank, and PLAY
		host.Run("click Button_ResultsContinue\nwait 0.2\nclick Button_Play\nwait 0.2");
		Assert.NotEqual("0", Text("Label_HighScore"));
		Assert.NotEqual("-", Text("Label_BestRank"));
		Assert.True(Active("Button_PlayStage"));
		Assert.False(Active("Sprite_Locked"));
		host.Run("touch Stage_02");
		Assert.Equal("Moonlit Pier", Text("Label_StageName"));
		Assert.True(Active("Button_PlayStage"));
		Assert.False(Active("Sprite_Locked"));
	}

	[Fact]
	public void Finish_RetryFromResultsPlaysAgainFromZero()
	{
		GameHost host = FinishStageOne();
		host.Run("click Button_ResultsRetry\nwait 0.2");
		Assert.DoesNotContain("SCREEN_LevelEnd", Screens(host));
		Assert.Equal(0f, Stat(host, eKey.PERSIST_GAME_PlayerScore));
		Assert.Equal(GameManager.eGameState.GAMEPLAY, GameManager.Instance.GetState());
	}

	// ------------------------------------------------------------------ 8. designer

	[Fact]
	public void Designer_PaintSwapEditEventSaveAndLoadBack()
	{
		// Both files go in the per-test prefs folder, so the folder delete in Dispose removes
		// them.
		string saved = Path.Combine(m_Prefs, "track.json");
		string again = Path.Combine(m_Prefs, "track2.json");
		GameHost host = Start(ToMainMenu + "click Button_Designer\nwait 1.5\nkey Space\nwait 0.2");
		Assert.Contains("SCREEN_Designer", Screens(host));
		Assert.DoesNotContain("SCREEN_DemoMain", Screens(host));

		host.Run("click Brush_RED\nclick Note_3_1\nwait 0.1");
		Assert.Equal("RED", Text("Label_Brush"));
		// Note object names read lane then row: Note_3_1 is saved as row 1, lane 3, and the drop
		// moves the RED note from lane 0 to lane 1 of row 0.
		host.Run("drop Note_0_0 Note_1_0\nwait 0.1");
		host.Run("click Event_0\nselect Event_0 HEART\nwait 0.1\nselect Popup_ArgHeart <1,2>\nwait 0.1");
		host.Run("file " + saved + "\nclick Button_SaveFile");

		string json = File.ReadAllText(saved);
		Assert.Contains(Note(1, 3, "RED"), json);
		Assert.Contains(Note(0, 1, "RED"), json);
		Assert.DoesNotContain(Note(0, 0, "RED"), json);
		// The regex allows any whitespace between tokens, so only field order and values are
		// checked, not layout.
		Assert.Matches("\"Row\"\\s*:\\s*0,\\s*\"Line\"\\s*:\\s*0,\\s*\"Event\"\\s*:\\s*\"HEART\",\\s*\"Arg01\"\\s*:\\s*\"<1,2>\"", json);

		// erase the painted note, then load the saved file back and save it again
		host.Run("click Brush_NONE\nclick Note_3_1\nwait 0.1\nclick Button_LoadFile\nwait 0.1\nfile " + again + "\nclick Button_SaveFile");
		// The erased note is back after the load, so loading replaced the track with the file's
		// contents.
		Assert.Contains(Note(1, 3, "RED"), File.ReadAllText(again));

		// exit: the track is written to the file in use and the level starts
		host.Run("click Button_ExitDesigner\nwait 0.5");
		Assert.Contains("SCREEN_HUDStatic", Screens(host));
		Assert.Equal(GameManager.eGameState.GAMEPLAY, GameManager.Instance.GetState());
	}

	static string Note(int row, int lane, string note)
	{
		// Builds the exact text the save writes, newline and three-space indent included; any
		// change in the JSON layout breaks these checks.
		return "\"Row\" : " + row + ",\n   \"Lane\" : " + lane + ",\n   \"Note\" : \"" + note + "\"";
	}

	[Fact]
	public void Designer_ModeLineBpmTimelineRestartResetAndQuickPlay()
	{
		GameHost host = Start(ToMainMenu + "click Button_Designer\nwait 1.5");
		Assert.Equal("180", Text("Label_BPM"));
		Assert.True(Active("Note_0_0"));

		host.Run("click Button_EditMode\nwait 0.1");
		Assert.True(Active("Note_4_0"));
		Assert.False(Active("Note_0_0"));

		host.Run("select Popup_EventLine EventTrack02\nwait 0.1");
		Assert.Equal(1, GameManager.Instance.GetTrackManager().m_EditEventLine);

		// an empty BPM throws in the script: it is logged and the designer goes on
		host.Run("input Input_BPM\nwait 0.1");
		// Engine.Exceptions keeps what scripts threw; parsing the empty field gives a
		// FormatException and the run goes on.
		Assert.IsType<FormatException>(Engine.Exceptions.Last());
		host.Run("input Input_BPM 120\nwait 0.1");
		// 120 beats per minute is 120 / 60 = 2 beats per second.
		Assert.Equal(2f, Stat(host, eKey.DESIGNER_BPS));

		// drag the timeline a quarter along the bar: the clock jumps to a quarter of the song
		float before = Stat(host, eKey.Clock);
		host.Run("press Slider_Timeline\ndrag Slider_Timeline 250 0\nrelease Slider_Timeline\nwait 0.1");
		// The range allows for frame steps around the jump rather than an exact time.
		Assert.InRange(Stat(host, eKey.Clock) - before, 4.5f, 5.6f);

		// double-click pauses: the clock stands still
		host.Run("doubleclick Slider_Timeline\nwait 0.1");
		float clock = Stat(host, eKey.Clock);
		host.Run("wait 0.5");
		Assert.Equal(clock, Stat(host, eKey.Clock));

		host.Run("click Button_RestartSong\nwait 0.2");
		Assert.True(Stat(host, eKey.Clock) < 0.5f);

		string file = Path.Combine(m_Prefs, "empty.json");
		host.Run("click Button_ResetTrack\nwait 0.1\nfile " + file + "\nclick Button_SaveFile");
		// After a reset no note entries are written at all.
		Assert.DoesNotContain("\"Note\" : \"", File.ReadAllText(file));

		host.Run("click Button_TestPlay\nwait 0.2");
		Assert.Contains("SCREEN_HUDStatic", Screens(host));
		Assert.DoesNotContain("SCREEN_Designer", Screens(host));
		Assert.Equal(GameManager.eGameState.GAMEPLAY, GameManager.Instance.GetState());
	}

	[Fact]
	public void Designer_SetupLevelButtonAndLoadLevelPlayTheChosenStage()
	{
		GameHost host = Start(ToMainMenu + "click Button_Designer\nwait 0.5\nclick Button_Level2\nclick Button_LoadLevel\nwait 0.5");
		// Choosing the level sets both the level to load and the level being played to that stage.
		Assert.Equal("Moonlit Pier", GameManager.Instance.m_LevelBeingPlayed.m_StageName);
		Assert.Equal("Moonlit Pier", GameManager.Instance.m_LevelToLoad.m_StageName);
	}

	// ------------------------------------------------------------------ 9. save and restore

	[Fact]
	public void Save_QuitThenNextStartRestoresLevelsCoinsXpAndAchievements()
	{
		GameHost host = FinishStageOne();
		host.Run("wait 3");
		string coins = Text("Label_Coins");
		// Values read before quitting are compared after the next start restores them.
		int best = GameManager.Instance.m_LevelBeingPlayed.m_BestScore;
		float xp = CXPManager.Instance.m_XP;
		// quitting tears the scene down: OnDisable and OnDestroy run
		Assert.Contains("Chartboost: destroy", host.Run("quit"));
		Assert.True(host.HasQuit);

		// A new host on the same prefs folder; the session is on the same day, so clicking the
		// boot screen leads to the main menu.
		GameHost next = Start("wait 4.2\nclick SCREEN_Boot\nwait 0.2\nclick Button_Play\nwait 0.2\ntouch Stage_01");
		Assert.Equal(best.ToString(), Text("Label_HighScore"));
		Assert.Equal(coins, Text("Label_Coins"));
		Assert.Equal(xp, CXPManager.Instance.m_XP);
		// Finishing stage 1 completes the first achievement, and it stays completed after restart.
		Assert.True(GameManager.Instance.GetComponent<CAchievementManager>().m_Achievements[0].IsCompleted());
		next.Run("touch Stage_02");
		Assert.True(Active("Button_PlayStage"));
	}

	[Fact]
	public void Save_PauseWritesThePlayerPrefsFile()
	{
		GameHost host = Start(ToMainMenu);
		string file = Path.Combine(m_Prefs, "playerprefs.txt");
		// Deleting first makes sure the file read below was written by the pause.
		File.Delete(file);
		host.Run("pause");
		string prefs = File.ReadAllText(file);
		foreach (string key in new[] { "LEVEL_Downtown_EASY_BestScore", "bbdc.cards", "bbdc.deck0", "XP_Total", "cyvetra.achievements", "TIME_PreviousSessionEndTime" })
		{
			Assert.Contains(key, prefs);
		}
		host.Run("resume\nwait 0.1");
		Assert.Contains("SCREEN_DemoMain", Screens(host));
	}

	// ------------------------------------------------------------------ 10. help

	[Fact]
	public void Help_OpenNextPreviousWrapAndExit()
	{
		GameHost host = Start(ToMainMenu + "click Button_Help\nwait 0.1");
		Assert.Contains("Panel_Help01(Clone)", Screens(host));
		Assert.Equal("1", Text("Label_HelpPage"));

		host.Run("click Button_HelpNext\nwait 0.1");
		Assert.Contains("Panel_Help02(Clone)", Screens(host));
		Assert.DoesNotContain("Panel_Help01(Clone)", Screens(host));
		Assert.Equal("2", Text("Label_HelpPage"));

		// Two steps back from page 2 go past page 1 and wrap to Panel_Help03.
		host.Run("click Button_HelpPrev\nwait 0.1\nclick Button_HelpPrev\nwait 0.1");
		Assert.Contains("Panel_Help03(Clone)", Screens(host));

		host.Run("click Button_HelpExit\nwait 0.1");
		Assert.DoesNotContain(Screens(host), s => s.StartsWith("Panel_Help"));
	}

	[Fact]
	public void Help_AutoPageShowsOncePerDevice()
	{
		GameHost host = Start(ToMainMenu + "click Button_Play\nwait 0.2");
		Assert.Contains("Panel_Help01(Clone)", Screens(host));
		// The second visit to stage select in the same session shows no help page.
		host.Run("click Button_HelpExit\nclick Button_MainMenu\nwait 0.2\nclick Button_Play\nwait 0.2");
		Assert.DoesNotContain(Screens(host), s => s.StartsWith("Panel_Help"));
		host.Run("quit");

		// A fresh start with the same prefs still shows no help page, since the seen flag was
		// saved.
		GameHost next = Start("wait 4.2\nclick SCREEN_Boot\nwait 0.2\nclick Button_Play\nwait 0.2");
		Assert.Contains("SCREEN_StageSelect", Screens(next));
		Assert.DoesNotContain(Screens(next), s => s.StartsWith("Panel_Help"));
	}

	// ------------------------------------------------------------------ rules and error paths

	[Fact]
	public void Rules_LockedStageCannotBePlayed()
	{
		GameHost host = Start(ToStageSelect + "touch Stage_02");
		// Touching a locked stage sets the level to load but leaves the level being played as it
		// was.
		Assert.Equal("Moonlit Pier", GameManager.Instance.m_LevelToLoad.m_StageName);
		Assert.Equal("Downtown", GameManager.Instance.m_LevelBeingPlayed.m_StageName);
		// Clicking an inactive object makes Run return an error line instead of throwing.
		Assert.Contains("error: no active object 'Button_PlayStage'", host.Run("click Button_PlayStage"));
	}

	[Fact]
	public void Rules_MissPenaltyFollowsTheDifficulty()
	{
		GameHost host = Start(ToStageSelect + "click Button_Insane\nclick Button_PlayStage\nframes " + (FirstNoteFrames + 25));
		// INSANE: each miss costs 0.2 of the starting 1.0
		float missed = Stat(host, eKey.PERSIST_GAME_MissedNotes);
		Assert.True(missed >= 1);
		// Compared to 3 decimals, since repeated float subtraction need not give exact values.
		Assert.Equal(1.0f - 0.2f * missed, Stat(host, eKey.PERSIST_GAME_Health), 3);
	}

	[Fact]
	public void Rules_QuitFromPauseResumesTheClockForTheNextGame()
	{
		GameHost host = Start(ToStageSelect + "click Button_PlayStage\nwait 1\nclick Button_Pause\nclick Button_PauseQuit\nwait 0.2");
		Assert.Contains("SCREEN_DemoMain", Screens(host));
		// Quitting from the pause screen clears the pause, so the next game's clock runs.
		Assert.False(GameManager.Instance.IsPaused());
		host.Run("click Button_QuickPlay\nwait 1.5");
		// Over 1.5 s of the next game the clock must pass 0.5 s, so it is not left stopped.
		Assert.True(Stat(host, eKey.Clock) > 0.5f);
	}
}
