// The assets (levels, difficulties, animation lists, characters, achievements, cards, songs), the
// GameManager object with the managers it reaches, and the start-up and menu screens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;

public partial class Scene
{
	// [stage][difficulty]
	public CLevelElement[][] m_Stages;
	public readonly List<CLevelElement> m_Levels = new List<CLevelElement>();
	/// <summary>
	/// Every level built by BuildAssets, in stage-major order: stage 1 EASY to INSANE, then stage
	/// 2. With two stages it holds eight levels, and BuildManagers copies it into two separate
	/// GameManager arrays.
	/// </summary>
	CDifficultySetting[] m_Difficulties;
	/// <summary>
	/// Indexed in the same order as s_DifficultyNames and CLevelElement.eDifficulty; BuildManagers
	/// hands entry 0 to GameManager as the starting difficulty.
	/// </summary>
	CAnimationEvents m_EnvEvents;
	/// <summary>
	/// BuildManagers reads entries 0, 1 and 2 as the default events of players 1 to 3, so this
	/// array must keep at least three entries.
	/// </summary>
	CAnimationEvents[] m_PlayerEvents;
	CAchievement[] m_Achievements;
	/// <summary>
	/// The blank card that fills all four deck slots and serves as the card manager's empty-slot
	/// card; it has no achievement.
	/// </summary>
	CCard m_EmptySlot;
	CCard[] m_Cards;
	CAlbum m_Album;
	CDeck m_Deck;
	CInAppPurchase m_FreeTag;

	// Screens and prefabs the managers are given in BuildManagers
	GameObject m_ScreenInit, m_ScreenBoot, m_ScreenNewDay, m_ScreenMain, m_ScreenOptions, m_MenuHeader;
	GameObject[] m_HelpPages;
	GameObject m_TutorialPrefab, m_AchievementPrefab, m_ServerPanel;

	/// <summary>
	/// The index of each name is also the cast value given to CLevelElement.eDifficulty, and the
	/// names go into asset names; for example, stage 2 at index 2 gives "Level_2_HARD".
	/// </summary>
	static readonly string[] s_DifficultyNames = { "EASY", "NORMAL", "HARD", "INSANE" };

	/// <summary>
	/// The data folder (the engine's Application.dataPath: GAME_DATA_DIR, or the nearest data/
	/// above the working folder or the program).
	/// </summary>
	public static string DataFolder()
	{
		return Application.dataPath;
	}

