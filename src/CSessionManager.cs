using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Keeps session timing in PlayerPrefs under TIME_ keys and works out the gap since the last
/// session, the daily streak and the calendar-event flags.
/// </summary>
public class CSessionManager : MonoBehaviour {
    private static CSessionManager m_Instance;

    public string m_FirstSessionStarted;
    public string m_CurrentSessionStarted;
    public string m_PreviousSessionStarted;
    public string m_PreviousSessionEnded;
    public int m_DaysSinceLastSession = 0;
    public int m_HoursSinceLastSession = 0;
    public int m_MinutesSinceLastSession = 0;
    public int m_DurationOfLastSession = 0;
    public string m_LastNewsArticleUpdate;
    public int m_CurrentSessionMinutes = 0;
    public int m_ConsecutiveSessionDays = 0;
    public bool m_bSameDaySession = false;

    DateTime m_SessionStart = new DateTime();

    /// <summary>
    /// Returns null with a logged error until Awake has run.
    /// </summary>
    public static CSessionManager Instance {
        get {
            if( m_Instance == null ) {
                Debug.LogError( "You must attach this script to a Monobehaviour. Also, don't call it from Awake" );
            }
            return m_Instance;
        }
    }

    void Awake() {
        Debug.Log( "CSessionManager has awoken..." );
        m_Instance = this;

        // record the current session start time
        m_SessionStart = DateTime.Now;
        DateTime start = m_SessionStart;
        // Times are stored with the default ToString and read back with TryParse, both using the
        // current culture, so a change of device locale can make stored values fail to parse.
        m_CurrentSessionStarted = start.ToString();
        m_bSameDaySession = false;
        // if we have never logged the first session time, then do it
        // this is only done once per user
        if( !PlayerPrefs.HasKey( "TIME_FirstSessionTime" ) ) {
            PlayerPrefs.SetString( "TIME_FirstSessionTime", m_CurrentSessionStarted );
            m_FirstSessionStarted = m_CurrentSessionStarted;
            Debug.Log( "FIRST TIME GAME" );
            // A first run starts the streak at 0, and the day gap below is measured from
            // DateTime.MinValue, so no streak branch applies to it.
            m_ConsecutiveSessionDays = 0;
        }
        else {
            m_FirstSessionStarted = PlayerPrefs.GetString( "TIME_FirstSessionTime" );
            m_ConsecutiveSessionDays = PlayerPrefs.GetInt( "TIME_ConsecutiveSessionDays" );
        }
        if( PlayerPrefs.HasKey( "TIME_PreviousSessionEndTime" ) ) {
            m_PreviousSessionEnded = PlayerPrefs.GetString( "TIME_PreviousSessionEndTime" );
        }
        if( PlayerPrefs.HasKey( "TIME_PreviousSessionStartTime" ) ) {
            m_PreviousSessionStarted = PlayerPrefs.GetString( "TIME_PreviousSessionStartTime" );
        }
        else {
            // On a first run the previous start is seeded with this session's start.
            PlayerPrefs.SetString( "TIME_PreviousSessionStartTime", m_CurrentSessionStarted );
        }
        if( PlayerPrefs.HasKey( "TIME_LastNewsArticleUpdate" ) ) {
            m_LastNewsArticleUpdate = PlayerPrefs.GetString( "TIME_LastNewsArticleUpdate" );
        }  
        
        PlayerPrefs.SetString( "TIME_ThisSessionStartTime", m_CurrentSessionStarted );

        DateTime lastEnd = new DateTime();
        // If no end time was ever saved, TryParse fails and lastEnd is DateTime.MinValue, which
        // makes the day count very large.
        DateTime.TryParse( m_PreviousSessionEnded, out lastEnd );
        // These are the components of one interval. For 1 day 3 h 20 min, Days=1, Hours=3 and
        // Minutes=20, not totals.
        m_DaysSinceLastSession = ( start - lastEnd ).Days;
        m_HoursSinceLastSession = ( start - lastEnd ).Hours;
        m_MinutesSinceLastSession = ( start - lastEnd ).Minutes;
        DateTime.TryParse( m_PreviousSessionStarted, out start );
        DateTime.TryParse( m_PreviousSessionEnded, out lastEnd );
        // Minutes is only the minute part, so a session of 1 h 5 min gives 5.
        m_DurationOfLastSession =  (lastEnd - start).Minutes ;
        // UPDATE CONSECUTIVE DAYS
        UpdateConsecutiveDays();

        // Saves the current start as the "previous start" right away, so the next launch reads
        // this session's start even if Save never runs.
        SaveSessionTimes();
        
        // Only the whole hour is used, so time < 20 means up to 19:59.
        float time = m_SessionStart.Hour;
        switch( m_SessionStart.DayOfWeek ) {
            case DayOfWeek.Friday:
                if( time >= 12.0f && time < 20.0f ) {
                    CStats.SetValue( eKey.BOOL_CalendarEvent01, true );
                }
                break;
            case DayOfWeek.Saturday:
                if( time >= 0.0f && time < 8.0f ) {
                    CStats.SetValue( eKey.BOOL_CalendarEvent02, true );
                }
                break;
            case DayOfWeek.Monday:
                if(time >= 12.0f && time < 16.0f){
                    CStats.SetValue(eKey.BOOL_CalendarEvent03, true );
                }
                break;
            case DayOfWeek.Wednesday:
                // The Wednesday event runs from noon to midnight, with no upper bound.
                if( time >= 12.0f ) {
                    CStats.SetValue( eKey.BOOL_CalendarEvent04, true );
                }
                break;
        }
        
    }

