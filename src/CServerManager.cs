/*
 * Draws a centred IMGUI login screen whose content is chosen by m_State, and passes login,
 * registration and logout to ParseManager. From MENU, a button moves to LOGIN or to LOGOUT
 * depending on whether a user is logged in. LOGIN returns to MENU on Cancel and moves to GAME once
 * ParseManager reports a login. LOGOUT logs out and moves to GAME, where nothing is drawn. A
 * persistent device id is also kept in PlayerPrefs.
 */
using UnityEngine;
using System;

public class CServerManager : MonoBehaviour{
    /// <summary>
    /// OnGUI has no case for GAME, so that state draws nothing.
    /// </summary>
    public enum eLoginState { MENU, LOGIN, LOGOUT, GAME };
    public eLoginState m_State;
    /// <summary>
    /// Set once in Awake as Screen.width / 1024. On a 2048-pixel-wide screen it is 2.0, so a
    /// 50-pixel minimum button height becomes 100.
    /// </summary>
    private float scale;

    private static CServerManager m_Instance;
    /// <summary>
    /// The fields keep their text between frames, because each IMGUI text field returns the edited
    /// string and it is stored back on every draw.
    /// </summary>
    private string m_Username = string.Empty;
    private string m_Password = string.Empty;
    private string m_Email = string.Empty;
    public GameObject m_Screen;

    public static CServerManager Instance {
        get {
            if( m_Instance == null ) {
                Debug.LogError( "You must attach this script to a Monobehaviour. Also, don't call it from Awake" );
            }  
            return m_Instance;
        }
    }

    void Awake() {
        Debug.Log( "CServerManager has awoken..." );
        m_Instance = this;

        m_State = eLoginState.MENU;

        InitAnalytics();

        scale = Screen.width/1024.0f;
    }

    void InitAnalytics() {
    }

    private string GetDeviceID() {
    // The first call creates and saves a GUID, so later launches get the same id until PlayerPrefs
    // is cleared.
    string deviceId = ReadDeviceIDFromStorage();
        if (deviceId == null)
        {
            deviceId = System.Guid.NewGuid().ToString();
            SaveDeviceID(deviceId);
        }
        return deviceId;
}

    private string ReadDeviceIDFromStorage() 
    {
        string deviceId = PlayerPrefs.GetString("deviceId", null);
        // An empty stored string counts as missing, so it also leads to a fresh id.
        if (deviceId == null || deviceId.Length == 0)
        {
            deviceId = null;
        }

        return deviceId;
    }

    private void SaveDeviceID(string id) 
    {
        PlayerPrefs.SetString("deviceId", id);
        // Writes to disk at once rather than waiting for the application to quit.
        PlayerPrefs.Save();
    }

    public void SetGeoLocation( float longitude, float latitude ) {
    }

    public void SendScore(int score){
    }
    
    public void TopTen(){
    }

    ///////////////////////////////////////////////////////////////////////////
    // Analytics
    public void Analytics_StartedLevel( float gameTime, string levelName ) {
    }
    public void EndOfLevel( float gameTime, int level ) {
    }
    //////////////////////////////////////////////////////////////////////////////////////////////
    // Facebook
    public void ConnectWithFacebook(string facebookToken, string facebookEmail,
                                    string facebookPhone, string facebookName) {
    }

    private void login() {

        // No result is returned here. LoginGUI reads ParseManager.m_bLoggedIn on each draw to
        // decide when to leave the login screen.
        ParseManager.Login( m_Username, m_Password );

    }

    private void register() {
        ParseManager.Register( m_Username, m_Password );
    }
    private void LogoutGUI() {
        ParseManager.Logout();
        // OnGUI can run several times per frame. Changing the state here means Logout is called
        // only on the first of those passes.
        m_State = eLoginState.GAME;
    }