	/// <summary>
	/// Builds the assets in dependency order: tracks before the levels that play them, levels
	/// before the achievements that point at them, achievements before the cards that award them,
	/// and cards before the album and deck. BuildDesigner and BuildManagers index m_Stages, so this
	/// must run before them.
	/// </summary>
	void BuildAssets()
	{
		// Health tuning, one per difficulty in enum order: easy forgives many misses
		float[] miss = { 0.01f, 0.05f, 0.1f, 0.2f };
		// The loop bound is fixed at 4, so adding a difficulty means extending s_DifficultyNames,
		// the miss table and both four-step loops here.
		m_Difficulties = new CDifficultySetting[4];
		for (int d = 0; d < 4; d++)
		{
			CDifficultySetting setting = Asset<CDifficultySetting>("Difficulty_" + s_DifficultyNames[d]);
			// Health starts each game at 1.0, so on HARD (d = 2) ten misses with no gains in
			// between remove the full starting amount, while EASY needs a hundred.
			setting.m_HealthHitOnMiss = miss[d];
			setting.m_HealthGainOnSuccess = 0.05f;
			setting.m_HealthGainOnSustainNote = 0.005f;
			setting.m_NewGameHealthLevel = 1.0f;
			m_Difficulties[d] = setting;
		}

		// AnimEvents sorts these names into body and facial lists by whether they contain
		// "FACIAL".
		m_EnvEvents = AnimEvents("Anim_Environment", "EVENT_Idle", "EVENT_LightsOn", "EVENT_LightsOff");
		m_PlayerEvents = new[]
		{
			AnimEvents("Anim_Player1", "EVENT_Idle", "EVENT_Dance01", "EVENT_Dance02", "EVENT_BIGStumble", "FACIAL_Blink", "FACIAL_Smile"),
			AnimEvents("Anim_Player2", "EVENT_Idle", "EVENT_Dance01", "EVENT_Clap", "FACIAL_Blink"),
			AnimEvents("Anim_Player3", "EVENT_Idle", "EVENT_Dance01", "EVENT_Wave", "FACIAL_Blink"),
		};

		// The characters: a Resources prefab with an Animator each
		string[] characters = { "Betty", "Bimbo", "OldMan" };
		// This one array is assigned to every level, so all levels share the same three player
		// definitions.
		CPlayerDefinition[] players = new CPlayerDefinition[characters.Length];
		for (int i = 0; i < characters.Length; i++)
		{
			GameObject prefab = Prefab("Character_" + characters[i]);
			Add<Animator>(prefab);
			// The path registered here is the same string stored in m_PlayerPrefabsNames below, so
			// a Resources lookup by that name finds this prefab.
			Resources.HostRegister("Characters/" + characters[i], prefab);
			players[i] = Asset<CPlayerDefinition>(characters[i]);
			// The index is both the id and the stage position, so the first character stands in
			// position 0.
			players[i].m_Id = i;
			players[i].m_PositionOccupied = i;
			players[i].m_PlayerPrefabsNames = new[] { "Characters/" + characters[i] };
		}

		// Sound groups: the songs with the lengths of their tracks, then the effects and music
		string data = DataFolder();
		List<CTrackSeqData> tracks = new List<CTrackSeqData>();
		// The data/tracks folder must exist, or GetFiles throws. Ordinal sorting makes the track
		// order independent of the file system, and that order decides which track each stage
		// plays.
		string[] files = Directory.GetFiles(Path.Combine(data, "tracks"), "*.json");
		Array.Sort(files, StringComparer.Ordinal);
		foreach (string file in files)
		{
			JsonData json = JsonMapper.ToObject(File.ReadAllText(file));
			// Each JSON must carry SongName and SongDuration; the song's audio group takes
			// SongName as its name and the parsed duration as its length.
			MasterAudio.HostAddGroup(json["SongName"].ToString(), Number(json["SongDuration"]));
			// The prefab is named after the file, so tracks/song01.json becomes "Track_song01".
			GameObject prefab = Prefab("Track_" + Path.GetFileNameWithoutExtension(file));
			CTrackSeqData track = Add<CTrackSeqData>(prefab);
			// Keeps the full path that GetFiles returned, not just the file name.
			track.m_Filename = file;
			tracks.Add(track);
		}
		foreach (string sfx in new[] { "InGameFX", "BETTYkiss", "songFailureResults", "VOResultsBettyLosing",
			"songSuccessResults", "VOResultsBettyWinning", "SFXLevelUnlock", "SFXRewardBell", "SFXAchievement",
			"SFXLevelLocked", "SFXLevelSelect", "SFXPurchase", "SFXRevealPrizeCoin", "SFXRevealPrizeCard",
			"SFXRevealX", "SFXCollectDiscard", "SFXSwipeZoomedCard" })
		{
			// Effects and music get a fixed group length of 2 seconds, with no JSON behind them.
			MasterAudio.HostAddGroup(sfx, 2.0f);
		}

		// Scenery of each stage, loaded from Resources by CEnvironmentConfig
		string[] stageNames = { "Downtown", "Moonlit Pier" };
		string[] descriptions = { "Dance on the street corner", "Dance by the sea at night" };
		m_Stages = new CLevelElement[stageNames.Length][];
		for (int s = 0; s < stageNames.Length; s++)
		{
			// This path is both registered with Resources and stored in each level's
			// m_ScenePrefabsRes, so the two must stay the same string.
			string scenery = "Scenery/Stage" + (s + 1);
			Resources.HostRegister(scenery, Prefab("Scenery_Stage" + (s + 1)));
			m_Stages[s] = new CLevelElement[4];
			for (int d = 0; d < 4; d++)
			{
				CLevelElement level = Asset<CLevelElement>("Level_" + (s + 1) + "_" + s_DifficultyNames[d]);
				level.m_StageName = stageNames[s];
				level.m_Description = descriptions[s];
				// Stage 1 has no unlock text. For stage 2 at HARD the text reads "Finish Downtown
				// on HARD", matching the unlock chain set up below.
				level.m_HowToUnlock = s == 0 ? "" : "Finish " + stageNames[s - 1] + " on " + s_DifficultyNames[d];
				level.m_Act = 1;
				level.m_Scene = s + 1;
				level.m_Difficulty = (CLevelElement.eDifficulty)d;
				// Only stage 1 starts unlocked, at every difficulty.
				level.m_Locked = s == 0 ? CLevelElement.eLocked.UNLOCKED : CLevelElement.eLocked.LOCKED;
				// Stage s plays sorted track s when it exists and otherwise the last track, so a
				// single track serves both stages. With no track files at all, the index becomes
				// -1 and the lookup throws.
				level.m_Sequence = tracks[Math.Min(s, tracks.Count - 1)];
				level.m_ScenePrefabsRes = new[] { scenery };
				level.m_PlayerDefinitions = players;
				// Rank thresholds grow linearly with difficulty; NORMAL (d = 1) needs 200 for B,
				// 4000 for A and 40000 for SSS.
				level.m_RankBScore = 100 * (d + 1);
				level.m_RankAScore = 2000 * (d + 1);
				level.m_RankSSSScore = 20000 * (d + 1);
				m_Stages[s][d] = level;
				m_Levels.Add(level);
			}
		}
		// Links each level to the next stage's level at the same difficulty, so finishing Downtown
		// on HARD unlocks Moonlit Pier on HARD. The last stage's m_UnlockOnCompletion is not set
		// here.
		for (int s = 1; s < m_Stages.Length; s++)
		{
			for (int d = 0; d < 4; d++)
			{
				m_Stages[s - 1][d].m_UnlockOnCompletion = new[] { m_Stages[s][d] };
			}
		}

		// Achievements and the cards they award
		m_Achievements = new[]
		{
			Achievement(1, "First Steps", "Finish " + stageNames[0] + " on EASY", "COMPLETE", "SPECIFIC_STAGE", m_Stages[0][0], eKey.PERSIST_GAME_PlayerScore, ""),
			Achievement(2, "Sweetheart", "Collect a heart", "CMP_GTE", "", null, eKey.PERSIST_GAME_HeartsCollected, "1"),
			Achievement(3, "Critic", "Rate the game", "IS_TRUE", "", null, eKey.BOOL_RatedApp, ""),
		};
		// The identifier "free" is the same string given to the deck's m_IAPTag below.
		m_FreeTag = Asset<CInAppPurchase>("IAP_Free");
		m_FreeTag.m_Identifier = "free";
		m_EmptySlot = Card("Empty Slot", CCard.eType.EMPTY_SLOT, CCard.eAbility.DARK_BLEED, null);
		// Card i is awarded by achievement i, so m_Achievements must hold at least three entries.
		m_Cards = new[]
		{
			Card("Lucky Bow", CCard.eType.HEALTH, CCard.eAbility.HEALTH_REGEN, m_Achievements[0]),
			Card("Sweet Kiss", CCard.eType.SCORE, CCard.eAbility.SCORE_PTS_BONUS, m_Achievements[1]),
			Card("Gold Star", CCard.eType.COIN, CCard.eAbility.COIN_BONUS, m_Achievements[2]),
		};
		m_Album = Asset<CAlbum>("Album_Free");
		m_Album.m_Description = "Free album";
		// The album gets its own list built from m_Cards, so changing one does not change the
		// other.
		m_Album.m_Cards = new List<CCard>(m_Cards);
		m_Album.m_IAPTag = m_FreeTag;
		m_Deck = Asset<CDeck>("Deck_01");
		m_Deck.m_Blank = m_EmptySlot;
		// All four slots hold the same empty-slot asset.
		m_Deck.m_CardPrefabs = new List<CCard> { m_EmptySlot, m_EmptySlot, m_EmptySlot, m_EmptySlot };
		m_Deck.m_CardsInPlay = new List<CCard>();
		m_Deck.m_IAPTag = "free";
	}

