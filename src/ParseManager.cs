/*
 * Wraps Parse user sign-up, login and logout behind static calls. Register and Login clear the
 * shared m_bLoggedIn flag and start an asynchronous request. The continuation sets the flag to
 * true only when the task neither faulted nor was cancelled, so callers poll the flag after
 * calling. UserLoggedIn instead asks Parse whether there is a current user.
 */
using UnityEngine;
using System.Threading.Tasks;

public class ParseManager : MonoBehaviour 
{
	///////////////////////////////////////////////////////////////////////////////////////
	// Singleton Accessor
	///////////////////////////////////////////////////////////////////////////////////////
	private static ParseManager m_Instance;
	/// <summary>
	/// Stays false from the start of each Register or Login call until its task completes
	/// successfully.
	/// </summary>
	public 	static bool			m_bLoggedIn = false;
	public static ParseManager Instance
	{
		get
		{
			if( m_Instance == null )
				Debug.LogError( "You must attach this script to a Monobehaviour. Also, don't call it from Awake" );

			return m_Instance;
		}
	}
	///////////////////////////////////////////////////////////////////////////////////////
	
	void Awake()
	{
		m_Instance = this;
	}

	// Use this for initialization
	void Start ()
    {
	
	}

    public	static	bool UserLoggedIn()
    {
        if( Parse.ParseUser.CurrentUser != null )
            return true;

        return false;
    }

    public	static	string	GetUsername()
    {
        // Requires a current user, so call UserLoggedIn first.
        return Parse.ParseUser.CurrentUser.Username;
    }

    public	static	void Register( string username, string password )
    {
		m_bLoggedIn = false;
        Parse.ParseUser user = new Parse.ParseUser()
        {
            Username = username,
            Password = password,
            
            // other fields can be set just like with ParseObject
            Email = "player@mail.example"
        };

        // Extra user fields are set by key, as with any Parse object, before sign-up sends them.
        user[ "phone" ] = "555-000-0000";

        user.SignUpAsync().ContinueWith( t =>
        {
            // Each inner exception is read as a Parse exception to log its message and code.
            if( t.IsFaulted || t.IsCanceled )
            {
                Debug.Log( "Parse::Register->Failed" );
                foreach( var e in t.Exception.InnerExceptions )
                {
                    var parseException = ( Parse.ParseException )e;
                    Debug.Log( "Error message " + parseException.Message );
                    Debug.Log( "Error code: " + parseException.Code );
                }
                m_bLoggedIn = false;
            }
            else
            {
                // SignUp successful.
				m_bLoggedIn = true;
                Debug.Log( "Parse::Register->Success" );
            }
        } );
    }

    public	static	void Login( string username, string password )
    {
		m_bLoggedIn = false;
        // A failed login leaves the flag false, as it was set just above.
        Parse.ParseUser.LogInAsync( username, password ).ContinueWith( t =>
        {
            if( t.IsFaulted || t.IsCanceled )
            {
                Debug.Log( "Parse::Login->Failed " );
                foreach( var e in t.Exception.InnerExceptions )
                {
                    var parseException = ( Parse.ParseException )e;
                    Debug.Log( "Error message " + parseException.Message );
                    Debug.Log( "Error code: " + parseException.Code );
                }
            }
            else
            {
                // Login successful.
				m_bLoggedIn = true;
                Debug.Log( "Parse::Login->Success" );
            }
        } );
    }

    public  static  void Logout()
    {
        // Clears the Parse current user and the login flag, so UserLoggedIn then returns false.
        Parse.ParseUser.LogOut();
        m_bLoggedIn = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
