// Stand-in for the Mixpanel analytics plug-in: nothing leaves the machine; every event and profile
// update is kept in Sent and logged.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class Mixpanel
{
	/// <summary>One event ("event") or profile update ("profile") that was sent.</summary>
	public class Record
	{
		public string Kind;
		public string Name;
		public Dictionary<string, object> Properties;
	}

	public static string Token;
	public static string DistinctID;
	public static Dictionary<string, object> SuperProperties = new Dictionary<string, object>();
	/// <summary>Host-facing: everything sent so far, in order.</summary>
	public static List<Record> Sent = new List<Record>();

	/// <summary>The event carries the super properties, the token and the distinct id.</summary>
	public static void SendEvent( string eventName, Dictionary<string, object> properties = null )
	{
		Dictionary<string, object> all = new Dictionary<string, object>( SuperProperties );
		if( properties != null )
		{
			foreach( KeyValuePair<string, object> pair in properties )
			{
				all[pair.Key] = pair.Value;
			}
		}
		all["token"] = Token;
		all["distinct_id"] = DistinctID;
		Send( "event", eventName, all );
	}

	/// <summary>OPERATION is a profile operation such as $set, $set_once, $add or $append.</summary>
	public static void SendUserProfile( string operation, Dictionary<string, object> properties )
	{
		Send( "profile", operation, new Dictionary<string, object>( properties ) );
	}

	static void Send( string kind, string name, Dictionary<string, object> properties )
	{
		Record record = new Record();
		record.Kind = kind;
		record.Name = name;
		record.Properties = properties;
		Sent.Add( record );
		string json;
		try
		{
			json = JsonSerializer.Serialize( properties );
		}
		catch( System.Exception )
		{
			json = properties.Count + " properties";
		}
		Debug.Log( "Mixpanel " + kind + " " + name + " " + json );
	}
}
