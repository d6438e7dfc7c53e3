/*
 * Connects the game to Facebook through its Unity SDK: logging in, loading the player's profile
 * and friends, checking page likes, and posting scores, feeds, screenshots and app requests.
 * Results come back in callbacks that write flags into CStats for the rest of the game. The
 * behaviour starts disabled in Awake and is switched on in SetInit, after which Update mirrors the
 * login state into CStats every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class CSocialManager : MonoBehaviour 
{
	Dictionary<string, string> profile = null;
	List<object> friends = null;
	Texture2D userImage;
	static CSocialManager m_Instance;
	public string	pageIdBBDC;
	public string	pageIdFowlMoon;
	public string	pageIdBettyBoop;
	
	public	GameObject	m_Screen;
	
	
	
	public static CSocialManager Instance
	{
		get
		{
			if( m_Instance == null )
				Debug.LogError( "You must attach this script to a Monobehaviour. Also, don't call it from Awake" );

			return m_Instance;
		}
	}
	
	
	void Awake()
	{
		Debug.Log("CSocialManager has awoken...");
		m_Instance = this;
		
		// Stays disabled until SetInit, so Update and OnGUI do not run before then; the login flag
		// starts false.
		enabled = false;
		CStats.SetValue(eKey.BOOL_FacebookLoggedIn, false);
	}
	
	void SetInit()
	{
		FbDebug.Log("SetInit");
		enabled = true; // "enable" the behaviour
		
		// A session that is already open skips the login dialog and goes straight to loading
		// profile data.
		if (FB.IsLoggedIn)
		{
			FbDebug.Log("Already logged in");
			OnLoggedIn();
		}
	}
	
	void OnHideUnity(bool isGameShown)
	{
		FbDebug.Log("OnHideUnity");
		// A time scale of 0 freezes scaled time while the game is hidden, and 1 restores normal
		// speed.
		if (!isGameShown)
		{
			// pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else
		{
			// start the game back up - we're getting focus again
			Time.timeScale = 1;
		}
	}
	
	void LoginCallback(FBResult result)
	{
		FbDebug.Log("LoginCallback");
		// A declined or failed login leaves the player logged out and does nothing further.
		if (FB.IsLoggedIn)
		{
			OnLoggedIn();
		}
	}
	
	void OnLoggedIn()
	{
		
		// Requests the id and first name plus up to 100 friends' names and ids in one call.
		FbDebug.Log("Logged in. ID: " + FB.UserId);
		
		// Reqest player info and profile picture
		FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", Facebook.HttpMethod.GET, APICallback);
	}
	
	void APICallback(FBResult result)
	{
		FbDebug.Log("APICallback");
		if (result.Error != null)
		{
			// On error the same request is sent again with this callback, so it repeats until a
			// response without an error arrives.
			FbDebug.Error(result.Error);
			// Let's just try again
            FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", Facebook.HttpMethod.GET, APICallback);
			return;
		}
		
		// The profile and the friend list are parsed from the same response text.
		profile = FBUtil.DeserializeJSONProfile(result.Text);
		friends = FBUtil.DeserializeJSONFriends(result.Text);
	}
	
	void MyPictureCallback(FBResult result)
	{
		FbDebug.Log("MyPictureCallback");
		if (result.Error != null)
		{
			FbDebug.Error(result.Error);
			// Let's just try again
			FB.API(FBUtil.GetPictureURL("me", 128, 128), Facebook.HttpMethod.GET, MyPictureCallback);
			return;
		}
		
		// Stores the returned texture; on error the same 128 by 128 picture request is repeated.
		userImage = result.Texture;
	}
	
	public void Initialize()
	{
		FB.Init(SetInit, OnHideUnity);
	}

	public void FBConnect()
	{
		// Asks for email, publish and likes permissions; user_likes is what the /me/likes checks
		// need.
		if (!FB.IsLoggedIn)
		{
			// Add Basic, Publish
			FB.Login("email,publish_actions,user_likes", this.LoginCallback);
		}
		else
		{
			FbDebug.Log("Already Logged in");
		}
	}
	
	public void FBDisconnect()
	{
		if (FB.IsLoggedIn)
		{
			FB.Logout();
		}
		else
		{
			FbDebug.Log("Already Logged out");
		}
	}

    


    public void FBLikeBBDC()
	{
		// ... the graph api can be used to verify certain conditions:
		// https://developers.facebook.com/docs/graph-api/reference/v2.2/user/likes
		FB.API("/me/likes/"+pageIdBBDC, Facebook.HttpMethod.GET, this.likeBBDCCallback);
	}

	void likeBBDCCallback(FBResult r)
	{
		// check if like is present.
		FbDebug.Log("likeCallback:" + r.Text);
		// The like is detected by the page id appearing anywhere in the response; otherwise the
		// page opens in the Facebook app so the player can like it there.
		if(r.Text.Contains(pageIdBBDC))
		{
			Debug.Log("User likes Betty Boop Dance Card");
			CStats.SetValue(eKey.BOOL_FacebookLikedBBDC, true);
		}
		else
		{
			Application.OpenURL("fb://profile/"+pageIdBBDC);
		}
	}
	
	public void FBLikeFowlMoon()
	{
		// ... the graph api can be used to verify certain conditions:
		// https://developers.facebook.com/docs/graph-api/reference/v2.2/user/likes
		FB.API("/me/likes/"+pageIdFowlMoon, Facebook.HttpMethod.GET, this.likeFowlMoonCallback);
	}
	
	void likeFowlMoonCallback(FBResult r)
	{
		// check if like is present.
		FbDebug.Log("likeCallback:" + r.Text + "Error:" + r.Error);
		// Same check as likeBBDCCallback, for pageIdFowlMoon.
		if(r.Text.Contains(pageIdFowlMoon))
		{
			Debug.Log("User likes Fowl Moon");
			CStats.SetValue(eKey.BOOL_FacebookLikedFowlMoon, true);
		}
		else
		{
			Application.OpenURL("fb://profile/"+pageIdFowlMoon);
		}
	}
	public void FBLikeBettyBoop()
	{
		// ... the graph api can be used to verify certain conditions:
		// https://developers.facebook.com/docs/graph-api/reference/v2.2/user/likes
		FB.API("/me/likes/"+pageIdBettyBoop, Facebook.HttpMethod.GET, this.likeBettyBoopCallback);
	}
	
	void likeBettyBoopCallback(FBResult r)
	{
		// check if like is present.
		FbDebug.Log("likeCallback:" + r.Text + "Error:" + r.Error);
		// Same check as likeBBDCCallback, for pageIdBettyBoop.
		if(r.Text.Contains(pageIdBettyBoop))
		{
			Debug.Log("User likes Betty Boop");
			CStats.SetValue(eKey.BOOL_FacebookLikedBettyBoop, true);
		}
		else
		{
			Application.OpenURL("fb://profile/"+pageIdBettyBoop);
		}
	}

	IEnumerator TakeScreenshot()
	{
		// Reading pixels is only valid once the frame has finished rendering, hence the wait.
		yield return new WaitForEndOfFrame();

		 var width = Screen.width;
		 var height = Screen.height;
		 // A full-screen RGB texture without mipmaps; Apply uploads the read pixels before PNG
		 // encoding.
		 var tex = new Texture2D( width, height, TextureFormat.RGB24, false );
		 // Read screen contents into the texture
		 tex.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
		 tex.Apply();
		
		byte[] screenshot = tex.EncodeToPNG();
		Destroy( tex );
		
		var wwwForm = new WWWForm();
		// The PNG goes in a multipart form field named image, which is posted to the player's
		// photos.
		wwwForm.AddBinaryData("image", screenshot, "BBDCScreengrab.png");

		FB.API("me/photos", Facebook.HttpMethod.POST, OnScreenPostCallback, wwwForm);
	}

	void OnScreenPostCallback(FBResult r)
	{
		FbDebug.Log("Result: " + r.Text);
	}
	
	void OnGUI()
	{
		if (!FB.IsLoggedIn)
		{
		}
		else
		{
			CStats.SetValue(eKey.BOOL_FacebookLoggedIn, true);
		}
	}

	void onInviteClicked()
	{
		
		Facebook.FacebookDelegate appCallback;
		appCallback = this.appRequestCallback;
		// The arguments in order are message, recipient ids, filters, excluded ids, maximum
		// recipients, extra data, title and callback.
		FB.AppRequest(
			"Betty Boop Dance Card rocks! Check it out.",
			null, // all freinds for now?
			string.Empty, // filters
            null,  //	string[] excludeIds,
            default( int? ), //	int? maxRecipients,
            string.Empty,    //	string data,
            "Come Dance With Me!", //	string title,
            appCallback );
	}
	float			lastChallengeSentTime;
	
	void appRequestCallback(FBResult result)
	{
		FbDebug.Log("appRequestCallback");
		if (result != null)
		{
			var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object> ?? new Dictionary<string, object>();
			object obj = 0;
			// A "cancelled" key means the player closed the dialog; a "request" key means it was
			// sent, and its time is recorded.
			if (responseObject.TryGetValue("cancelled", out obj))
			{
				FbDebug.Log("Request cancelled");
			}
			else if (responseObject.TryGetValue("request", out obj))
			{
				// Seconds since startup, unaffected by the time scale.
				lastChallengeSentTime = Time.realtimeSinceStartup;
				FbDebug.Log("Request sent");
			}
		}
	}


	void onScoreClicked()
	{
		// Posts the stored score to /me/scores as the "score" field, then shares it in a feed
		// post.
		var scoreData = new Dictionary<string, string>();
		
		int score = CStats.GetValue(eKey.PERSIST_GAME_PlayerScore, 0); 
		
		scoreData["score"] = score.ToString();
		FB.API("/me/scores", Facebook.HttpMethod.POST, OnScoreCallback, scoreData); 
		ScoreBrag("Has a new High Score of " + score.ToString() );
		
#if UNITY_EDITOR
		// In the editor only: each post raises the stored score by 10.
		score += 10;
		CStats.SetValue(eKey.PERSIST_GAME_PlayerScore, score);
#endif
	}

	void OnScoreCallback(FBResult r)
	{
		FbDebug.Log("Result: " + r.Text);
	}

	void ScoreBrag(string caption)
	{
		FbDebug.Log("ScoreBrag");
	
		string description = caption;
		
		FB.Feed(string.Empty, "https://www.facebook.com/examplegamepage", "Checkout my Betty Boot Dance Card greatness!", description, 
			string.Empty,"http://www.estuimagen.com/imagenes/betty-boop/betty-boop-4497_4497.jpg", 
			string.Empty,string.Empty, string.Empty,string.Empty,null,null);
	}

    public  void FBProgressFeed()
    {
        // Posts only when logged in; with level "1-2" and score 500 the description reads "... 1-2
        // with a score of 500 pts friends! ...".
        if( FB.IsLoggedIn )
        {
            int score  				= CStats.GetValue(eKey.PERSIST_GAME_PlayerScore, 0);
            string levelName = GameManager.Instance.m_LevelToLoad.m_StageName;

			
            FB.Feed(string.Empty, "https://www.facebook.com/examplegamepage", "Checkout my Betty Boot Dance Card greatness!", "Betty Boop Dance Card", 
                "I just Booped " + levelName + " with a score of " + score.ToString() + " pts friends! Can you beat it?", 
			    "http://www.picgifs.com/clip-art/cartoons/betty-boop/clip-art-betty-boop-285051.gif", 
			    string.Empty, string.Empty, string.Empty, string.Empty, null, null);
        }
    }


	void onBragClicked()
	{
		FbDebug.Log("onBragClicked");
	
        // Unlike FBProgressFeed, the level named in the text is fixed at 1-1.
        string s = "I just Booped Level 1-1 with a score of ";
        int score  = CStats.GetValue(eKey.PERSIST_GAME_PlayerScore, 0);
        string description = s + score.ToString() + "pts friends! Can you beat it?";

		
		FB.Feed(string.Empty, "https://www.facebook.com/examplegamepage", "Checkout my Betty Boot Dance Card greatness!", description, 
			string.Empty,"http://www.picgifs.com/clip-art/cartoons/betty-boop/clip-art-betty-boop-285051.gif", 
			string.Empty,string.Empty, string.Empty,string.Empty,null,null);
	}

	void Update()
	{
		// Written every frame while enabled, so a logout clears the flag on the next frame.
		CStats.SetValue(eKey.BOOL_FacebookLoggedIn, FB.IsLoggedIn);
	}
}