	/// <summary>
	/// The invariant culture makes "3.5" parse the same under any system locale; text that is not a
	/// number throws.
	/// </summary>
	static float Number(JsonData value)
	{
		return float.Parse(value.ToString(), CultureInfo.InvariantCulture);
	}

	static CAnimationEvents AnimEvents(string name, params string[] events)
	{
		// Within each list, the events keep the order in which they were passed.
		CAnimationEvents asset = Asset<CAnimationEvents>(name);
		asset.m_AnimEvents = new List<string>();
		asset.m_FacialAnimEvents = new List<string>();
		foreach (string e in events)
		{
			(e.Contains("FACIAL") ? asset.m_FacialAnimEvents : asset.m_AnimEvents).Add(e);
		}
		return asset;
	}

	static CAchievement Achievement(int id, string name, string description, string action, string obj, UnityEngine.Object target, eKey key, string value)
	{
		// The asset is named by id, for example "Achievement_2".
		CAchievement a = Asset<CAchievement>("Achievement_" + id);
		a.m_Id = id;
		a.m_ShortName = name;
		a.m_Description = description;
		a.m_Action = action;
		a.m_Object = obj;
		a.m_SpecificObject = target;
		a.m_Key = key;
		a.m_Value = value;
		a.m_GameCenterId = "";
		return a;
	}

