// Stage select, loading, the track manager with its 8 tap zones and marker prefabs, the in-game
// HUD, pause, fail and level-end screens, the scenery and the characters.
using System.Collections.Generic;
using UnityEngine;

public partial class Scene
{
	/// <summary>
	/// The screens are assigned while building, and the button lambdas read these fields only when
	/// clicked. That is why QUICK PLAY can be wired to m_ScreenLoading before BuildGameScreens
	/// gives that field its value. Code that uses a field at build time, such as a parent argument,
	/// needs the field set already.
	/// </summary>
	GameObject m_ScreenStageSelect, m_ScreenLoading, m_ScreenHud, m_ScreenPause, m_ScreenFail, m_ScreenLevelEnd;
	/// <summary>
	/// Holds CHudStatic and is separate from m_ScreenHud, the screen with the HUD's labels and
	/// pause button.
	/// </summary>
	GameObject m_Hud;

	/// <summary>
	/// Index d of s_DifficultyButtons, s_DifficultyFunctions and s_DifficultyNames describes the
	/// same button, so the three arrays must stay in step. The stage-select loop runs over a fixed
	/// four, so each array needs at least four entries.
	/// </summary>
	static readonly string[] s_DifficultyButtons = { "Button_Easy", "Button_Normal", "Button_Hard", "Button_Insane" };
	static readonly string[] s_DifficultyFunctions = { "EasyDifficulty", "MediumDifficulty", "HardDifficulty", "InsaneDifficulty" };

	/// <summary>
	/// The builders run in a fixed order. BuildMainMenuButtons uses m_ScreenMain as a parent and
	/// BuildStageSelect reads m_Stages directly, so both must exist before this is called.
	/// </summary>
	void BuildPlay()
	{
		BuildMainMenuButtons();
		BuildStageSelect();
		BuildTrack();
		BuildGameScreens();
		BuildWorld();
	}

	/// <summary>
	/// The main menu's buttons (after the screens they lead to exist).
	/// </summary>
	void BuildMainMenuButtons()
	{
		GameObject main = m_ScreenMain;
		GameObject play = Button("Button_Play", main, "PLAY");
		// PLAY opens the stage select by scene and panel name. The panel name equals the screen
		// name BuildStageSelect creates, so renaming one means renaming the other.
		CSwitchPanelAdditiveScene toStages = Add<CSwitchPanelAdditiveScene>(play);
		toStages.m_SceneName = "MenusStageSelect";
		toStages.m_PanelName = "SCREEN_StageSelect";

		// QUICK PLAY skips the stage select and goes straight to the loading screen.
		GameObject quick = Button("Button_QuickPlay", main, "QUICK PLAY", () => MenuManager.Instance.NavigateTo(m_ScreenLoading, m_ScreenMain));
		// The level it starts is entry 1 of the first stage's array, whereas stage buttons take
		// entry 0 as their level info.
		Add<CDemoDifficultyHack>(quick).m_LevelConfig = m_Stages[0][1];

		GameObject designer = Button("Button_Designer", main, "LEVEL DESIGNER");
		CGameEvents designerEvent = Add<CGameEvents>(designer);
		// With m_bFireOnClick the component raises DESIGNER_INIT on click, so this button needs no
		// delegate of its own; GameEvent builds the same pattern.
		designerEvent.m_bFireOnClick = true;
		designerEvent.m_Event = CGameEvents.eType.DESIGNER_INIT;

		GameObject help = Button("Button_Help", main, "HELP");
		CHelpPage helpPage = Add<CHelpPage>(help);
		// ShowPage is added to the button's onClick list, which relies on Button having put a
		// UIButton on the object.
		EventDelegate.Add(help.GetComponent<UIButton>().onClick, helpPage.ShowPage);

		GameObject options = Button("Button_Options", main, "OPTIONS", () => MenuManager.Instance.NavigateTo(m_ScreenOptions, m_ScreenMain));

		CMainMenu menu = Add<CMainMenu>(main);
		// CMainMenu keeps the restore button so it can reach it later; this button and the next
		// one call CMainMenu methods directly.
		menu.m_RestorePurchasesButton = Button("Button_RestorePurchases", main, "RESTORE PURCHASES", menu.RestorePurchases);
		Button("Button_GameCenter", main, "GAME CENTER", menu.GameCenter);

		CControllerNavigation keys = Add<CControllerNavigation>(main);
		// Key navigation covers only these five buttons; the two buttons bound to CMainMenu are
		// not in the list.
		keys.m_Buttons = new[] { play, quick, designer, help, options };
	}