    private void UpdateConsecutiveDays() {
        Debug.Log( "Days:" + m_DaysSinceLastSession );
        // Days counts whole 24-hour periods, not calendar dates, so 23:00 to 07:00 the next day
        // gives 0 and counts as the same day.
        if( m_DaysSinceLastSession == 1 ) {
            // if it's a consecutive day, add a day to the chain..
            m_ConsecutiveSessionDays++;
        }
        else if (m_DaysSinceLastSession == 0){
            Debug.Log( "Same Day Session:" );
            m_bSameDaySession = true;
        }
        else if( m_DaysSinceLastSession > 1 ) {
            // if it's not, subtract some chain time from the chain, but not less than 1 for the current session
            m_ConsecutiveSessionDays = m_ConsecutiveSessionDays - ( 7 * m_DaysSinceLastSession );
            if( m_ConsecutiveSessionDays < 1 ){
                m_ConsecutiveSessionDays = 1;
            }
        }
    }

    private void OnDisable() {
        StopAllCoroutines();
    }

    /// <summary>
    /// Only this call records the end time, so this session's length and the next gap depend on it
    /// being called.
    /// </summary>
    public void Save() {
        // save this session end time
        m_PreviousSessionEnded = DateTime.Now.ToString();
        PlayerPrefs.SetString( "TIME_PreviousSessionEndTime", m_PreviousSessionEnded );

        SaveSessionTimes();
    }

    private void SaveSessionTimes() {

        PlayerPrefs.SetInt( "TIME_ConsecutiveSessionDays",m_ConsecutiveSessionDays );
        PlayerPrefs.SetString( "TIME_PreviousSessionStartTime", m_CurrentSessionStarted );
        PlayerPrefs.SetString( "TIME_LastNewsArticleUpdate", m_LastNewsArticleUpdate );
        
    }

    private void OnEnable() {
        // Started by name so that StopAllCoroutines in OnDisable stops it; it restarts whenever
        // the component is enabled again.
        StartCoroutine( "SessionElapsedTime" );
    }

    IEnumerator SessionElapsedTime() {

        while( true ) {
            yield return new WaitForSeconds( 60.0f );
            DateTime currentTime = DateTime.Now;
            // This is the minute part only, so it goes back to 0 after each full hour.
            m_CurrentSessionMinutes = (currentTime - m_SessionStart).Minutes;
        }
    }

    void Update() {
        // A debug reset, in the editor only. GetKey is true on every frame while T is held. Keys
        // are deleted only when the end-time key exists, and the news-article key is never deleted.
#if UNITY_EDITOR
        if( Input.GetKey( "t" ) ) {
            if( PlayerPrefs.HasKey( "TIME_PreviousSessionEndTime" ) ) {
                Debug.Log( "Delete CSessionManager Keys" );
                PlayerPrefs.DeleteKey( "TIME_FirstSessionTime" );
                PlayerPrefs.DeleteKey( "TIME_ThisSessionStartTime" );
                PlayerPrefs.DeleteKey( "TIME_PreviousSessionStartTime" );
                PlayerPrefs.DeleteKey( "TIME_PreviousSessionEndTime" );
                PlayerPrefs.DeleteKey( "TIME_ConsecutiveSessionDays" );
            }
            else {
                Debug.Log( "CSessionManager Keys are Deleted" );
            }
        }
#endif
    }
}