    private void LoginGUI() {
        // The area covers the whole screen, and the flexible spaces on each side centre the column
        // both ways.
        GUILayout.BeginArea( new Rect( 0f, 0f, Screen.width, Screen.height ) );

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        GUILayout.BeginVertical();

        GUILayout.Label("Username");

        // Username
        m_Username = GUILayout.TextField(m_Username, GUILayout.MinWidth(200f*scale));

        GUILayout.Space( 10 * scale );

        // Password
        GUILayout.Label( "Password" );
        m_Password = GUILayout.PasswordField( m_Password, '*', GUILayout.MinWidth(100.0f* scale ));

        GUILayout.Label( "Email" );
        m_Email = GUILayout.TextField( m_Email, GUILayout.MinWidth(100.0f* scale ));

        GUILayout.Space( 30 * scale );

        // Login Button
        if( GUILayout.Button( "Login", GUILayout.MinHeight(50.0f* scale ),GUILayout.MinWidth(100.0f* scale ))){
            // Only the username and password are required. The email is neither checked nor passed
            // on.
            if (m_Username.Length == 0 || m_Password.Length == 0)
            {
                Debug.Log("Username/password can't be empty");
            }
            else
            {
                login();
            }
        }

        // Register Button
        if( GUILayout.Button( "Register", GUILayout.MinHeight( 50.0f * scale), GUILayout.MinWidth( 100.0f * scale) ) ) {
            if (m_Username.Length == 0 || m_Password.Length == 0)
            {
                Debug.Log("Username/password can't be empty");
            }
            else
            {
                register();
            }
        }

        // Checked on every draw after the buttons, so the screen switches once the login flag
        // becomes true.
        if( ParseManager.m_bLoggedIn ) {
            m_State = eLoginState.GAME;
        }

        if ( GUILayout.Button( "Cancel", GUILayout.MinHeight( 50.0f * scale), GUILayout.MinWidth(100.0f* scale ) ) ) {
            // The typed username, password and email are kept, so they reappear on the next visit
            // to LOGIN.
            m_State = eLoginState.MENU;
        }

        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.EndArea();
    }
    private void MainMenuGUI() {
        GUIStyle myLabelStyle;

        myLabelStyle = GUI.skin.GetStyle("Label");


        GUILayout.BeginArea( new Rect( 0f, 0f, Screen.width, Screen.height ) );

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        GUILayout.BeginVertical();

        GUILayout.Label("<size=35>CYVETRA Server Connect</size>",myLabelStyle,GUILayout.ExpandWidth(false));
        GUILayout.Space(20.0f* scale );
        GUILayout.Label( "Username : " + getCurrentUsername(),GUILayout.ExpandWidth(false) );

        // Re-evaluated on every draw, so the button switches between Logout and Login as soon as
        // the login status changes.
        if (ParseManager.UserLoggedIn()) {
            if( GUILayout.Button( "Logout", GUILayout.MinHeight( 50.0f * scale), GUILayout.MinWidth(100.0f* scale ) ) ) {
                m_State = eLoginState.LOGOUT;
            }
        }
        else if( GUILayout.Button( "Login", GUILayout.MinHeight( 50.0f * scale), GUILayout.MinWidth(100.0f* scale ) ) ) {
            m_State = eLoginState.LOGIN;
        }

        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.EndArea();
    }

    string getCurrentUsername() {
        if( ParseManager.UserLoggedIn() ) {
            return ParseManager.GetUsername();
        }
        return "No user";
    }

    void OnGUI() {
        // Nothing is drawn unless a screen object is assigned and active.
        if( m_Screen == null ) {
            return;
        }
        if( m_Screen && !m_Screen.activeSelf ) {
            return;
        }


        switch( m_State ) {
            case eLoginState.MENU:
                MainMenuGUI();
                break;
            case eLoginState.LOGIN:
                LoginGUI();
                break;
            case eLoginState.LOGOUT:
                LogoutGUI();
                break;
        }
    }

}
