using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    #region Events
    //C# delegate -- another function that will fire when an event occurs (handle the action)
    public delegate void GameHandler_PauseGame();
    //Our delegate function -- link C# delegate to a specific function of ours
    //Subscribed funcions need to exist in the form of: void HandleOn_Pause()
    public static event GameHandler_PauseGame On_PauseGame;
    //This function will execute all functions that we have subscribed to On_PauseGame
    public delegate void GameHandler_ResumeGame();
    public static event GameHandler_ResumeGame On_ResumeGame;
    public delegate void GameHandler_ExitGame();
    public static event GameHandler_ExitGame On_ExitGame;
    public delegate void GameHandler_SaveGame();
    public static event GameHandler_SaveGame On_SaveGame;
    public delegate void GameHandler_LoadGame();
    public static event GameHandler_LoadGame On_LoadGame;
    public delegate void GameHandler_NewGame();
    public static event GameHandler_NewGame On_NewGame;
    public delegate void GameHandler_RestoreGame();
    public static event GameHandler_RestoreGame On_RestoreGame;
    public delegate void GameHandler_LevelSuccess();
    public static event GameHandler_LevelSuccess On_LevelSuccess;
    public delegate void GameHandler_LevelFail();
    public static event GameHandler_LevelFail On_LevelFail;
    public delegate void GameHandler_LevelRetry();
    public static event GameHandler_LevelRetry On_LevelRetry;
    public delegate void GameHandler_LevelQuit();
    public static event GameHandler_LevelQuit On_LevelQuit;
    public delegate void GameHandler_LevelEnd();
    public static event GameHandler_LevelEnd On_LevelEnd;
    public delegate void GameHandler_DesignerInit();
    public static event GameHandler_DesignerInit On_DesignerInit;

    #endregion
    #region Object Fields
    /* * * * * * * * * * * * * * * * * * * * */
    //Class Fields ***************************
    private static GameManager m_Instance;							//Instance reference to our singleton
    private CTrackManager m_TrackManager;
    public CDifficultySetting m_Difficulty;
    public CDifficultySetting[] m_DifficultySettings;
    public eGameState m_State01;                                    //eGameState state01
    public int m_State02;                                           //int state sub-state
    public CGameEvents.eType m_LastEventFired;                      //CGameEvents.eType type
    public float m_DefaultGameCurrency;                             //Default value for #CStats.PERSIST_GAME_CURRENCY01
    public CLevelElement m_LevelBeingPlayed;                        //Stores the current level this game session is playing
    public bool m_bNewContent;                                      //Flag for hiding/showing the new content label on the default mainmenu
    private Animator[] m_Animator;                                  //An array of active animators in the scene
    public CLevelElement[] m_LevelDetails;                          //Holds all of our downloaded level element assets..
    private int[] m_DelayBeforeNextEvent;                           //Animation event delay to prevent stacking of instructions..
    public CPlayerStoreOutfits m_CustomPlayer;                      //Reference to custom player object
    public CLevelElement[] m_AllLevels;                             //List of all downloaded levels..
    public bool m_bPaused;                                          //Pause flag..
    private bool m_bReset;                                          //Reset flag for scene objecs
    public GameObject m_FailScreen;                                 //Reference to fail screen for the fail remac button function..
    public GameObject m_LevelEndScreen;                             //Reference to level end screen for the retac button function..
    public GameObject m_DesignerScreen;                             //Ref to designer UI GameObject
    public bool m_bGeoLocationOn;                                   //Tracks wether or not we should record location info
    public bool m_bOnlyPlayHitIfRecoveredSufficientHealth;          //Prevents great evaluation sound repetition
    public CLevelElement m_LevelToLoad;                             //Details of the level to load                           
    public GameObject m_TutorialCancelButton;                       //Cancel button for going back from a tutorial to...  default game or custom game(from a tutorial)
    //Tutorial prefab of all screens :)
    public GameObject m_TutorialOverlayPrefab;                      //Tutorial overlay prefab
    public GameObject m_TutorialOverlaySceneObj;                    //Tutorial overlay scene component
    public CTutorialOverlay m_TutorialOverlay;                      //Tutorial overlay
    public GameObject m_ScreenParent;                               //Parent for the overlay window that will popup..
    //*menu screen for full level
    public GameObject[] m_ScreensInitState;                         //Screens to initialize for #eGameState.INIT
    public GameObject[] m_ScreensBootSequenceState;                 //Screens to initialize for #eGameState.BOOT_SEQUENCE
    public GameObject[] m_ScreensMainMenuState;                     //Screens to inialize for #eGameState.MAIN_MENU
    public GameObject[] m_ScreensMainMenuStateDemo;                 //Screens to inialize for #eGameState.MAIN_MENU..
    public string m_SceneToLoad;                                    //The name of the scene to be loaded during the #eGameState.LOADING state
    public string m_ScreenInScene;                                  //What is the name of the 'master' or 'base' hud screen to switch on..
    public GameObject[] m_ScreensGameInitState;                     //Screens to initialize for #eGameState.GAME_INIT
    private int m_InitState;                                        //Game initalization sub state
    public float m_PlayedTime;                                      //A timer that tracks the cumulative time spent in a level..
    public GameObject[] m_ScreensDesignerInitState;                 //Screens to initialize for #eGameState.DESIGNER_INIT
    public CHudStatic m_HudStatic;                                  //Static hud variant for in game overlay -- setting swapping/switching etc
    private bool m_bDisableHitAnimation;                            //Flag for disabling hit animations..
    public CWheelAward m_Award;                                     //Award manager.. holds animation towards wheel at end of every session..
    public CNotificationManager m_Notification;                     //Notification manager.. manages local notifications..
    public CAnimationEvents m_EnvAnimEvents;                        //Environment event queue animator
    public CAnimationEvents m_P1AnimEventsDefault;                  //Player 1 default animations
    public CAnimationEvents m_P2AnimEventsDefault;                  //Player 2 default animations
    public CAnimationEvents m_P3AnimEventsDefault;                  //Player 3 default animations
    public CAnimationEvents[] m_PlayerAnimEvents;                   //Player N active animation/facial queue authoring..
    private Queue<string> m_P1AnimQ = new Queue<string>();          //Animation event queue for player 1 animator
    private Queue<string> m_P2AnimQ = new Queue<string>();          //Animation event queue for player 2 animator
    private Queue<string> m_P3AnimQ = new Queue<string>();          //Animation event queue for player 3 animator
    private Queue<string> m_P1FacialAnimQ = new Queue<string>();    //Animation event queue for player 1 face
    private Queue<string> m_P2FacialAnimQ = new Queue<string>();    //Animation event queue for player 2 face
    private Queue<string> m_P3FacialAnimQ = new Queue<string>();    //Animation event queue for player 3 face
    public Camera m_CameraScene3D;                                  //Reference to the in game 3D scene camera..
    //For facebook, please don't change it
    public string m_ApplicationId;
    // Number of taps @ the same time since we are dealing with touches..
    public int m_SameTimeTaps;
    private float m_SameTimeTapsReset;
    //Name of the default level selection button..
    public string m_DefaultLevelButtonName;
    //Name of the default level selection button..
    public string m_NextLevelButton;
    //Note type painted by the designer when clicking an editable note..
    public CTrackSeqData.CNote.eNote m_PaintNoteType = CTrackSeqData.CNote.eNote.BLUE;
    #endregion
    #region Helper Class
    /* * * * * * * * * * * * * * * * * * * * */
    //HELPER CLASS  ||************************
    /// <summary>
    /// Game manager state.
    /// </summary>
    public enum eGameState
    {
        /// <summary>
        /// Initializer state..
        /// </summary>
        INIT,
        /// <summary>
        /// Main menus are active..
        /// </summary>
        MAIN_MENUS,
        /// <summary>
        /// Level is being loaded..
        /// </summary>
        LOADING,
        /// <summary>
        /// Level is initialized, game elements are being setup..
        /// </summary>
        GAME_INIT,
        /// <summary>
        /// Gameplay is running you can pause/interact with menus etc..
        /// </summary>
        GAMEPLAY,
        /// <summary>
        /// Game is paused..
        /// </summary>
        PAUSED,
        /// <summary>
        /// Menus in the game (level end, fail, game options)
        /// </summary>
        GAME_MENUS,
        /// <summary>
        /// Current game level failed, level can be redone so long as user is charged a fee..
        /// </summary>
        GAME_FAILED,
        /// <summary>
        /// Custom level designer is initializing..
        /// </summary>
        DESIGNER_INIT,
        /// <summary>
        /// Custom level designer has been loaded and the user is currently designing a level..
        /// </summary>
        DESIGNER_MENUS,
        /// <summary>
        /// Custom level designer is being exited..
        /// </summary>
        DESIGNER_EXIT,
        /// <summary>
        /// Custom level designer -- in play mode..
        /// </summary>
        DESIGNER_QUICK_PLAY
    }
    #endregion

    #region Core

    void Awake()
    {
        //Initialize the animator arry..
        m_Animator = new Animator[8];
        //Set default animation delay to '0'
        m_DelayBeforeNextEvent = new int[8];
        //Reference to custom player..
        m_CustomPlayer = GetComponent<CPlayerStoreOutfits>();
        //60 FPS control ;)
        Application.targetFrameRate = 60;
        //Debug..
        Debug.Log("GameManager has awoken...");
        //Set the singleton structure..
        m_Instance = this;
        //Initialize the events while we are awake..
        //Events - PORTABILITY -
        On_NewGame += HandleOn_NewGame;
        // Every event raised in this class is invoked without a null check. It depends on these
        // subscriptions being in place before any event fires.
        On_PauseGame += HandleOn_PauseGame;
        On_ResumeGame += HandleOn_ResumeGame;
        On_ExitGame += HandleOn_ExitGame;
        On_SaveGame += HandleOn_SaveGame;
        On_LoadGame += HandleOn_LoadGame;
        On_RestoreGame += HandleOn_RestoreGame;
        On_LevelSuccess += HandleOn_LevelSuccess;
        On_LevelFail += HandleOn_LevelFail;
        On_LevelRetry += HandleOn_LevelRetry;
        On_LevelQuit += HandleOn_LevelQuit;
        On_LevelEnd += HandleOn_LevelEnd;
        On_DesignerInit += HandleOn_DesignerInit;
        //Initialize the default stats for all levels..
        CStats.SetValue(eKey.PERSIST_GAME_ACT, 0);
        CStats.SetValue(eKey.PERSIST_GAME_SCENE, 0);
        // The starting currency is taken from the inspector value m_DefaultGameCurrency at every
        // Awake.
        CStats.SetValue(eKey.PERSIST_GAME_CURRENCY01, m_DefaultGameCurrency);
        // The designer rate has a range of 0.25 to 4.0 with a starting value of 1.6.
        CStats.SetValue(eKey.DESIGNER_MIN_BPS, 0.25f);
        CStats.SetValue(eKey.DESIGNER_BPS, 1.6f);
        CStats.SetValue(eKey.DESIGNER_MAX_BPS, 4.0f);
        //Restore all the in game stats from the last session..
        Restore();
        //Force the initialized game state, default option is: #eGameState.INIT
        SetState(eGameState.INIT);
    }

    //When the application exits..  also the game exit, save routing..
    void OnApplicationQuit()
    {
        //Record the event ourselves..
        CAnalytics.Instance.RecordEvent("quit",
            new Dictionary<string, object>
			{{"session_minutes",CSessionManager.Instance.m_CurrentSessionMinutes}});
        //Debug..
        Debug.Log("GameManager::OnApplicationQuit");
        //Save all of the state..
        Save();
    }
    //Pausing works on mobile phone OS's (when the iphone receives a call)
    //or if the application is switched out...
    //Don't handle reverting the time scale value..
    //Nor the pause menu layout.. :)
    void OnApplicationPause(bool pauseStatus)
    {
        //Debug..
        Debug.Log("GameManager::OnApplicationPause:" + pauseStatus);
        // Saving happens only when the app goes to the background, not when it comes back.
        if (pauseStatus)
        {
            //Save all of the state..
            Save();
        }
    }
    //Save the game values to the device..
    public void Save()
    {
        // The achievement component is optional on this object. The other managers are reached
        // through their singletons.
        CAchievementManager achievements = GetComponent<CAchievementManager>();
        //Temp achievement hack to force a 'save'
        if (achievements)
        {
            achievements.Save();
        }
        //Temp card save routine..    
        CCardManager.Instance.Save();
        //XP save..       
        CXPManager.Instance.Save();
        //Session save..        
        CSessionManager.Instance.Save();
        //IAP save..
        IAPManager.Instance.Save();
        //Save all the downloaded level data..
        for (int i = 0; i < m_AllLevels.Length; i++)
        {
            m_AllLevels[i].Save();
        }
        //Check that we saved the values..
        PlayerPrefs.Save();
    }
    //Restore the game values from the device..
    public void Restore()
    {
        //Restore all the level data..
        for (int i = 0; i < m_AllLevels.Length; i++)
        {
            m_AllLevels[i].Restore();
        }
    }
    /// <summary>
    /// Pause or Resume the game.    
    /// </summary>
    public bool Pause(bool bPause)
    {
        // This returns the pause flag as it was before the call, so a caller can restore it
        // afterwards.
        bool bReturn = m_bPaused;
        //Store the result..
        m_bPaused = bPause;
        if (m_bPaused)
        {
            //Pause the track..
            GetTrackManager().PauseTrack(m_bPaused);
        }
        else
        {
            //Unpause the track..
            GetTrackManager().ResumeTrack(m_bPaused);
        }
        return bReturn;
    }
    /// <summary>
    /// Are we in a paused state..
    /// </summary>
    /// <returns></returns>
    public bool IsPaused()
    {
        return m_bPaused;
    }
    /// <summary>
    /// Retrieves the current state
    /// </summary>
    /// <returns></returns>
    public eGameState GetState()
    {
        return m_State01;
    }
    /// <summary>
    /// Sets the current state..
    /// </summary>
    /// <returns></returns>
    private void SetState(eGameState state)
    {
        // Whatever the previous state was, the sub-state is zeroed here. Every state handler must
        // treat 0 as its entry step, and even setting the same state again restarts it.
        string stateName = state.ToString();
        //Only show the debug for state changes..
        if (m_State01 != state)
        {
            Debug.Log("SetState(" + stateName + ")");
        }
        //Set the state
        m_State01 = state;
        //Set the stat..
        CStats.SetValue(eKey.DEBUG_GameState, stateName);
        //Going from a state to a new state, begin at 0
        m_State02 = 0;
    }
    /// <summary>
    /// Reset game values
    /// </summary>
    private void Reset()
    {
        //Only fail the level if you run out of health..
        //When the player is 100% up..
        m_bOnlyPlayHitIfRecoveredSufficientHealth = true;
        //Make sure the score object is reset..
        CScoring.Instance.Reset();
        //Reset all of the health hearts..
        CHealthMeter.Instance.Reset();
        //Reset the score only once per level..
        CStats.SetValue(eKey.PERSIST_GAME_PlayerScore, 0);
        //Combo begins with value of 1..
        CStats.SetValue(eKey.PERSIST_GAME_Combo, 1);
        //Reset the indicator to show that we have a message :)
        CStats.SetValue(eKey.INBOX_MESSAGE_COUNT, 1);
        //Reset the tap trays..
        CStats.SetValue(eKey.PERSIST_GAME_NotesTapped, 0);
        CStats.SetValue(eKey.PERSIST_GAME_MissedNotes, 0);
        //Reset the heart counter
        CStats.SetValue(eKey.PERSIST_GAME_HeartsCollected, 0);
        CStats.SetValue(eKey.PERSIST_GAME_HeartsMissed, 0);
        //Reset the evaluations..
        CStats.SetValue(eKey.PERSIST_GAME_PerfectTaps, 0);
        CStats.SetValue(eKey.PERSIST_GAME_GreatTaps, 0);
        CStats.SetValue(eKey.PERSIST_GAME_GoodTaps, 0);
        CStats.SetValue(eKey.PERSIST_GAME_PoorTaps, 0);
        CStats.SetValue(eKey.PERSIST_GAME_MissTaps, 0);
        CStats.SetValue(eKey.UI_StoreStringStat01, "--");
        CStats.SetValue(eKey.UI_StoreStringStat02, "--");
        CStats.SetValue(eKey.UI_StoreStringStat03, "--");
        CStats.SetValue(eKey.UI_StoreStringStat04, "--");
        // Start calls Reset, so m_LevelBeingPlayed must already be assigned when the scene starts.
        m_LevelBeingPlayed.Begin();
    }
    void Start()
    {
        IAPManager.Instance.Initialize();
        CSocialManager.Instance.Initialize();
        CGameCenter.Instance.Initialize();
        CAnalytics.Instance.Initialize();
        CAds.Instance.Initialize();
        //Iniitalize teh track manager Singelton..
        GetTrackManager();

        // Reset runs after the singleton managers are initialised and the track manager is cached.
        Reset();
    }
    public void SetAnimator(int index, Animator pAnimator)
    {
        m_Animator[index] = pAnimator;
    }
    /// <summary>
    /// Retrieve the track manager component from the scene..
    /// </summary>
    /// <returns></returns>
    public CTrackManager GetTrackManager()
    {
        //Get the track manager GameObject..
        GameObject tmpTrackManagerObj = GameObject.Find("_TrackManager");
        if (tmpTrackManagerObj)
        {
            //Get the component!! :)
            m_TrackManager = tmpTrackManagerObj.GetComponent<CTrackManager>();
        }
        return m_TrackManager;
    }
    #endregion
    #region On Event Handlers
    private void HandleOn_LevelQuit()
    {
        CAnalytics.Instance.RecordEvent("level_quit",
            "name", m_LevelToLoad.m_StageName);
        //Stop the spawned song object..
        GetTrackManager().StopSong();
        Debug.Log("On_LevelQuit Event was fired!");
        //Back to the main menu..
        SetState(eGameState.MAIN_MENUS);
    }
    private void HandleOn_LevelRetry()
    {
        CAnalytics.Instance.RecordEvent("level_retry",
            "name", m_LevelToLoad.m_StageName);
        Debug.Log("On_LevelRetry Event was fired!");
        //Basically restart the current game..
        SetState(GameManager.eGameState.GAME_INIT);
    }
    private void HandleOn_LevelFail()
    {
        CAnalytics.Instance.RecordEvent("level_failed",
            "name", m_LevelToLoad.m_StageName);
        Debug.Log("On_LevelFail Event was fired!");
        //Just make this show the fail menu..
        if (m_FailScreen)
        {
            NGUITools.SetActive(m_FailScreen, true);
        }
        SetState(GameManager.eGameState.GAME_MENUS);
    }
    private void HandleOn_LevelEnd()
    {
        CAnalytics.Instance.RecordEvent("level_end",
            "name", m_LevelToLoad.m_StageName);
        //Calculate final score bonus..
        CScoring.Instance.CalculateBonusPts();
        //Calculate coin earnings for the level..
        CScoring.Instance.CalculateBonusCoins();
        //When we are done show the results..
        m_LevelBeingPlayed.NewBestScoreTrack();
        m_LevelBeingPlayed.RankEval();
        m_LevelBeingPlayed.Save();
        //Please come back..
        Debug.Log("On_LevelEnd Event was fired!");
        //Just make this show the level end menu..
        if (m_LevelEndScreen)
        {
            NGUITools.SetActive(m_LevelEndScreen, true);
        }
        SetState(GameManager.eGameState.GAME_MENUS);
    }
    private void HandleOn_LevelSuccess()
    {
        Debug.Log("On_LevelSuccess Event was fired!");
    }
    private void HandleOn_RestoreGame()
    {
        Debug.Log("On_RestoreGame Event was fired!");
    }
    private void HandleOn_LoadGame()
    {
        Debug.Log("On_LoadGame Event was fired!");
    }
    private void HandleOn_SaveGame()
    {
        Debug.Log("On_SaveGame Event was fired!");
    }
    private void HandleOn_ExitGame()
    {
        Debug.Log("On_ExitGame Event was fired!");
    }
    private void HandleOn_ResumeGame()
    {
        Debug.Log("On_ResumeGame Event was fired!");
    }
    private void HandleOn_PauseGame()
    {
        Debug.Log("On_PauseGame Event was fired!");
    }
    private void HandleOn_NewGame()
    {
        Debug.Log("On_NewGame Event was fired!");
        //First reset the necessary game systems..
        Reset();
        //Set-up the active track..
        Instance.GetTrackManager().SetActiveTrack(m_LevelToLoad);
        //Setup default anim events..
        if ((m_CameraScene3D != null) && (m_LevelToLoad != null))
        {
            Animation camAnim = m_CameraScene3D.GetComponent<Animation>();
            if ((camAnim != null) && (m_LevelToLoad.m_CameraAnimation != null))
            {
                camAnim.clip = m_LevelToLoad.m_CameraAnimation;
                camAnim.Play(m_LevelToLoad.m_CameraAnimation.name);
            }
        }
        // A level's own difficulty asset takes priority over the shared settings table.
        if (m_LevelToLoad.m_CustomDifficulty)
        {
            m_Difficulty = m_LevelToLoad.m_CustomDifficulty;
        }
        else
        {
            // The difficulty enum value is used as an array index. m_DifficultySettings needs one
            // entry per value, in enum order.
            m_Difficulty = m_DifficultySettings[(int)m_LevelToLoad.m_Difficulty];
        }
        // A new game started from inside the designer goes back through DESIGNER_INIT, so the
        // designer HUD stays up instead of the gameplay HUD.
        if (m_State01 == GameManager.eGameState.DESIGNER_MENUS)
        {
            SetState(eGameState.DESIGNER_INIT);
        }
        else
        {
            //Make sure that we initialize the game object before we continue and start a fresh game..
            SetState(eGameState.GAME_INIT);
        }
    }
    private void HandleOn_DesignerInit()
    {
        Debug.Log("DesignerInit Event was fired!");
        SetState(GameManager.eGameState.DESIGNER_INIT);
        if (!m_DesignerScreen.activeInHierarchy)
        {
            NGUITools.SetActive(m_DesignerScreen, true);
        }
    }
    #endregion
    #region Public Interface
    /* * * * * * * * * * * * * * * * * * * * */
    //Public Interface *************************
    private void StartNewGame()
    {
        //Play, score and save the level that was chosen..
        if (m_LevelToLoad)
        {
            m_LevelBeingPlayed = m_LevelToLoad;
        }
        if (Input.location.isEnabledByUser)
        {
            //Assign the GEO location for the server..
            CServerManager.Instance.SetGeoLocation(
                                Input.location.lastData.latitude,
                                Input.location.lastData.longitude);
            //Set to ON
            m_bGeoLocationOn = true;
        }
        else
        {
            m_bGeoLocationOn = false;
        }
        On_NewGame();
    }
    private void Failed()
    {
        // The coroutine is started by name, so renaming WaitBeforeFailMessage silently stops the
        // fail screen from ever appearing.
        StartCoroutine("WaitBeforeFailMessage");
    }
    IEnumerator WaitBeforeFailMessage()
    {
        // There is a one-second gap between the zero-health check and the fail menu, which gives
        // the stumble animation time to play.
        yield return new WaitForSeconds(1.0f);

        On_LevelFail();
    }
    //Function to dispatch and handle events..
    public void FireGameEvent(CGameEvents.eType type, string reason = "-undefined-")
    {
        bool bFired = true;
        //Set the last event fired..
        m_LastEventFired = type;
        switch (type)
        {
            case CGameEvents.eType.LOAD_GAME:
                // LOAD_GAME is forwarded as NEW_GAME through a nested call. That call overwrites
                // m_LastEventFired, so afterwards it reads NEW_GAME, not LOAD_GAME, and the reason
                // line is logged twice.
                FireGameEvent(CGameEvents.eType.NEW_GAME, "LOAD_GAME DONE");
                break;
            case CGameEvents.eType.NEW_GAME:
                {
                    StartNewGame();
                }
                break;
            case CGameEvents.eType.LEVEL_FAIL:
                {
                    Failed();
                }
                break;
            case CGameEvents.eType.LEVEL_RETRY:
                {
                    On_LevelRetry();
                }
                break;
            case CGameEvents.eType.LEVEL_QUIT:
                {
                    On_LevelQuit();
                }
                break;
            case CGameEvents.eType.LEVEL_END:
                {
                    On_LevelEnd();
                }
                break;
            case CGameEvents.eType.DESIGNER_INIT:
                {
                    On_DesignerInit();
                }
                break;
            case CGameEvents.eType.DESIGNER_LOAD_FILE:
                {
                    // This uses the cached m_TrackManager rather than GetTrackManager(), so it
                    // relies on an earlier lookup such as the one in Start.
                    m_TrackManager.GetActiveTrack().m_Filename = FilePicker.selectedFile;
                    m_TrackManager.LoadActiveTrackData();
                }
                break;
            case CGameEvents.eType.DESIGNER_SAVE_FILE:
                {
                    m_TrackManager.GetActiveTrack().m_Filename = FilePicker.selectedFile;
                    m_TrackManager.SaveActiveTrackData();
                }
                break;
            case CGameEvents.eType.DESIGNER_EXIT:
                {
                    //Switch state to exit..
                    SetState(GameManager.eGameState.DESIGNER_EXIT);
                    //Closing track designer interface..
                    GetTrackManager().CloseDesigner();
                    //Set the player back into a default state..
                    AnimEvent(0, "EVENT_Idle", true, m_P1AnimQ, m_P1FacialAnimQ);
                    // All three players are cleared to idle so that no queued action carries over
                    // out of the designer.
                    AnimEvent(1, "EVENT_Idle", true, m_P2AnimQ, m_P2FacialAnimQ);
                    AnimEvent(2, "EVENT_Idle", true, m_P3AnimQ, m_P3FacialAnimQ);
                }
                break;
            case CGameEvents.eType.DESIGNER_QUICK_PLAY:
                {
                    //Switch state..
                    SetState(GameManager.eGameState.DESIGNER_QUICK_PLAY);
                    //Set the player back into a default state..
                    AnimEvent(0, "EVENT_Idle", true, m_P1AnimQ, m_P1FacialAnimQ);
                    AnimEvent(1, "EVENT_Idle", true, m_P2AnimQ, m_P2FacialAnimQ);
                    AnimEvent(2, "EVENT_Idle", true, m_P3AnimQ, m_P3FacialAnimQ);
                }
                break;
            case CGameEvents.eType.DESIGNER_EDIT_MODE_TOGGLE:
                {
                    GetTrackManager().ToggleEditMode();
                }
                break;
            case CGameEvents.eType.DESIGNER_RESET_TRACK:
                {
                    GetTrackManager().ResetTrackData();
                }
                break;
            case CGameEvents.eType.DEBUG_RESET_IAP:
                {
                    IAPManager.Instance.ResetIAP();
                }
                break;
            case CGameEvents.eType.DESIGNER_LOAD_LEVEL:
                {
                    // With no level chosen, the event is only logged as handled and nothing is
                    // started.
                    if (m_LevelToLoad)
                    {
                        Debug.Log("DESIGNER_LOAD_LEVEL:" + m_LevelToLoad.m_StageName);
                        // The played level is switched to the designer's selection before the new
                        // game's Reset calls Begin on it.
                        m_LevelBeingPlayed = m_LevelToLoad;
                        //Go ahead and start a new game with the selected level..
                        StartNewGame();
                    }
                }
                break;
            case CGameEvents.eType.DESIGNER_RESTART_SONG:
                {
                    GetTrackManager().RestartSong();
                }
                break;
            default:
                {
                    Debug.Log("Unknown Event:" + type);
                    bFired = false;
                }
                break;
        }
        //Handle our initial NULL case..
        if (!bFired)
        {
            Debug.Log("No Handler - wtf?");
        }
        else
        {
            Debug.Log("And this is why - " + reason);
        }
    }
    public void RestartLevel()
    {
        On_LevelRetry();
    }
    #endregion
    #region Instance Helpers
    /// <summary>
    ///FOR EXTERNAL USE
    ///Global access point for other scripts..
    ///Ex: Global.Instance.doStuff();
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            // A missing instance is only logged and null is returned, so callers fail at their
            // next member access.
            if (m_Instance == null)
                Debug.LogError("You must attach this script to a Monobehaviour. Also, don't call it from Awake");
            return m_Instance;
        }
    }
    public void SustainNote()
    {
        float pct = CHealthMeter.Instance.SustainNote();
        // The gasp is rearmed only once a sustain brings health back to 75% or more.
        if (pct >= 0.75f)
        {
            m_bOnlyPlayHitIfRecoveredSufficientHealth = true;
        }
    }
    #endregion

    #region Custom Animation Events

    //Happens only once per game..
    public void EnvironmentAnimEvent(string eventName, bool bClear)
    {
        Debug.Log("UNIMPLEMENTED");
        Debug.Log("ANIM_ENV" + eventName);
    }
    /// <summary>
    /// Handles setting/queueing up custom animations both for body animations
    /// and for faces..
    /// </summary>
    /// <param name="index">The animator to use, see m_Animator[]</param>
    /// <param name="eventName">The animation event, ie EVENT_Idle</param>
    /// <param name="bClear">Clear the event queue, or queue up the event for waiting..</param>
    /// <param name="pQueue">The queue to use for a given animator, there are 2 (body & facial)</param>
    public void AnimEvent(int index, string eventName, bool bClear, Queue<string> pQueue, Queue<string> pFacialQ)
    {
        // When the slot has no animator, the event is dropped, including any queueing.
        if (m_Animator[index] != null)
        {
            //We are able to request a clear of the animation event queue
            //and either have the desired next action happen or just queue..
            if (bClear)
            {
                //Clean out the queue..
                pQueue.Clear();
                pFacialQ.Clear();
                //Trigger current animation event..
                m_Animator[index].SetTrigger(eventName);
            }
            else
            {
                //Queue up the event..
                //'FACIAL' means the associated queue is used to handle animation events
                //for a given player's face and eyes --- .. --- .. ---
                if (eventName.Contains("FACIAL"))
                {
                    pFacialQ.Enqueue(eventName);
                }
                else
                {
                    pQueue.Enqueue(eventName);
                }
            }
        }
        else
        {
            Debug.Log("No Animator Assigned");
        }
    }
    /// <summary>
    /// Event that will trigger an animation on player 1
    /// </summary>
    /// <param name="eventName"></param>    
    public void P1AnimEvent(string eventName, bool bClear)
    {
        AnimEvent(0, eventName, bClear, m_P1AnimQ, m_P1FacialAnimQ);
    }
    /// <summary>
    /// Event that will trigger an animation on player 2
    /// </summary>
    /// <param name="eventName"></param>    
    public void P2AnimEvent(string eventName, bool bClear)
    {
        AnimEvent(1, eventName, bClear, m_P2AnimQ, m_P2FacialAnimQ);
    }
    /// <summary>
    /// Event that will trigger an animation on player 3
    /// </summary>
    /// <param name="eventName"></param>
    public void P3AnimEvent(string eventName, bool bClear)
    {
        AnimEvent(2, eventName, bClear, m_P3AnimQ, m_P3FacialAnimQ);
    }
    /// <summary>
    /// Each frame this function is called, it checks animation and animation event status
    /// and uses the queue to determine sub-sequent events after an animation completes..
    /// </summary>
    public void ProcessAnimEventList()
    {
        ProcessAnimationEventQueue(0, m_P1AnimQ, m_P1FacialAnimQ);
        ProcessAnimationEventQueue(1, m_P2AnimQ, m_P2FacialAnimQ);
        ProcessAnimationEventQueue(2, m_P3AnimQ, m_P3FacialAnimQ);
    }
    /// <summary>
    /// Processes animation/animation event states so that they are appropriately fired off
    /// </summary>
    /// <param name="index"></param>
    private void ProcessAnimationEventQueue(int index, Queue<string> animQ, Queue<string> animFacialQ)
    {
        // This does nothing when no animator has been registered at this index through
        // SetAnimator. The queue is then neither drained nor delayed.
        if ((animQ != null) && (m_Animator[index] != null))
        {
            //Handle delays for applying negative effects with animations and visual queues..
            if (m_DelayBeforeNextEvent[index] <= 0)
            {
                //Cache the animator..
                Animator pAnimator = m_Animator[index];

                //Get the current animation info..
                AnimatorStateInfo pAnimatorStateInfo = pAnimator.GetCurrentAnimatorStateInfo(0);
                AnimationInfo[] clipInfo = pAnimator.GetCurrentAnimationClipState(0);

                //Get the normalized time of the clip..
                float fNormalizedTime = pAnimatorStateInfo.normalizedTime;
                // A normalized time above 0.999 means the current base-layer state has played
                // through at least once. Looping states keep counting past 1.0, so after their
                // first cycle a queued event can be popped on any frame.
                if (fNormalizedTime > 0.999f)
                {
                    if (animQ.Count > 0)
                    {
                        //Pop a new event from the Queue..
                        string animationEvent = animQ.Dequeue();
                        //Send the animation event so that the selected character's 'state machine' may fire..
                        pAnimator.SetTrigger(animationEvent);
                        //Only allow each character to do an animation action
                        //every quarter of a second if possible..
                        m_DelayBeforeNextEvent[index] = 30;
                    }
                }


                // The facial queue is only served when the animator has a second layer. On a
                // single-layer animator, facial events pile up in their queue and are never sent.
                if (pAnimator.layerCount > 1)
                {
                    //Do the same for Layer 1 on Channel 2 .. -->
                    //Get the current animation info..
                    pAnimatorStateInfo = pAnimator.GetCurrentAnimatorStateInfo(1);
                    clipInfo = pAnimator.GetCurrentAnimationClipState(1);

                    fNormalizedTime = pAnimatorStateInfo.normalizedTime;
                    if (fNormalizedTime > 0.999f)
                    {
                        if (animFacialQ.Count > 0)
                        {
                            //Pop a new event from the Queue..
                            string animationEvent = animFacialQ.Dequeue();
                            //Send the animation event so that the selected character's 'state machine' may fire..
                            //Debug the facial atm..
                            if (index == 1)
                            {
                                Debug.Log("P" + index + " POP Q->" + animationEvent + " @ " + fNormalizedTime + " Time:" + Time.time);
                            }
                            pAnimator.SetTrigger(animationEvent);
                            //Only allow each character to do an animation action
                            //every quarter of a second if possible..
                            m_DelayBeforeNextEvent[index] = 30;
                        }
                        else
                        {
                            //Random blink is randomaly chosen every certain amount of time..
                            if ((UnityEngine.Random.Range(0, 100) <= 2) && (index != 0))
                            {
                                pAnimator.SetTrigger("FACIAL_Blink");
                            }
                        }
                    }
                }
            }
            //Each frame, this value decrements..        
            m_DelayBeforeNextEvent[index]--;
        }
    }

    public void ResetAnimationQueues()
    {
        P1AnimEvent("EVENT_Idle", true);
        P2AnimEvent("EVENT_Idle", true);
        P3AnimEvent("EVENT_Idle", true);
    }

    /// <summary>
    /// A special animation event for use with the beginning/end game objects
    /// ie... not a full playable character..
    /// </summary>
    public void GameTimelineEvent(string eventName, bool bClear)
    {
        Debug.Log("GameTimelineEvent:" + eventName);
        switch (eventName)
        {
            case "END_SONG":
                {
                    // END_SONG is the only timeline event with an action. Any other name is only
                    // logged.
                    GetTrackManager().EndSongCommand();
                }
                break;
            default:
                {
                    Debug.Log("GameTimelineEvent:'" + eventName + "' Has no handler!");
                }
                break;
        }
    }
    public void TutorialTimelineEvent(string eventName, bool bClear)
    {
        Debug.Log("TutorialEvent:" + eventName);
        int index = 0;
        switch (eventName)
        {
            // An unknown page name falls through to panel 0.
            case "PAGE000":
                {
                    index = 0;
                }
                break;
            case "PAGE001":
                {
                    index = 1;
                }
                break;
            case "PAGE002":
                {
                    index = 2;
                }
                break;
            case "PAGE003":
                {
                    index = 3;
                }
                break;
            case "PAGE004":
                {
                    index = 4;
                }
                break;
            case "PAGE005":
                {
                    index = 5;
                }
                break;
            case "PAGE006":
                {
                    index = 6;
                }
                break;
            case "PAGE007":
                {
                    index = 7;
                }
                break;
            case "PAGE008":
                {
                    index = 8;
                }
                break;
            case "PAGE009":
                {
                    index = 9;
                }
                break;
            case "PAGE010":
                {
                    index = 10;
                }
                break;
            default:
                {

                }
                break;
        }
        //Instantiate the tutorial panel...
        m_TutorialOverlaySceneObj = Instantiate(m_TutorialOverlayPrefab) as GameObject;
        //Find the tutorial overlay parent panel..
        m_ScreenParent = GameObject.Find("Panel_Overlay");
        m_TutorialOverlaySceneObj.transform.parent = m_ScreenParent.transform;
        // The scale is reset after reparenting so that the overlay keeps its authored size under
        // the panel.
        m_TutorialOverlaySceneObj.transform.localScale = Vector3.one;
        //Get the overlay script - tutorial-specific..
        m_TutorialOverlay = m_TutorialOverlaySceneObj.GetComponent<CTutorialOverlay>();
        if (m_TutorialOverlay)
        {
            //Go to the proper tutorial panel..
            m_TutorialOverlay.ShowPanel(index);
        }
        else
        {
            Debug.Log("Tutorial overlay missing!");
        }
    }
    #endregion

    //Deal with handling the 
    //current game state
    #region State Handlers
    IEnumerator StateInit01()
    {
        yield return new WaitForSeconds(4.0f);
        //The post game splash screen..
        m_State02 = 2;
        //Setup both game state options..
        //From Demo..
        bool bDemo = false;
        if (PlayerPrefs.HasKey("DEBUG_BootDemo") && PlayerPrefs.GetInt("DEBUG_BootDemo") > 0)
        {
            bDemo = true;
        }
        if (bDemo)
        {
            // SetState also resets m_State02 to 0, which overrides the 2 written above. That lets
            // State_MainMenus start from its initialise step.
            SetState(eGameState.MAIN_MENUS);
        }
    }
    /// <summary>
    /// State handler for eGameState.INIT
    /// </summary>
    private void State_Init()
    {
        switch (m_State02)
        {
            case 0:
                {
                    // GDC hearts hack
                    Debug.Log("State_Init - GDC HEARTS HACK");
                    // The flag is cleared here, just before StateInit01 reads it. So the demo
                    // branch there is only taken if something sets the key during the four-second
                    // wait.
                    PlayerPrefs.SetInt("DEBUG_BootDemo", 0);
                    //Turn on the first screens needed..
                    MenuManager.Instance.SwitchAllOffExcept(m_ScreensInitState);
                    // StateInit01 moves this state machine to sub-state 2 after four seconds.
                    // Until then sub-state 1 does nothing each frame.
                    StartCoroutine("StateInit01");
                    m_State02 = 1;
                }
                break;
            case 1:
                {
                    //Fancier startup..
                }
                break;
            case 2:
                {
                    //Turn off all of the current screens..
                    MenuManager.Instance.SwitchAllOffExcept(m_ScreensBootSequenceState);
                    m_State02 = 3;
                }
                break;
            case 3:
                {
                    //Waiting for messages and such before we switch states..
                    //Fancier startup..
                }
                break;
            case 4:
                {
                    //Waiting for tap to skip STUBBED!
                }
                break;
            default:
                {
                    Debug.Log("Default:" + m_State02);
                    m_State02 = 0;
                }
                break;
        }
    }
    /// <summary>
    /// State handler for eGameState.MAIN_STATE
    /// </summary>
    private void State_MainMenus()
    {
        //GUI HANDLERS
        switch (m_State02)
        {
            //Initialize..
            case 0:
                {
                    //Flag to handle demo/non demo mode..
                    bool bDemo = false;
                    if (PlayerPrefs.HasKey("DEBUG_BootDemo") && PlayerPrefs.GetInt("DEBUG_BootDemo") > 0)
                    {
                        bDemo = true;
                    }
                    //Stop the spawned song object..
                    GetTrackManager().StopSong();
                    GetTrackManager().Reset();
                    //Turn on the first screens needed..
                    MenuManager.Instance.NavigateToSceneAndPanel("MenusMinimalSet", "SCREEN_DemoMain");
                    // The menu navigation runs once, and then the state idles at step 1.
                    m_State02++;
                }
                break;
            //Waiting..
            case 1:
                {
                }
                break;
        }

        // Character animation queues keep running while the menus are shown.
        ProcessAnimEventList();
    }
    public void LoadGameScene()
    {
        Debug.Log("Loading:" + m_SceneToLoad);
        //Load the game scene..
        Application.LoadLevel(m_SceneToLoad);
        Debug.Log("Loading complete");
        // LOAD_GAME is forwarded as NEW_GAME, which resets the game and sets up the track from
        // m_LevelToLoad.
        Instance.FireGameEvent(CGameEvents.eType.LOAD_GAME);
        CAnalytics.Instance.RecordEvent("game_start",
            new Dictionary<string,object>
            {{"name",m_LevelToLoad.m_StageName},
                {"difficulty",m_Difficulty.ToString()}});
    }
    /// <summary>
    /// State handler for eGameState.LOADING
    /// </summary>
    private void State_Loading()
    {
        //No state management is done on this side at this point
    }
    public void MissedNote()
    {
        //Missing even one is bad..
        CScoring.Instance.ResetCombo();
        //Record in stats -- hit tray..
        CStats.Add(eKey.PERSIST_GAME_MissedNotes, 1);

        //Calculate if we lost a heart based on timing..
        float pct = CHealthMeter.Instance.MissedNote();
        // The gasp plays the first time health drops to 25% or below. It does not play again until
        // SustainNote or Reset rearms the flag.
        if ((pct <= 0.25f) && (m_bOnlyPlayHitIfRecoveredSufficientHealth))
        {
            MasterAudio.PlaySound("InGameFX",1.0f,1.0f,0,"BETTYGasp",false,false);                        
            m_bOnlyPlayHitIfRecoveredSufficientHealth = false;
        }
    }
    public void GotNote()
    {
        //Record in stats...
        CStats.Add(eKey.PERSIST_GAME_NotesTapped, 1);
        //Update our scoring system..
        CScoring.Instance.GotNote();
        //Every successful note EXTENDS the heart meter..
        CHealthMeter.Instance.GotNote();
    }
    /// <summary>
    /// State handler for eGameState.GAME_INIT
    /// </summary>
    private void State_GameInit()
    {
        //GUI HANDLERS
        switch (m_InitState)
        {
            // GAME_INIT uses m_InitState rather than m_State02. SetState does not reset it, so it
            // only returns to 0 at the end of step 2. A state change in the middle of the sequence
            // resumes from where it stopped.
            case 0:
                {
                    //Turn on the first screens needed..
                    MenuManager.Instance.SwitchAllOffExcept(m_ScreensGameInitState);
                    //Reset initial GAME OBJECTS so that touch response and such all work..
                    Reset();
                    m_InitState = 1;
                }
                break;
            // This step only spends one frame between the reset in step 0 and the song restart in
            // step 2.
            case 1:
                {
                    //Waiting..
                    m_InitState = 2;
                }
                break;
            case 2:
                {
                    //Reset/desynch all of animation event queues..
                    ResetAnimationQueues();
                    //Play the selected level's camera animation..
                    //Begin with the default..
                    Animation camAnim = m_CameraScene3D.GetComponent<Animation>();
                    // The player animation sets are only swapped when the level has a camera clip.
                    // Without one, m_PlayerAnimEvents stays as it was for the previous level.
                    if ((camAnim != null) && (m_LevelToLoad.m_CameraAnimation != null))
                    {
                        camAnim.clip = m_LevelToLoad.m_CameraAnimation;
                        camAnim.Rewind();
                        camAnim.Play(m_LevelToLoad.m_CameraAnimation.name);
                        //Attach the level's player animations..
                        if (m_LevelToLoad.m_AnimationEvents.Length > 0)
                        {
                            if (m_LevelToLoad.m_AnimationEvents[0] != null)
                            {
                                m_PlayerAnimEvents[0] = m_LevelToLoad.m_AnimationEvents[0];
                            }
                            if ((m_LevelToLoad.m_AnimationEvents.Length > 1) && (m_LevelToLoad.m_AnimationEvents[1] != null))
                            {
                                m_PlayerAnimEvents[1] = m_LevelToLoad.m_AnimationEvents[1];
                            }
                            if 
                            ((m_LevelToLoad.m_AnimationEvents.Length > 2) && (m_LevelToLoad.m_AnimationEvents[2] != null))
                            {
                                m_PlayerAnimEvents[2] = m_LevelToLoad.m_AnimationEvents[2];
                            }
                        }
                        else
                        {
                            //Use the defaults..
                            m_PlayerAnimEvents[0] = m_P1AnimEventsDefault;
                            m_PlayerAnimEvents[1] = m_P2AnimEventsDefault;
                            m_PlayerAnimEvents[2] = m_P3AnimEventsDefault;
                        }
                    }
                    //Replay the song...
                    GetTrackManager().RestartSong();
                    // The state is changed before m_InitState is cleared. The clear still applies
                    // because SetState does not touch m_InitState.
                    SetState(eGameState.GAMEPLAY);
                    m_InitState = 0;
                }
                break;
        }
    }
    /// <summary>
    /// State handler for eGameState.GAMEPLAY
    /// </summary>
    private void State_GamePlay()
    {
        //GUI HANDLERS
        //Dont let gameplay progress if the game is currently paused.
        if (IsPaused() == false)
        {
            //Track multi touches for sim taps..
            SameTimeTaps();
            //Record the time we played during this game to the stats..
            m_PlayedTime += CTimerTools.Instance.GameDeltaTime();
            CStats.SetValue(eKey.COUNT_PlayedTime, m_PlayedTime);
            //Determine if health is completely gone..
            float fStatValue = CStats.GetValue(eKey.PERSIST_GAME_Health, 1.0f);
            // With death disabled, for example through DEBUG_InfiniteHealth, health can sit at
            // zero or below without ending the level.
            if ((CHealthMeter.Instance.m_bDisableHealthLossDeath == false) && (fStatValue <= 0.0f))
            {
                // The state leaves GAMEPLAY before the event fires, so this zero-health branch
                // runs only once per failure.
                SetState(GameManager.eGameState.GAME_FAILED);
                //Trigger failure animation..
                AnimEvent(0, "EVENT_BIGStumble", true, m_P1AnimQ, m_P1FacialAnimQ);
                AnimEvent(1, "EVENT_BIGStumble", true, m_P2AnimQ, m_P2FacialAnimQ);
                AnimEvent(2, "EVENT_BIGStumble", true, m_P3AnimQ, m_P3FacialAnimQ);

                FireGameEvent(CGameEvents.eType.LEVEL_FAIL, "ZERO HEALTH");
            }

            ProcessAnimEventList();
        }
    }
    /// <summary>
    /// State handler for eGameState.GAME_FAILED
    /// </summary>
    private void State_GameFailed()
    {
        //GUI HANDLERS
    }
    /// <summary>
    /// State handler for eGameState.PAUSED
    /// </summary>
    private void State_Paused()
    {
        //GUI HANDLERS
    }
    /// <summary>
    /// State handler for eGameState.GAME_MENU
    /// </summary>
    private void State_GameMenus()
    {
        //GUI HANDLERS
    }
    //Switches a set of GameObjects off
    //and on..
    public void SwitchSetOffAndSetOn(GameObject[] gameScreensOff, GameObject[] gameScreensOn)
    {
        //First turn off..
        if (gameScreensOff != null)
        {
            // Screens are turned off before the on-set is activated, so an object present in both
            // lists ends up active.
            foreach (GameObject obj in gameScreensOff)
            {
                if (obj == null)
                {
                    continue;
                }
                NGUITools.SetActive(obj, false);
            }
        }

        //Then turn on..
        if (gameScreensOn != null)
        {
            foreach (GameObject obj in gameScreensOn)
            {
                if (obj != null)
                {
                    // Children are activated before the parent, so the whole screen becomes
                    // visible together.
                    NGUITools.SetActiveChildren(obj, true);
                    NGUITools.SetActive(obj, true);
                }
            }
        }
    }
    /// <summary>
    /// State handler for eGameState.DESIGNER_INIT
    /// </summary>
    private void State_DesignerInit()
    {
        //Knock off the HUD for the game play mode..
        SwitchSetOffAndSetOn(
            m_HudStatic.m_DesignerModeScreensOff,
            m_HudStatic.m_DesignerModeScreensOn);
        //Flip to a new state in a single cycle..
        SetState(eGameState.DESIGNER_MENUS);
        //Start the song and begin track editing..
        GetTrackManager().StartSong();
    }
    public void ClickedEditableNote(CTrackSeqData.CNote pRefTrackNote)
    {
        Debug.Log("ClickedEditableNote:" + m_PaintNoteType);
        // Painting is ignored when there is no active track, and then the track is not marked
        // dirty.
        if (m_TrackManager.GetActiveTrack())
        {
            //PaintNoteType
            CTrackSeqData.CNote.eNote eNoteType = m_PaintNoteType;
            //Switch noteType if vertical mode is active
            //Currently only single notes are supported and not patterns
            if (GetTrackManager().m_Mode == CTrackManager.eMode.VERTICAL)
            {
                // In vertical mode, breadcrumb types are mapped to their numbered vertical
                // variants. Other types pass through unchanged.
                eNoteType = RemapVModeNoteType(m_PaintNoteType);
            }
            pRefTrackNote.m_Note = eNoteType;
            //Set the dirty flag so the sequencer knows something changed...
            m_TrackManager.GetActiveTrack().Dirty();
        }
    }
    CTrackSeqData.CNote.eNote RemapVModeNoteType(CTrackSeqData.CNote.eNote paintNoteType)
    {
        // Each horizontal breadcrumb maps to the variant four numbers higher, keeping its head or
        // tail form. For example, BREADCRUMB3_HEAD becomes BREADCRUMB7_HEAD.
        switch (paintNoteType)
        {
            case CTrackSeqData.CNote.eNote.BREADCRUMB:
                paintNoteType = CTrackSeqData.CNote.eNote.BREADCRUMB5;
                break;
            case CTrackSeqData.CNote.eNote.BREADCRUMB2:
                paintNoteType = CTrackSeqData.CNote.eNote.BREADCRUMB6;
                break;
            case CTrackSeqData.CNote.eNote.BREADCRUMB3:
                paintNoteType = CTrackSeqData.CNote.eNote.BREADCRUMB7;
                break;
            case CTrackSeqData.CNote.eNote.BREADCRUMB4:
                paintNoteType = CTrackSeqData.CNote.eNote.BREADCRUMB8;
                break;
            case CTrackSeqData.CNote.eNote.BREADCRUMB_HEAD:
                paintNoteType = CTrackSeqData.CNote.eNote.BREADCRUMB5_HEAD;
                break;
            case CTrackSeqData.CNote.eNote.BREADCRUMB2_HEAD:
                paintNoteType = CTrackSeqData.CNote.eNote.BREADCRUMB6_HEAD;
                break;
            case CTrackSeqData.CNote.eNote.BREADCRUMB3_HEAD:
                paintNoteType = CTrackSeqData.CNote.eNote.BREADCRUMB7_HEAD;
                break;
            case CTrackSeqData.CNote.eNote.BREADCRUMB4_HEAD:
                paintNoteType = CTrackSeqData.CNote.eNote.BREADCRUMB8_HEAD;
                break;
            case CTrackSeqData.CNote.eNote.BREADCRUMB_TAIL:
                paintNoteType = CTrackSeqData.CNote.eNote.BREADCRUMB5_TAIL;
                break;
            case CTrackSeqData.CNote.eNote.BREADCRUMB2_TAIL:
                paintNoteType = CTrackSeqData.CNote.eNote.BREADCRUMB6_TAIL;
                break;
            case CTrackSeqData.CNote.eNote.BREADCRUMB3_TAIL:
                paintNoteType = CTrackSeqData.CNote.eNote.BREADCRUMB7_TAIL;
                break;
            case CTrackSeqData.CNote.eNote.BREADCRUMB4_TAIL:
                paintNoteType = CTrackSeqData.CNote.eNote.BREADCRUMB8_TAIL;
                break;
            default:
                {
                }
                break;
        }
        return paintNoteType;
    }
    public void SwapNotes(CTrackSeqData.CNote pRefTrackNote, CTrackSeqData.CNote pDragTrackNote)
    {
        Debug.Log("SwapNotes");
        if (m_TrackManager.GetActiveTrack())
        {
            //Store the original..
            CTrackSeqData.CNote.eNote tmpSav = pRefTrackNote.m_Note;
            //Swap the dragged element..
            pRefTrackNote.m_Note = pDragTrackNote.m_Note;
            //Swap the reference element..
            pDragTrackNote.m_Note = tmpSav;
            //Set the dirty flag so the sequencer knows something changed...
            m_TrackManager.GetActiveTrack().Dirty();
        }
    }
    public void SwapEvents(CTrackSeqData.CEvent pRefTrackEvent, CTrackSeqData.CEvent pDragTrackEvent)
    {
        Debug.Log("SwapEvents");
        if (m_TrackManager.GetActiveTrack())
        {
            //Store the original..
            CTrackSeqData.CEvent.eEvent tmpSav = pRefTrackEvent.m_Event;
            //Swap the dragged element..
            pRefTrackEvent.m_Event = pDragTrackEvent.m_Event;
            //Swap the reference element..
            pDragTrackEvent.m_Event = tmpSav;
            //Store the original..
            string tmpArgSav = pRefTrackEvent.m_Arg01;
            //Swap the dragged arg..
            pRefTrackEvent.m_Arg01 = pDragTrackEvent.m_Arg01;
            //Swap the reference arg..
            pDragTrackEvent.m_Arg01 = tmpArgSav;

            //Set the dirty flag so the sequencer knows something changed...
            m_TrackManager.GetActiveTrack().Dirty();
        }
    }
    public void EditEvent(CTrackSeqData.CEvent pRefTrackEvent, string eventText)
    {
        Debug.Log("EditedEvent");
        if ((m_TrackManager.GetActiveTrack()) && (pRefTrackEvent != null))
        {
            //Save the edited event record..
            pRefTrackEvent.EventNameToEnum(eventText);
            //Set the dirty flag so the sequencer knows something changed...
            m_TrackManager.GetActiveTrack().Dirty();
        }
    }
    /// <summary>
    /// State handler for eGameState.DESIGNER_MENUS
    /// </summary>
    private void State_DesignerMenus()
    {
        //GUI HANDLERS
        //Press Space, toggles pause..
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // The playing state is passed as the pause flag, so Space pauses a playing track and
            // resumes a paused one.
            m_TrackManager.PauseTrack(m_TrackManager.IsTrackPlaying());
        }
        //Number keys..
        else if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            m_PaintNoteType = CTrackSeqData.CNote.eNote.NONE;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            m_PaintNoteType = CTrackSeqData.CNote.eNote.RED;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            m_PaintNoteType = CTrackSeqData.CNote.eNote.GREEN;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            m_PaintNoteType = CTrackSeqData.CNote.eNote.BLUE;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            m_PaintNoteType = CTrackSeqData.CNote.eNote.YELLOW;
        }
        //Keypad directions..
        else if (Input.GetKeyDown(KeyCode.Keypad6))
        {
            m_PaintNoteType = CTrackSeqData.CNote.eNote.SWIPE000;
        }
        else if (Input.GetKeyDown(KeyCode.Keypad9))
        {
            m_PaintNoteType = CTrackSeqData.CNote.eNote.SWIPE045;
        }
        else if (Input.GetKeyDown(KeyCode.Keypad8))
        {
            m_PaintNoteType = CTrackSeqData.CNote.eNote.SWIPE090;
        }
        else if (Input.GetKeyDown(KeyCode.Keypad7))
        {
            m_PaintNoteType = CTrackSeqData.CNote.eNote.SWIPE135;
        }
        else if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            m_PaintNoteType = CTrackSeqData.CNote.eNote.SWIPE180;
        }
        else if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            m_PaintNoteType = CTrackSeqData.CNote.eNote.SWIPE225;
        }
        else if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            m_PaintNoteType = CTrackSeqData.CNote.eNote.SWIPE270;
        }
        else if (Input.GetKeyDown(KeyCode.Keypad3))
        {
            m_PaintNoteType = CTrackSeqData.CNote.eNote.SWIPE315;
        }
        //Sustain yummies..
        else if (Input.GetKeyDown(KeyCode.A))
        {
            m_PaintNoteType = CTrackSeqData.CNote.eNote.SUSTAIN01;
        }
        else if (Input.GetKeyDown(KeyCode.B))
        {
            m_PaintNoteType = CTrackSeqData.CNote.eNote.SUSTAIN02;
        }
        //Breadcrumbs..
        else if (Input.GetKeyDown(KeyCode.Period))
        {
            Debug.Log("Breadcrumb");
            m_PaintNoteType = CTrackSeqData.CNote.eNote.BREADCRUMB;
        }
        else if (Input.GetKeyDown(KeyCode.LeftBracket))
        {
            Debug.Log("Breadcrumb-Tail");
            m_PaintNoteType = CTrackSeqData.CNote.eNote.BREADCRUMB_TAIL;
        }
        else if (Input.GetKeyDown(KeyCode.RightBracket))
        {
            Debug.Log("Breadcrumb-Head");
            m_PaintNoteType = CTrackSeqData.CNote.eNote.BREADCRUMB_HEAD;
        }
    }
    /// <summary>
    /// State handler for eGameState.DESIGNER_EXIT
    /// </summary>
    private void State_DesignerExit()
    {
        //Subsequent operations after exiting the the designer..
        //Close track..
        GetTrackManager().CloseDesigner();

        Debug.Log("State_DesignerExit");
        //Knock off the HUD for the game play mode..
        SwitchSetOffAndSetOn(
            m_HudStatic.m_GamePlayModeScreensOff,
            m_HudStatic.m_GamePlayModeScreensOn);
        //Go back to the menus..
        SetState(eGameState.GAME_INIT);
    }
    /// <summary>
    /// State handler for eGameState.DESIGNER_QUICK_PLAY
    /// </summary>
    private void State_DesignerQuickPlay()
    {
        // The designer is suspended rather than closed, so editing can continue after quick play.
        GetTrackManager().SuspendDesigner();

        Debug.Log("State_DesignerQuickPlay");
        //Knock off the HUD for the game play mode..
        SwitchSetOffAndSetOn(
            m_HudStatic.m_DesignerModeScreensOn,
            m_HudStatic.m_GamePlayModeScreensOn);
        //Go back to the menus..
        SetState(eGameState.GAMEPLAY);
        //Start the song and begin track editing..
        GetTrackManager().PauseTrack(false);
    }
    #endregion
    public void OnGroupPauseBroadcast(SWP_InternalTimedClass swpTimedClass)
    {
        Debug.Log("GameManager::OnGroupPauseBroadcast");
        //Pause the song..
        Pause(true);
    }
    public void OnGroupResumeBroadcast(SWP_InternalTimedClass swpTimedClass)
    {
        Debug.Log("GameManager::OnGroupResumeBroadcast");
        //Resume playing the song..
        Pause(false);
    }
    void Update()
    {
        //Update from our state machine..
        switch (m_State01)
        {
            case eGameState.INIT:
                {
                    State_Init();
                }
                break;
            case eGameState.MAIN_MENUS:
                {
                    State_MainMenus();
                }
                break;
            case eGameState.LOADING:
                {
                    State_Loading();
                }
                break;
            case eGameState.GAME_INIT:
                {
                    State_GameInit();
                }
                break;
            case eGameState.GAMEPLAY:
                {
                    State_GamePlay();
                }
                break;
            case eGameState.GAME_FAILED:
                {
                    State_GameFailed();
                }
                break;
            case eGameState.PAUSED:
                {
                    State_Paused();
                }
                break;
            case eGameState.GAME_MENUS:
                {
                    State_GameMenus();
                }
                break;
            case eGameState.DESIGNER_INIT:
                {
                    State_DesignerInit();
                }
                break;
            case eGameState.DESIGNER_MENUS:
                {
                    State_DesignerMenus();
                }
                break;
            case eGameState.DESIGNER_EXIT:
                {
                    State_DesignerExit();
                }
                break;
            case eGameState.DESIGNER_QUICK_PLAY:
                {
                    State_DesignerQuickPlay();
                }
                break;
        }
    }
    #region Debug
    public void DEBUG_ShowFPS(CDebugSetting pDebug)
    {
        Debug.Log("GameManager::DEBUG_ShowFPS");
    }
    public void DEBUG_InfiniteHealth(CDebugSetting pDebug)
    {
        Debug.Log("GameManager::DEBUG_InfiniteHealth");
        // The flag is copied straight into the health meter, so it takes effect at the next
        // gameplay frame.
        CHealthMeter.Instance.m_bDisableHealthLossDeath = pDebug.m_bFlag;
    }
    public void DEBUG_InGameDebugButtons(CDebugSetting pDebug)
    {
        Debug.Log("GameManager::DEBUG_InGameDebugButtons");
        CStats.SetValue(eKey.DEBUG_OverlayToggle, pDebug.m_bFlag);
    }
    public void DEBUG_DisableHitAnimation(CDebugSetting pDebug)
    {
        Debug.Log("GameManager::DEBUG_NoHitAnimation");
        m_bDisableHitAnimation = pDebug.m_bFlag;
    }
    public void DEBUG_ShowTapTimers(CDebugSetting pDebug)
    {
        Debug.Log("GameManager::DEBUG_ShowTapTimers");
        GetTrackManager().m_bShowTapTimers = pDebug.m_bFlag;
    }
    public void DEBUG_BootDemo(CDebugSetting pDebug)
    {
        Debug.Log("GameManager::DEBUG_BootDemo");
    }
    #endregion

    public List<CLevelElement> GetBeatLevels()
    {
        List<CLevelElement> resultList = new List<CLevelElement>();
        // Each call builds a new list, filtered in m_LevelDetails order.
        foreach (CLevelElement level in m_LevelDetails)
        {
            if (level.IsBeat())
            {
                resultList.Add(level);
            }
        }
        return resultList;
    }
    public List<CLevelElement> GetLoseLevels()
    {
        List<CLevelElement> resultList = new List<CLevelElement>();
        foreach (CLevelElement level in m_LevelDetails)
        {
            if (level.IsLost())
            {
                resultList.Add(level);
            }
        }
        return resultList;
    }
    public void ShowStageLeaderboard()
    {
        // With no level chosen, no leaderboard is shown.
        if (m_LevelToLoad)
        {
            Debug.Log("Leaderboard:" + m_LevelToLoad.GetLeaderboardId());
            CGameCenter.Instance.ShowLeaderboard(m_LevelToLoad.GetLeaderboardId());
        }
    }
    public void AcceptAward()
    {
        Debug.Log("STUBBED: AcceptAward");
    }
    public void SelectEventTrack()
    {
        int nIndex = 0;
        //Use the current value to determine what track to display..
        string eventName = "" + UIPopupList.current.value;
        Debug.Log("SelectEventTrack()->" + eventName);
        switch (eventName)
        {
            case "EventTrack01":
                {
                    nIndex = 0;
                }
                break;
            case "EventTrack02":
                {
                    nIndex = 1;
                }
                break;
            case "EventTrack03":
                {
                    nIndex = 2;
                }
                break;
            case "EventTrack04":
                {
                    nIndex = 3;
                }
                break;
            case "EventTrack05":
                {
                    nIndex = 4;
                }
                break;
            case "EventTrack06":
                {
                    nIndex = 5;
                }
                break;
            case "EventTrack07":
                {
                    nIndex = 6;
                }
                break;
            case "EventTrack08":
                {
                    nIndex = 7;
                }
                break;
            default:
                {
                    nIndex = 0;
                }
                break;
        }
        //Set the visible track..
        GetTrackManager().SetEventEditIndex(nIndex);
    }
    public void SelectMissEvent()
    {
        Debug.Log("SelectMissEvent()->" + UIPopupList.current.value);
    }
    public void SelectTapEvent()
    {
        Debug.Log("SelectTapEvent()->" + UIPopupList.current.value);
    }
    public void RateThisApp()
    {
        //Record that we have rated this app..
        CStats.SetValue(eKey.BOOL_RatedApp, true);
    }
    void SameTimeTaps()
    {
        m_SameTimeTapsReset += CTimerTools.Instance.GameDeltaTime();
        //After 2 consequetive frmaes of no touch .. reset
        //the counter.. since we are using touches..
        if (m_SameTimeTapsReset > .033333335f)
        {
            m_SameTimeTapsReset = 0.0f;
            m_SameTimeTaps = 0;
        }
        else
        {
            // The stat is only refreshed while inside the window. On the reset frame it keeps its
            // previous value.
            CStats.SetValue(eKey.COUNT_SimTapCount, m_SameTimeTaps);
        }
    }
    public bool IsDesignerMode()
    {
        // DESIGNER_EXIT is not counted as designer mode.
        if (
            (Instance.m_State01 == eGameState.DESIGNER_MENUS) ||
            (Instance.m_State01 == eGameState.DESIGNER_INIT) ||
            (Instance.m_State01 == eGameState.DESIGNER_QUICK_PLAY))
        {
            return true;
        }
        return false;
    }
}