	static CCard Card(string name, CCard.eType type, CCard.eAbility ability, CAchievement achievement)
	{
		// The asset is named by the card name, as in "Card_Lucky Bow". The description repeats the
		// name, and every card gets the same values 10 and 20.
		CCard card = Asset<CCard>("Card_" + name);
		card.m_CardName = name;
		card.m_Description = name;
		card.m_Type = type;
		card.m_Ability = ability;
		card.m_Achievement = achievement;
		card.m_Val01 = 10;
		card.m_Val02 = 20;
		return card;
	}

	/// <summary>
	/// The managers: all on the GameManager object (CAchievementManager and CPlayerStoreOutfits
	/// must be there), with the game clock's SWP_TimedGameObject beside CTimerTools.
	/// </summary>
	void BuildCore()
	{
		Add<SWP_TimeGroupController>(m_TimeGroup);

		GameObject gm = m_GameManagerObj;
		// BuildManagers fetches these components with GetComponent, so this must run first or
		// those lookups return null.
		Add<GameManager>(gm);
		Add<CPlayerStoreOutfits>(gm);
		Add<CAchievementManager>(gm);
		Add<CScoring>(gm);
		Add<CHealthMeter>(gm);
		Add<CCardManager>(gm);
		Add<CXPManager>(gm);
		Add<CSessionManager>(gm);
		Add<IAPManager>(gm);
		Add<CSocialManager>(gm);
		Add<CGameCenter>(gm);
		Add<CAnalytics>(gm);
		Add<CAds>(gm);
		Add<CServerManager>(gm);
		Add<ParseManager>(gm);
		Add<CPrizeManager>(gm);
		Add<CHelpManager>(gm);
		Add<MenuManager>(gm);
		Add<SWP_TimedGameObject>(gm);
		Add<CTimerTools>(gm);
	}

