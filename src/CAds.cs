/*
 * Holds the Chartboost ad set-up as a single instance reachable through Instance. Initialize
 * starts the SDK with the Android id and signature, pause and disable events are passed on to the
 * SDK, and each frame Escape is first offered to Chartboost.
 */
using UnityEngine;

using Chartboost;

public class CAds : MonoBehaviour
{
	public bool m_bAdsDisabled = false;

	private static CAds m_Instance;
	public static CAds Instance 
	{
		get{
			if( m_Instance == null )
				Debug.LogError("You must attach this script to a Monobehaviour. Also, don't call it from Awake");
			return m_Instance;
		}
	}
	
	public string m_AppId;
	
	public string m_AppSignature;
	
	public string m_AndroidAppId;
	
	public string m_AndroidAppSignature;

	// Use this for initialization
	void Awake () 
	{
		Debug.Log("CAds has awoken...");
		
		m_Instance = this;
		// Overrides any inspector value, so ShowFullScreenInterstitial returns at once from then
		// on.
		m_bAdsDisabled = true;
	}
	
	void OnApplicationPause( bool paused )
	{
		CBBinding.pause( paused );
	}
	
	private void OnDisable()
	{
		CBBinding.destroy();
	}
	
	
	public void Update()
	{
        if ( Input.GetKeyUp( KeyCode.Escape ) )
        {
            // When Chartboost handles the back press, this frame's work ends here.
            if ( CBBinding.onBackPressed() )
            {
                return;
            }
        }
    }
	
	public void Initialize()
	{
		Debug.Log("CAds::Initialize");
		
		Debug.Log("CHARTBOOST::Init()");
		CBBinding.init(m_AndroidAppId,m_AndroidAppSignature);
	}
	
	// call this when you want to show ad
	public void ShowFullScreenInterstitial()
	{
		if( m_bAdsDisabled == true )
		{
			return;
		}
		
		Debug.Log("CHARTBOOST::ShowFullScreenInterstial()");
	}
}
