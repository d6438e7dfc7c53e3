/*
 * Wraps Mixpanel as a single scene instance. Initialize sets the token, a device-based distinct id
 * and super properties once. Every recording method checks m_bDisabled first and then initializes
 * lazily before sending, so events can be recorded before Start has run. While m_bDisabled is true
 * nothing is sent, not even the initialization.
 */
using UnityEngine;
using System.Collections.Generic;

public class CAnalytics : MonoBehaviour 
{
	public bool m_bDisabled = false;

	private static CAnalytics m_Instance;
	public static CAnalytics Instance 
	{
		get{
			// Null until Awake runs, so a call made from another object's Awake may get null.
			if( m_Instance == null )
				Debug.LogError("You must attach this script to a Monobehaviour. Also, don't call it from Awake");
			return m_Instance;
		}
	}
	
	public string m_MixpanelToken;
	
	// Use this for initialization
	void Awake () 
	{
		Debug.Log("CAnalytics has awoken...");
		m_Instance = this;
	}
	
	public bool m_bInitialized = false;
	
	// Use this for initialization
	public void Start () 
	{
		Initialize();
	}
	
	private void SetSuperProperty( string key, object value )
	{
		if( Mixpanel.SuperProperties.ContainsKey( key ) )
		{
			Mixpanel.SuperProperties[key] = value;
		}
		else
		{
			Mixpanel.SuperProperties.Add( key, value );
		}
	}
	
	public void Initialize()
	{
		if( m_bDisabled == true )
			return;
		
		if( m_bInitialized == true )
			return;
		
		// Set before the calls below, so later Start or Record calls skip this block; the Add of
		// resolution below therefore runs once per instance.
		m_bInitialized = true;
		
		Mixpanel.Token = m_MixpanelToken;
		Mixpanel.DistinctID = SystemInfo.deviceUniqueIdentifier.ToString();
		
		SetSuperProperty( "platform", Application.platform.ToString() );
		Mixpanel.SuperProperties.Add("resolution", Screen.width + "x" + Screen.height);
		
		Dictionary <string,object> pDictionary = new Dictionary<string,object>();
		// Sent with $set_once, so Mixpanel keeps the first value recorded for this profile and
		// ignores later ones.
		pDictionary.Add("first_login", System.DateTime.Now.ToString() );
		
		Mixpanel.SendUserProfile("$set_once", pDictionary );
	}
	
	public void RecordEvent( string _eventName, Dictionary <string,object> pDictionary )
	{
		if( m_bDisabled == true )
			return;

		if( !m_bInitialized )
		{
			Initialize(); // if not initalized, initialize.
		}
		
		Mixpanel.SendEvent( _eventName, pDictionary );
	}
	
	public void RecordEvent( string _eventName )
	{
		if( m_bDisabled == true )
			return;

		if( !m_bInitialized )
		{
			Initialize(); // if not initalized, initialize.
		}
		
		Mixpanel.SendEvent( _eventName );
	}
	
	
	/// <summary>
	/// Wraps a single property into a one-entry dictionary; for example RecordEvent("level",
	/// "score", 120) sends {score: 120}.
	/// </summary>
	public void RecordEvent<T>( string _eventName, string propName, T _val  )
	{
		if( m_bDisabled == true )
			return;

		if( !m_bInitialized )
		{
			Initialize(); // if not initalized, initialize.
		}
		
		Dictionary <string,object> pDictionary = new Dictionary<string,object>();
		pDictionary.Add( propName, _val );
		Mixpanel.SendEvent( _eventName, pDictionary );
	}
	
	
	/// <summary>
	/// command is the Mixpanel profile operation, such as $set or $set_once, and it is applied to
	/// this one property.
	/// </summary>
	public void UserProperties( string command, string property, object value )
	{
		if( m_bDisabled == true )
			return;
		
		if( m_bInitialized == false )
		{
			Initialize(); // if not initalized, initialize.
		}
		
		Dictionary <string, object> pDictionary = new Dictionary<string,object>();
		pDictionary.Add(property, value);
		Mixpanel.SendUserProfile( command, pDictionary );
	}
	
	public void RecordSpend( string id, string currency, object amount)
	{
		if( m_bDisabled == true )
			return;
		
		if( m_bInitialized == false )
		{
			Initialize(); // if not initalized, initialize.
		}
		
		Debug.Log("RecordSpend:" + id + " -> " + currency + " -> " + amount);
		
		 // Appended to the profile's $transactions list, which Mixpanel uses for revenue; each
		 // call adds one entry.
		 Dictionary <string,object> pDictionaryTransaction = new Dictionary<string,object>(){
			{"$amount",amount},
			{"item",id}
		};
		
		Dictionary <string,object> pDictionaryAppend = new Dictionary<string,object>(){
			{"$transactions",pDictionaryTransaction}
		};
		
		Mixpanel.SendUserProfile("$append", pDictionaryAppend);
	}
}