	void BuildStageSelect()
	{
		// The name must equal the m_PanelName that the PLAY button switches to.
		GameObject screen = m_ScreenStageSelect = Screen("SCREEN_StageSelect", m_UI);
		Add<CMenuScreenBuilder>(screen).m_ScreenDisplayName = "STAGE SELECT";
		Add<CScreenStageSelect>(screen);
		// The stage buttons are 3D objects with a MeshRenderer and BoxCollider rather than NGUI
		// widgets, and each is given this camera as m_Shell3DCam.
		Camera camera = Add<Camera>(Obj("Camera_StageSelect", screen));

		// The detail labels, lock sprite, availability widget and play button are made once and
		// every stage button gets the same references, so there is one details panel shared by all
		// stages. The labels start empty.
		UILabel stageName = Label("Label_StageName", screen, "");
		UILabel description = Label("Label_StageDescription", screen, "");
		UILabel yourScore = Label("Label_YourScore", screen, "");
		UILabel highScore = Label("Label_HighScore", screen, "");
		UILabel bestRank = Label("Label_BestRank", screen, "");
		UILabel howToUnlock = Label("Label_HowToUnlock", screen, "");
		UISprite locked = Add<UISprite>(Obj("Sprite_Locked", screen));
		Label("Label_Locked", locked.gameObject, "LOCKED");
		UISprite available = Add<UISprite>(Obj("Widget_LevelAvailable", screen));
		GameObject playStage = Button("Button_PlayStage", screen, "PLAY", () => MenuManager.Instance.NavigateTo(m_ScreenLoading, m_ScreenStageSelect));

		// One set of difficulty buttons, pointed at the stage picked last
		UIButton[] difficulty = new UIButton[4];
		// The count is fixed at four to match the difficulty arrays.
		for (int d = 0; d < 4; d++)
		{
			GameObject go = Button(s_DifficultyButtons[d], screen, s_DifficultyNames[d]);
			// Only the method name is stored, as a string taken from s_DifficultyFunctions.
			Add<CStageSelectDifficultyButton>(go).m_Function = s_DifficultyFunctions[d];
			difficulty[d] = go.GetComponent<UIButton>();
		}

		// At least one stage is needed, because the default level set at the end reads stages[0].
		CStageSelectButton[] stages = new CStageSelectButton[m_Stages.Length];
		for (int s = 0; s < m_Stages.Length; s++)
		{
			// Names count from 01 and buttons sit 4 units apart, starting at x -2: stage 0 is
			// Stage_01 at -2, stage 1 is Stage_02 at 2, and stage 2 is Stage_03 at 6. From the
			// tenth stage on, the fixed 0 gives names like Stage_010.
			GameObject go = Obj("Stage_0" + (s + 1), screen, -2.0f + 4.0f * s, 0);
			Add<MeshRenderer>(go);
			Add<BoxCollider>(go);
			CStageSelectButton stage = Add<CStageSelectButton>(go);
			stage.m_ParentScreen = screen;
			// m_LevelInfo is the first entry of the stage's array, and the whole array goes to
			// m_LevelInfoDifficulty.
			stage.m_LevelInfo = m_Stages[s][0];
			stage.m_LevelInfoDifficulty = m_Stages[s];
			stage.m_StageName = stageName;
			stage.m_StageDescription = description;
			stage.m_PlayButton = playStage.GetComponent<UIButton>();
			stage.m_LockedIcon = locked;
			stage.m_UnlockedDetails = howToUnlock;
			stage.m_YourScore = yourScore;
			stage.m_HighScore = highScore;
			stage.m_YourBestRank = bestRank;
			stage.m_DifficultyButtons = difficulty;
			stage.m_LevelAvailableWidget = available;
			stage.m_OrigColor = Color.white;
			stage.m_LockedColor = Color.grey;
			stage.m_SelectedColor = Color.yellow;
			stage.m_Shell3DCam = camera;
			// Names the next stage's object by the same rule as above. With three stages, stage 0
			// names Stage_02 and stage 1 names Stage_03. The last stage has no successor and gets
			// an empty string.
			stage.m_ButtonActivateOnUnlock = s + 1 < m_Stages.Length ? "Stage_0" + (s + 2) : "";
			stages[s] = stage;
		}

		// Back to the main menu, by click or by the back key
		GameObject mainMenu = Button("Button_MainMenu", screen, "MAIN MENU");
		// Goes back through a scene switch to the MenusLevelSelect scene's SCREEN_DemoMain panel
		// rather than through MenuManager.
		CSwitchPanelAdditiveScene toMain = Add<CSwitchPanelAdditiveScene>(mainMenu);
		toMain.m_SceneName = "MenusLevelSelect";
		toMain.m_PanelName = "SCREEN_DemoMain";
		CControllerNavigation keys = Add<CControllerNavigation>(screen);
		keys.m_Buttons = new[] { mainMenu };
		keys.m_CancelButton = mainMenu;

		// The first visit shows the first help page, once per device
		CHelpPage autoHelp = Add<CHelpPage>(Obj("Help_StageSelect", screen));
		autoHelp.m_bShowOnEnable = true;

		// The first stage is the one selected by default.
		Add<CStageSelectDefaultSettings>(screen).m_DefaultLevel = stages[0];
	}