	/// <summary>
	/// Start-up screens, the menus, help pages and the overlay prefabs.
	/// </summary>
	void BuildMenus()
	{
		// The menus' title bar: CMenuScreenBuilder of each screen writes Label_MenuTitle
		m_MenuHeader = Screen("Panel_MenuHeader", m_UI);
		// Starts empty because each screen's CMenuScreenBuilder writes the title.
		Label("Label_MenuTitle", m_MenuHeader, "");
		// The coin count is rounded down before it is shown.
		StatLabel("Label_Coins", m_MenuHeader, eKey.PERSIST_GAME_CURRENCY01, eSTAT_TYPES.REAL_NUMBER, "COINS ").m_Rounding = eRounding.DOWN;

		m_ScreenInit = Screen("SCREEN_Init", m_UI);
		Label("Label_Studio", m_ScreenInit, "A RHYTHM GAME");

		// Boot: goes on by itself after 3 s, or on a click, to the new-day or same-day panel
		m_ScreenBoot = Screen("SCREEN_Boot", m_UI);
		Label("Label_Boot", m_ScreenBoot, "TAP TO START");
		// The collider lets the full-screen boot panel receive the click that skips the 3-second
		// timer.
		Add<BoxCollider>(m_ScreenBoot);
		CBootSequenceSwitch boot = Add<CBootSequenceSwitch>(m_ScreenBoot);
		boot.m_bSwitchOnTimer = true;
		boot.m_TimeInSecsToSwitch = 3.0f;
		boot.m_bClearHistory = true;

		m_ScreenNewDay = Screen("SCREEN_NewDay", m_UI);
		Label("Label_NewDay", m_ScreenNewDay, "A NEW DAY! WELCOME BACK");
		GameObject cont = Button("Button_Continue", m_ScreenNewDay, "CONTINUE");
		// The continue button has its own switch, bound to the new-day panel it sits in.
		CBootSequenceSwitch toMain = Add<CBootSequenceSwitch>(cont);
		toMain.m_ParentPanel = m_ScreenNewDay;
		toMain.m_bClearHistory = true;

		// Main menu
		m_ScreenMain = Screen("SCREEN_DemoMain", m_UI);
		Add<CMenuScreenBuilder>(m_ScreenMain).m_ScreenDisplayName = "MAIN MENU";
		// The targets are set here because the main screen exists only from this point. Boot goes
		// to the new-day panel on a new day, but both of the continue button's targets are the
		// main menu.
		boot.m_SameDaySessionPanel = m_ScreenMain;
		boot.m_NewDaySessionPanel = m_ScreenNewDay;
		toMain.m_SameDaySessionPanel = m_ScreenMain;
		toMain.m_NewDaySessionPanel = m_ScreenMain;
		AddBackButton(m_ScreenMain);

		m_ScreenOptions = Screen("SCREEN_Options", m_UI);
		Add<CMenuScreenBuilder>(m_ScreenOptions).m_ScreenDisplayName = "OPTIONS";
		AddBackButton(m_ScreenOptions);
		Button("Button_RateApp", m_ScreenOptions, "RATE THIS APP", () => GameManager.Instance.RateThisApp());

		// Help pages: prefabs CHelpManager shows under Panel_Overlay
		string[] help =
		{
			"Tap a lane's tap zone when a note reaches it",
			"Hold the zone for hold notes and trails, swipe for arrows",
			"Tap the hearts and kisses that pop up",
		};
		m_HelpPages = new GameObject[help.Length];
		for (int i = 0; i < help.Length; i++)
		{
			GameObject page = Prefab("Panel_Help0" + (i + 1));
			Add<UISprite>(page);
			CHelpPage helpPage = Add<CHelpPage>(page);
			// m_PageNum is zero-based, while the prefab names start at 1, so page 0 is
			// "Panel_Help01".
			helpPage.m_PageNum = i;
			// This is the UISprite added two lines above.
			helpPage.m_Widget = page.GetComponent<UISprite>();
			helpPage.m_Label = Label("Label_HelpPage", page, "");
			Label("Label_HelpText", page, help[i]);
			// The three buttons send their messages to the page itself, where CHelpPage receives
			// PrevPage, NextPage and ExitPage.
			MessageButton("Button_HelpPrev", page, "PREV", page, "PrevPage");
			MessageButton("Button_HelpNext", page, "NEXT", page, "NextPage");
			MessageButton("Button_HelpExit", page, "EXIT", page, "ExitPage");
			m_HelpPages[i] = page;
		}

		// Tutorial overlay: a page per tutorial event PAGE000 ...
		m_TutorialPrefab = Prefab("Panel_Tutorial");
		CTutorialOverlay tutorial = Add<CTutorialOverlay>(m_TutorialPrefab);
		string[] tips = { "Notes slide to the tap zones: tap as they arrive", "Swipe the arrows", "Hold the long notes" };
		tutorial.m_Pages = new GameObject[tips.Length];
		for (int i = 0; i < tips.Length; i++)
		{
			// The tutorial pages are zero-based children of the prefab: Page00, Page01 and Page02.
			tutorial.m_Pages[i] = Obj("Page0" + i, m_TutorialPrefab);
			Label("Label_Tip", tutorial.m_Pages[i], tips[i]);
		}
		Add<CTapZoneAnimation>(m_TutorialPrefab).m_TimeToLive = 3.0f;

		// Achievement unlocked overlay
		m_AchievementPrefab = Prefab("Panel_Achievement");
		CUIAchievementUpdate achievement = Add<CUIAchievementUpdate>(m_AchievementPrefab);
		Label("Label_AchievementHeading", m_AchievementPrefab, "ACHIEVEMENT UNLOCKED");
		// The heading is fixed, while the name and description labels start empty for
		// CUIAchievementUpdate to fill.
		achievement.m_DisplayName = Label("Label_AchievementName", m_AchievementPrefab, "");
		achievement.m_DisplayDescription = Label("Label_AchievementDescription", m_AchievementPrefab, "");

		// The server login panel CServerManager draws with IMGUI while it is on
		m_ServerPanel = Obj("Panel_ServerLogin", m_UI);
		// The panel starts hidden so that CServerManager does not draw it until the options button
		// turns it on.
		m_ServerPanel.SetActive(false);
	}

