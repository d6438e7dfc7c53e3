// Stand-in for the FBUtil helper that comes with the Facebook SDK's samples: reads the Graph API
// answer to /me with friends, and forms picture paths.
using System.Collections.Generic;
using Facebook.MiniJSON;

public static class FBUtil
{
	/// <summary>The answer's own plain fields (id, first_name, ...), as text.</summary>
	public static Dictionary<string, string> DeserializeJSONProfile( string response )
	{
		Dictionary<string, string> profile = new Dictionary<string, string>();
		Dictionary<string, object> answer = Json.Deserialize( response ) as Dictionary<string, object>;
		if( answer != null )
		{
			foreach( KeyValuePair<string, object> pair in answer )
			{
				if( pair.Value != null && !( pair.Value is Dictionary<string, object> ) && !( pair.Value is List<object> ) )
				{
					profile[pair.Key] = pair.Value.ToString();
				}
			}
		}
		return profile;
	}

	/// <summary>The friends of the answer (friends.data), each a Dictionary&lt;string,object&gt;.</summary>
	public static List<object> DeserializeJSONFriends( string response )
	{
		Dictionary<string, object> answer = Json.Deserialize( response ) as Dictionary<string, object>;
		object friends;
		if( answer != null && answer.TryGetValue( "friends", out friends ) )
		{
			Dictionary<string, object> edge = friends as Dictionary<string, object>;
			object data;
			if( edge != null && edge.TryGetValue( "data", out data ) && data is List<object> )
			{
				return (List<object>)data;
			}
		}
		return new List<object>();
	}

	/// <summary>The Graph API path of a user's picture, which FB.API answers with a texture.</summary>
	public static string GetPictureURL( string facebookID, int? width = null, int? height = null, string type = null )
	{
		string url = "/" + facebookID + "/picture";
		string query = string.Empty;
		if( width.HasValue )
		{
			query += "&width=" + width.Value;
		}
		if( height.HasValue )
		{
			query += "&height=" + height.Value;
		}
		if( type != null )
		{
			query += "&type=" + type;
		}
		return query.Length > 0 ? url + "?" + query.Substring( 1 ) : url;
	}
}