	/// <summary>
	/// _TrackManager: tap zones 0-3 (horizontal lanes, notes run left to right) and 4-7 (vertical
	/// lanes, notes fall), lane markers, containers and the marker prefabs.
	/// </summary>
	void BuildTrack()
	{
		// m_TrackRoot must exist before this runs; the track manager and its marker, notification
		// and particle containers are placed under it.
		GameObject root = m_TrackRoot;
		CTrackManager track = Add<CTrackManager>(root);

		GameObject hotFx = Prefab("FX_HoldSnake");
		// One hold-effect prefab, living 0.3 seconds, is shared by all eight tap-zone handlers.
		Add<CTapZoneAnimation>(hotFx).m_TimeToLive = 0.3f;

		// Horizontal zones 0-3 and vertical zones 4-7 get separate UIPanels, which also fill the
		// first two entries of m_TapZoneObjects.
		GameObject zonesH = Obj("TapZonesH", root);
		Add<UIPanel>(zonesH);
		GameObject zonesV = Obj("TapZonesV", root);
		Add<UIPanel>(zonesV);
		Transform[] zones = new Transform[8];
		for (int i = 0; i < 8; i++)
		{
			// Zones 0-3 share x -300 and step down from y 150 by 100, giving 150, 50, -50 and
			// -150. Zones 4-7 share y -250 and step right from x -150 by 100, giving -150, -50, 50
			// and 150.
			GameObject zone = i < 4
				? Obj("TapZone_" + i, zonesH, -300, 150 - 100 * i)
				: Obj("TapZone_" + i, zonesV, -150 + 100 * (i - 4), -250);
			Add<UISprite>(zone);
			Add<BoxCollider>(zone);
			CTapZoneHandler handler = Add<CTapZoneHandler>(zone);
			// The id is the loop index, so zone name, id and slot in zones[] agree.
			handler.m_TapZoneID = i;
			handler.m_HoldSnakeParticleFXPrefab = hotFx;
			zones[i] = zone.transform;
		}

		track.m_bTapZones = new bool[4];
		// Index 0 is the horizontal panel and index 1 the vertical one; indices 2 and 3 hold null.
		track.m_TapZoneObjects = new[] { zonesH, zonesV, null, null };
		track.m_HLaneMarkers = new bool[4];
		track.m_VLaneMarkers = new bool[4];
		track.m_HLaneMarkerObjects = new GameObject[4];
		track.m_VLaneMarkerObjects = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// Each horizontal marker takes the y of horizontal zone i at x 0, and each vertical
			// marker takes the x of zone 4+i at y 0, so the markers line up with the zones' lanes.
			track.m_HLaneMarkerObjects[i] = Obj("LaneMarker_H" + i, zonesH, 0, 150 - 100 * i);
			Add<UISprite>(track.m_HLaneMarkerObjects[i]);
			track.m_VLaneMarkerObjects[i] = Obj("LaneMarker_V" + i, zonesV, -150 + 100 * i, 0);
			Add<UISprite>(track.m_VLaneMarkerObjects[i]);
		}
		// Each pair is two neighbouring zones 100 units apart: zones 0 and 1 in y, zones 4 and 5
		// in x.
		track.m_HPosXFormRef = new[] { zones[0], zones[1] };
		track.m_VPosXFormRef = new[] { zones[4], zones[5] };
		// Both values are -300, the x shared by the horizontal zones.
		track.m_TapZonePositionX = -300;
		track.m_BaseXPosRef = -300;
		track.m_VisibleTrackAlpha = 1.0f;
		track.m_SwipeMarkerColors = new[] { Color.red, Color.green, Color.yellow, Color.blue };
		track.m_ContainerForMarkers = Obj("Container_Markers", root);
		track.m_ContainerForNotifications = Obj("Container_Notifications", root);
		track.m_ContainerForParticles = Obj("Container_Particles", root);
		// The in-play lists start empty and the sound result starts as a new object.
		track.m_NoteMarkersInPlay = new List<CBaseMarker>();
		track.m_EventMarkersInPlay = new List<CBaseMarker>();
		track.m_BlankMarkersInPlay = new List<CBaseMarker>();
		track.m_PlaySoundResult = new PlaySoundResult();