	/// <summary>
	/// A back button: shown only when MenuManager has somewhere to go back to; its click goes back
	/// from the panel it sits in.
	/// </summary>
	static void AddBackButton(GameObject screen)
	{
		GameObject go = Button("Button_Back", screen, "BACK");
		CAutoBackButton back = Add<CAutoBackButton>(go);
		// The parent panel is read when the button is clicked, not when it is built.
		EventDelegate.Add(go.GetComponent<UIButton>().onClick, () => MenuManager.Instance.GoBack(back.m_ParentPanel));
	}

	/// <summary>
	/// The managers' inspector values, once every screen and prefab exists.
	/// </summary>
	void BuildManagers()
	{
		GameObject gm = m_GameManagerObj;
		GameManager game = gm.GetComponent<GameManager>();
		// The game starts on EASY.
		game.m_Difficulty = m_Difficulties[0];
		game.m_DifficultySettings = m_Difficulties;
		game.m_DefaultGameCurrency = 100;
		game.m_LevelBeingPlayed = m_Stages[0][0];
		game.m_LevelToLoad = m_Stages[0][0];
		// The two ToArray calls give GameManager two separate arrays holding the same level
		// assets.
		game.m_AllLevels = m_Levels.ToArray();
		game.m_LevelDetails = m_Levels.ToArray();
		game.m_ScreensInitState = new[] { m_ScreenInit };
		// the menus' title bar shows from the boot screen on
		game.m_ScreensBootSequenceState = new[] { m_ScreenBoot, m_MenuHeader };
		game.m_ScreensMainMenuState = new[] { m_ScreenMain, m_MenuHeader };
		game.m_ScreensMainMenuStateDemo = new[] { m_ScreenMain, m_MenuHeader };
		game.m_ScreensGameInitState = new[] { m_ScreenHud };
		game.m_ScreensDesignerInitState = new[] { m_ScreenDesigner };
		// This scene name is also a key in m_LevelScreens below, where it shows only the HUD.
		game.m_SceneToLoad = "MenusInGameScreenOnly";
		game.m_EnvAnimEvents = m_EnvEvents;
		game.m_P1AnimEventsDefault = m_PlayerEvents[0];
		game.m_P2AnimEventsDefault = m_PlayerEvents[1];
		game.m_P3AnimEventsDefault = m_PlayerEvents[2];
		// Clone gives GameManager its own array of the same assets, so replacing an entry there
		// leaves m_PlayerEvents untouched.
		game.m_PlayerAnimEvents = (CAnimationEvents[])m_PlayerEvents.Clone();
		game.m_TutorialOverlayPrefab = m_TutorialPrefab;
		game.m_DefaultLevelButtonName = "";

		gm.GetComponent<CPlayerStoreOutfits>().m_PlayerCostumeIds = new string[0];

		CAchievementManager achievements = gm.GetComponent<CAchievementManager>();
		achievements.m_Achievements = m_Achievements;
		achievements.m_OverlayNotificationPrefab = m_AchievementPrefab;
		// One shared empty array stands in for every paid pack at every difficulty.
		CLevelElement[] none = new CLevelElement[0];
		// Each free pack lists the stage 1 and stage 2 levels of one difficulty, which fixes the
		// count at two stages.
		achievements.m_StoryPackFree = new[] { m_Stages[0][0], m_Stages[1][0] };
		achievements.m_StoryPackFreeNORMAL = new[] { m_Stages[0][1], m_Stages[1][1] };
		achievements.m_StoryPackFreeHARD = new[] { m_Stages[0][2], m_Stages[1][2] };
		achievements.m_StoryPackFreeINSANE = new[] { m_Stages[0][3], m_Stages[1][3] };
		achievements.m_StoryPack001 = none;
		achievements.m_StoryPack001NORMAL = none;
		achievements.m_StoryPack001HARD = none;
		achievements.m_StoryPack001INSANE = none;
		achievements.m_StoryPack002 = none;
		achievements.m_StoryPack002NORMAL = none;
		achievements.m_StoryPack002HARD = none;
		achievements.m_StoryPack002INSANE = none;

		CScoring scoring = gm.GetComponent<CScoring>();
		scoring.m_NewGameBasePointsPerNote = 10;
		scoring.m_NewGameBasePointsMultiplier = 10;
		// Presumably the health level above which points double; here it is 0.9 of the full 1.0.
		scoring.m_DoublePointsHealthMeter = 0.9f;

		CCardManager cards = gm.GetComponent<CCardManager>();
		cards.m_Albums = new List<CAlbum> { m_Album };
		// The rarity pools are empty, so the only cards in play are the three in m_Cards.
		cards.m_CommonCards = new List<CCard>();
		cards.m_UncommonCards = new List<CCard>();
		cards.m_RareCards = new List<CCard>();
		cards.m_VeryRareCards = new List<CCard>();
		cards.m_BoopCards = new List<CCard>();
		cards.m_EmptySlotCard = m_EmptySlot;
		cards.m_AllCards = m_Cards;
		cards.m_Decks = new[] { m_Deck };
		cards.m_GamePlayDeck = m_Deck;
		cards.m_PurchasedCardPack = new List<CCard>();
		// The starter pack and achievement cards use the same array as m_AllCards.
		cards.m_StarterPackCards = m_Cards;
		cards.m_AchievementCards = m_Cards;

		IAPManager iap = gm.GetComponent<IAPManager>();
		iap.m_StoreInventory = new CStoreBuilder[0];
		iap.m_CurrencyBundles = new string[0];
		iap.m_CurrencyCredits = new int[0];

		gm.GetComponent<CServerManager>().m_Screen = m_ServerPanel;
		gm.GetComponent<CPrizeManager>().m_WinningPrizes = new List<ePrize>();
		gm.GetComponent<CHelpManager>().m_HelpPagePrefabs = m_HelpPages;
		// This takes a snapshot of m_Screens, so screens made after this call are not in
		// MenuManager's list.
		gm.GetComponent<MenuManager>().m_AllGameScreens = m_Screens.ToArray();

		// What each scene name shows when it is loaded
		m_LevelScreens["MenusLevelSelect"] = new[] { m_ScreenMain, m_MenuHeader };
		m_LevelScreens["MenusStageSelect"] = new[] { m_ScreenStageSelect, m_MenuHeader };
		m_LevelScreens["MenusInGameScreenOnly"] = new[] { m_ScreenHud };
	}
}
