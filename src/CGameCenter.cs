/*
 * Holds a scene-wide singleton for game-center calls. Showing the game-center view, a leaderboard
 * or achievements records an event through CAnalytics.
 */
using UnityEngine;

public class CGameCenter : MonoBehaviour {
    private static CGameCenter m_Instance;

    public static CGameCenter Instance {
        get {
            // Awake sets the instance, so reading this from another object's Awake can return
            // null, because Unity does not fix the order in which objects wake.
            if( m_Instance == null ) {
                Debug.LogError( "You must attach this script to a Monobehaviour. Also, don't call it from Awake" );
            }
            return m_Instance;
        }
    }
    
    public bool m_bGameCenterInitialized = false;
    public bool m_bGameCenterError = false;

    void Awake() {
        Debug.Log( "CGameCenter has awoken..." );
        // Each instance that wakes overwrites the reference, so the last one to wake becomes the
        // singleton.
        m_Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        
    }

    public void Initialize()
    {
        m_bGameCenterInitialized = false;
    }

    void GameCenterSignIn() {
        if( m_bGameCenterInitialized ) {
            return;
        }
    }

    public void ShowBanner(string title, string msg){
    }

    public void ShowGameCenter() {
        CAnalytics.Instance.RecordEvent( "game_center_show" );
    }
    
    public void ShowLeaderboard( string lb ) {
        // Uses the three-argument form, with the leaderboard id as the last value. The other show
        // methods here record a single event name.
        CAnalytics.Instance.RecordEvent( "game_center", "view_leaderboard", lb );
    }
    
    public void ReportScore( string id, int score ) {
    }

    public void ResetAchievements() {
    }

    public void ShowAchievements() {
        CAnalytics.Instance.RecordEvent( "GameCenter_view_achievements" );
    }

    public void ReportAchievement( string id, float progress ) {
    }


}