		// Notes
		track.m_MarkerEmptySlot = NotePrefab("Marker_Empty", CBaseMarker.eSwipeDir.JustTap);
		track.m_MarkerPrefabs = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			track.m_MarkerPrefabs[i] = NotePrefab("Marker_Note" + i, CBaseMarker.eSwipeDir.JustTap);
		}
		// Index i is the direction 45·i degrees from Right, turning towards Up: 0 is Right, 2 is
		// Up, 4 is Left and 6 is Down.
		CBaseMarker.eSwipeDir[] dirs =
		{
			CBaseMarker.eSwipeDir.Right, CBaseMarker.eSwipeDir.UpRight, CBaseMarker.eSwipeDir.Up, CBaseMarker.eSwipeDir.UpLeft,
			CBaseMarker.eSwipeDir.Left, CBaseMarker.eSwipeDir.DownLeft, CBaseMarker.eSwipeDir.Down, CBaseMarker.eSwipeDir.DownRight,
		};
		track.m_SwipeMarkerPrefabs = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			// The name carries the angle in three digits: i 0 gives Marker_Swipe000, i 1 gives
			// Marker_Swipe045 and i 7 gives Marker_Swipe315.
			GameObject swipe = NotePrefab("Marker_Swipe" + (45 * i).ToString("000"), dirs[i]);
			// Adding i to SWIPE000 requires eNote's eight swipe values to follow SWIPE000
			// consecutively, in this same direction order.
			swipe.GetComponent<CMarkerMovement>().m_Type = CTrackSeqData.CNote.eNote.SWIPE000 + i;
			track.m_SwipeMarkerPrefabs[i] = swipe;
		}
		// Two sustain lengths, 1 and 2 seconds.
		track.m_SustainMarkerPrefabs = new[] { SustainPrefab("Marker_Sustain01", 1.0f), SustainPrefab("Marker_Sustain02", 2.0f) };

		GameObject crumb = Prefab("Marker_Breadcrumb");
		CBreadcrumbMovement breadcrumb = Add<CBreadcrumbMovement>(crumb);
		breadcrumb.m_Sprites = new[] { Add<UISprite>(crumb) };
		// The trail is a curved filled line on a child object. The fifth trail colour, (1, 0, 1),
		// is magenta.
		breadcrumb.m_CurvedLine = Add<UICurvedFilledLine>(Obj("Trail", crumb));
		breadcrumb.m_TrailColors = new[] { Color.red, Color.green, Color.yellow, Color.blue, new Color(1, 0, 1, 1) };
		// Note prefabs get their colliders added disabled, but the breadcrumb's collider stays
		// enabled.
		Add<BoxCollider>(crumb);
		Label("Label_Timer", crumb, "");
		track.m_BreadcrumbMarkerPrefabs = new[] { crumb };

		track.m_MarkerEventSlot = EventMarkerPrefab();

		// Pop-ups: hearts, music notes and stickers
		GameObject heart = Prefab("Heart");
		Add<UISprite>(heart);
		Add<BoxCollider>(heart);
		CHeartMarker heartMarker = Add<CHeartMarker>(heart);
		// Only the Fill child's transform is kept; the sparkle animation starts disabled.
		heartMarker.m_FillHeart = Obj("Fill", heart).transform;
		Add<UISpriteAnimation>(Obj("Sparkle", heart)).enabled = false;
		Label("Label_Heart", heart, "HEART");
		track.m_HeartMarkerPrefab = heart;
		// Music notes and stickers are captioned effects that live 2 seconds.
		track.m_MusicNoteMarkerPrefab = Effect("MusicNote", "NOTE", 2.0f);
		track.m_StickerMarkerPrefabs = new[] { Effect("Sticker", "STICKER", 2.0f) };

		// Hit notifications and tapped-note effects
		track.m_NotificationGreat = Effect("Notify_Great", "GREAT", 0.5f);
		track.m_NotificationGood = Effect("Notify_Good", "GOOD", 0.5f);
		track.m_NotificationPoor = Effect("Notify_Poor", "POOR", 0.5f);
		track.m_NotificationMiss = Effect("Notify_Miss", "MISS", 0.5f);
		track.m_TappedNoteAnimationPrefabs = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// A null caption makes Effect skip the label, so these four are sprite-only.
			track.m_TappedNoteAnimationPrefabs[i] = Effect("FX_Tapped" + i, null, 0.5f);
		}

		// Particles FX01-FX04; FX01 is a kiss to collect while its clip allows
		GameObject kiss = Prefab("Kiss");
		Add<UISprite>(kiss);
		Add<BoxCollider>(kiss);
		Add<Animation>(kiss);
		Add<CLipSmackMarker>(kiss);
		HostAnimationEvents clip = Add<HostAnimationEvents>(kiss);
		// m_Times and m_Functions are paired by index and must stay the same length. The kiss
		// becomes collectable at 0.5 s, stops at 3.0 s and runs DestroyHeart at 3.5 s, a 2.5
		// second window.
		clip.m_Times = new[] { 0.5f, 3.0f, 3.5f };
		clip.m_Functions = new[] { "CanCollectKiss", "CannotCollectKiss", "DestroyHeart" };
		Label("Label_Kiss", kiss, "KISS");
		// The order matches FX01 to FX04 in the designer's particle popup: index 0 is the kiss,
		// then sparkles, confetti and stars.
		track.m_Particles = new[] { kiss, Effect("FX_Sparkles", null, 2.0f), Effect("FX_Confetti", null, 2.0f), Effect("FX_Stars", null, 2.0f) };
	}

	/// <summary>
	/// Builds tap and swipe notes alike: a sprite, a collider added disabled, a CMarkerMovement
	/// holding the swipe direction, and an empty timer label.
	/// </summary>
	GameObject NotePrefab(string name, CBaseMarker.eSwipeDir dir)
	{
		GameObject go = Prefab(name);
		Add<UISprite>(go);
		Add<BoxCollider>(go).enabled = false;
		Add<CMarkerMovement>(go).m_SwipeDir = dir;
		Label("Label_Timer", go, "");
		return go;
	}

	/// <summary>
	/// Builds a sustain note from Head, Filler and Tail child sprites, with the given seconds as
	/// its sustain time; its collider is added disabled, as for notes.
	/// </summary>
	GameObject SustainPrefab(string name, float seconds)
	{
		GameObject go = Prefab(name);
		CSustainMarkerMovement sustain = Add<CSustainMarkerMovement>(go);
		Add<BoxCollider>(go).enabled = false;
		sustain.m_SustainTime = seconds;
		sustain.m_HeadMarker = Obj("Head", go).transform;
		Add<UISprite>(sustain.m_HeadMarker.gameObject);
		sustain.m_FillerMarker = Obj("Filler", go).transform;
		Add<UISprite>(sustain.m_FillerMarker.gameObject);
		sustain.m_TailMarker = Obj("Tail", go).transform;
		Add<UISprite>(sustain.m_TailMarker.gameObject);
		return go;
	}

	/// <summary>
	/// A short-lived effect: a blank sprite, an optional caption, gone after the given seconds.
	/// </summary>
	GameObject Effect(string name, string text, float seconds)
	{
		GameObject go = Prefab(name);
		Add<UISprite>(go);
		if (text != null)
		{
			Label("Label", go, text);
		}
		// Each effect gets the same lifetime component as the hold effect, with the given seconds.
		Add<CTapZoneAnimation>(go).m_TimeToLive = seconds;
		return go;
	}

	/// <summary>
	/// The designer's event slot: an event popup and the seven argument popups, each wired to the
	/// marker (CDesignerMarker.UserEventArg01Change).
	/// </summary>
	GameObject EventMarkerPrefab()
	{
		GameObject go = Prefab("Marker_Event");
		Add<UISprite>(go);
		Add<BoxCollider>(go);
		Add<CMarkerMovement>(go);
		CDesignerMarker marker = Add<CDesignerMarker>(go);
		UIPopupList popup = Add<UIPopupList>(go);
		// One popup item per eEvent value, named by ToString, in the order Enum.GetValues returns
		// them.
		foreach (CTrackSeqData.CEvent.eEvent e in System.Enum.GetValues(typeof(CTrackSeqData.CEvent.eEvent)))
		{
			popup.items.Add(e.ToString());
		}
		Add<UIButton>(go);

		// Seventeen entries: Random, then the 4×4 grid row by row. Index 1 is <0,0>, index 4 is
		// <3,0>, index 5 is <0,1> and index 16 is <3,3>.
		List<string> positions = new List<string> { "Random" };
		for (int y = 0; y < 4; y++)
		{
			for (int x = 0; x < 4; x++)
			{
				positions.Add("<" + x + "," + y + ">");
			}
		}
		CDesignerEventArguments args = Add<CDesignerEventArguments>(go);
		// Hearts, coins and notes are offered the same position list.
		args.m_ArgHeartPositions = ArgPopup("Popup_ArgHeart", go, positions);
		args.m_ArgCoinPositions = ArgPopup("Popup_ArgCoin", go, positions);
		args.m_ArgNotePositions = ArgPopup("Popup_ArgNote", go, positions);
		// The animation popup starts with no items.
		args.m_ArgAnimations = ArgPopup("Popup_ArgAnimation", go, new List<string>());
		args.m_ArgParticleFX = ArgPopup("Popup_ArgParticles", go, new List<string> { "FX01", "FX02", "FX03", "FX04" });
		args.m_ArgGameEvents = ArgPopup("Popup_ArgGame", go, new List<string> { "END_SONG" });
		List<string> pages = new List<string>();
		// The bound is inclusive, so there are eleven pages, PAGE000 to PAGE010.
		for (int i = 0; i <= 10; i++)
		{
			pages.Add("PAGE" + i.ToString("000"));
		}
		args.m_ArgTutorialEvents = ArgPopup("Popup_ArgTutorial", go, pages);
		return go;
	}

	static UIPopupList ArgPopup(string name, GameObject marker, List<string> items)
	{
		// Each popup is a child of the marker and targets the marker's root. Unity remaps
		// references inside an instantiated hierarchy, so each marker instance's popups call that
		// instance.
		GameObject go = Obj(name, marker);
		UIPopupList popup = Add<UIPopupList>(go);
		popup.items = items;
		HostPopupMessage message = Add<HostPopupMessage>(go);
		message.m_Target = marker;
		message.m_Function = "UserEventArg01Change";
		return popup;
	}

	/// <summary>
	/// The in-game screens and the HUD registry (CHudStatic).
	/// </summary>
	void BuildGameScreens()
	{
		m_ScreenLoading = Screen("SCREEN_Loading", m_UI);
		Add<CLoadingGame>(m_ScreenLoading);
		Label("Label_Loading", m_ScreenLoading, "LOADING...");
		// The loading spinner turns with a negative delta, opposite in sign to the spinner on the
		// widgets screen.
		Add<CLoadingSpinner>(Obj("Spinner", m_ScreenLoading)).m_AngleDegDelta = -6.0f;

		GameObject hud = m_ScreenHud = Screen("SCREEN_HUDStatic", m_UI);
		// Each HUD label reads one stats key behind a caption prefix; health is shown as a real
		// number and the clock as a string.
		StatLabel("Label_Score", hud, eKey.PERSIST_GAME_PlayerScore, eSTAT_TYPES.INTEGER, "SCORE ");
		StatLabel("Label_Combo", hud, eKey.PERSIST_GAME_Combo, eSTAT_TYPES.INTEGER, "COMBO x");
		StatLabel("Label_Health", hud, eKey.PERSIST_GAME_Health, eSTAT_TYPES.REAL_NUMBER, "HEALTH ");
		StatLabel("Label_Clock", hud, eKey.ClockDisplay, eSTAT_TYPES.STRING, "TIME ");
		StatLabel("Label_Hearts", hud, eKey.PERSIST_GAME_HeartsCollected, eSTAT_TYPES.INTEGER, "HEARTS ");
		// Pause is an overlay on the HUD. The lambda reads m_ScreenPause when clicked, after the
		// next statement has set it.
		Button("Button_Pause", hud, "PAUSE", () => MenuManager.Instance.Overlay(m_ScreenPause));

		// Pause: showing it pauses the game group; resume (or quit) resumes it
		m_ScreenPause = Screen("SCREEN_Pause", m_UI);
		Label("Label_Paused", m_ScreenPause, "PAUSED");
		GameObject resume = Button("Button_Resume", m_ScreenPause, "RESUME", () => MenuManager.Instance.RemoveOverlay(m_ScreenPause));
		Add<CPauseResume>(resume);
		// QUIT removes the overlay and resumes, as RESUME does, and also fires LEVEL_QUIT.
		GameObject quit = Button("Button_PauseQuit", m_ScreenPause, "QUIT", () => MenuManager.Instance.RemoveOverlay(m_ScreenPause));
		Add<CPauseResume>(quit);
		GameEvent(quit, CGameEvents.eType.LEVEL_QUIT);

		m_ScreenFail = Screen("SCREEN_Fail", m_UI);
		Label("Label_Failed", m_ScreenFail, "LEVEL FAILED");
		// The fail screen's buttons only fire game events; nothing here navigates away from the
		// screen.
		GameEvent(Button("Button_FailRetry", m_ScreenFail, "RETRY"), CGameEvents.eType.LEVEL_RETRY);
		GameEvent(Button("Button_FailQuit", m_ScreenFail, "QUIT"), CGameEvents.eType.LEVEL_QUIT);

		GameObject end = m_ScreenLevelEnd = Screen("SCREEN_LevelEnd", m_UI);
		CResultsScreen results = Add<CResultsScreen>(end);
		results.m_pAnimator = Add<Animator>(Obj("ResultsCharacter", end));
		results.m_SongTitle = Label("Label_SongTitle", end, "");
		results.m_DifficultyLabel = Label("Label_Difficulty", end, "");
		results.m_ScoreResult = Label("Label_ScoreResult", end, "");
		results.m_RecordScoreHeading = Label("Label_RecordHeading", end, "");
		results.m_RecordScore = Label("Label_RecordScore", end, "");
		// The field names differ from the label names: m_BoopLabel shows as Label_Great,
		// m_CoolLabel as Label_Good and m_OkayLabel as Label_Poor, the three hit tiers of the
		// notifications.
		results.m_BoopLabel = Label("Label_Great", end, "");
		results.m_CoolLabel = Label("Label_Good", end, "");
		results.m_OkayLabel = Label("Label_Poor", end, "");
		results.m_MissesLabel = Label("Label_Misses", end, "");
		results.m_AccuracyLabel = Label("Label_Accuracy", end, "");
		results.m_BestCombo = Label("Label_BestCombo", end, "");
		StatLabel("Label_Coins", end, eKey.PERSIST_GAME_CURRENCY01, eSTAT_TYPES.REAL_NUMBER, "COINS ").m_Rounding = eRounding.DOWN;
		GameObject bonus = Obj("Panel_Bonus", end);
		CScreenCompletionStats stats = Add<CScreenCompletionStats>(bonus);
		stats.m_ScoreBonus = Label("Label_ScoreBonus", bonus, "");
		stats.m_CoinBonus = Label("Label_CoinBonus", bonus, "");
		stats.m_RankBonus = Label("Label_RankBonus", bonus, "");
		Button("Button_ResultsRetry", end, "RETRY", results.RetryLevel);
		// CONTINUE calls PlaySfxIfNewContent on click and also fires LEVEL_QUIT, the same event as
		// the quit buttons.
		GameObject next = Button("Button_ResultsContinue", end, "CONTINUE", results.PlaySfxIfNewContent);
		GameEvent(next, CGameEvents.eType.LEVEL_QUIT);
		Button("Button_Leaderboard", end, "LEADERBOARD", results.GameCenter);

		m_Hud = Obj("HUD", m_UI);
		// CHudStatic is given the screens for a failed and a completed level.
		CHudStatic hudStatic = Add<CHudStatic>(m_Hud);
		hudStatic.m_LevelFailedScreen = m_ScreenFail;
		hudStatic.m_LevelCompletedScreen = m_ScreenLevelEnd;
		// the designer screens are set in BuildDesigner
	}

	/// <summary>
	/// The CGameEvents component fires the given event on click, the same pattern as the designer
	/// button.
	/// </summary>
	static void GameEvent(GameObject button, CGameEvents.eType type)
	{
		CGameEvents events = Add<CGameEvents>(button);
		events.m_bFireOnClick = true;
		events.m_Event = type;
	}

	/// <summary>
	/// The 3D stage: scenery per level (CEnvironmentConfig), its camera, and the characters
	/// (CPlayerConfig).
	/// </summary>
	void BuildWorld()
	{
		CEnvironmentConfig environment = Add<CEnvironmentConfig>(m_World);
		GameObject camera = Obj("Camera3D", m_World);
		environment.m_Camera3D = Add<Camera>(camera);
		Add<Animation>(camera);
		// The grayscale and LED post-process effects sit on the 3D camera, and CEnvironmentConfig
		// holds both; the scene content array has no elements.
		environment.m_PostProcessGrey = Add<CC_Grayscale>(camera);
		environment.m_PostProcessLED = Add<CC_Led>(camera);
		environment.m_SceneContentPrefabs = new CLevelElement[0];

		GameObject players = Obj("Players", m_World);
		CPlayerConfig config = Add<CPlayerConfig>(players);
		config.m_StagePositions = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Three positions 2 apart: x -2, 0 and 2.
			config.m_StagePositions[i] = Obj("StagePosition" + i, players, -2 + 2 * i, 0);
		}
	}
}

/// <summary>
/// A popup inside a prefab whose change calls m_Function on m_Target of the same prefab (NGUI's
/// serialized onChange delegate).
/// </summary>
public class HostPopupMessage : MonoBehaviour
{
	public GameObject m_Target;
	public string m_Function;

	void Awake()
	{
		// Needs a UIPopupList on the same object when Awake runs; ArgPopup adds the popup before
		// this component.
		EventDelegate.Add(GetComponent<UIPopupList>().onChange, Call);
	}

	void Call()
	{
		// A missing or destroyed target is skipped, and DontRequireReceiver means no error when
		// the target has no such method.
		if (m_Target)
		{
			m_Target.SendMessage(m_Function, SendMessageOptions.DontRequireReceiver);
		}
	}
}
