// Stand-in for the Facebook SDK's static FB: a local sign-in. Login signs in the user of
// data/facebook.json; API answers from that file (profile, friends, page likes, picture) as Graph API
// JSON text; posts, feeds and app requests are kept in Sent and logged, and go nowhere.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

public static class FB
{
	/// <summary>One post, feed or app request that was sent.</summary>
	public class Post
	{
		public string Kind;
		public string Path;
		public Dictionary<string, object> Fields;
	}

	/// <summary>Host-facing: everything posted so far, in order.</summary>
	public static List<Post> Sent = new List<Post>();

	static Dictionary<string, object> s_Data;
	static string s_LoadedFrom;
	static int s_NextId = 1;

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }

	public static void Init( InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null )
	{
		// Unlike the real SDK, which calls onInitComplete once its asynchronous setup ends and
		// calls onHideUnity only when its own UI shows or hides, this stub calls onInitComplete at
		// once and then onHideUnity(true).
		IsInitialized = true;
		FbDebug.Log( "FB: initialised" );
		if( onInitComplete != null )
		{
			onInitComplete();
		}
		if( onHideUnity != null )
		{
			onHideUnity( true );
		}
	}

	/// <summary>
	/// Unlike the real SDK, no login dialog is shown: the user comes from the "user" section of
	/// facebook.json, the callback runs before Login returns, and the scope is granted in full as
	/// given.
	/// </summary>
	public static void Login( string scope = "", FacebookDelegate callback = null )
	{
		Dictionary<string, object> user = Section( "user" ) as Dictionary<string, object>;
		FBResult result;
		if( user == null || !user.ContainsKey( "id" ) )
		{
			result = Error( "no local user to sign in" );
		}
		else
		{
			IsLoggedIn = true;
			UserId = user["id"].ToString();
			FbDebug.Log( "FB: signed in " + UserId + " (" + scope + ")" );
			result = new FBResult( Json.Serialize( new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", UserId }, { "granted_scopes", scope } } ) );
		}
		if( callback != null )
		{
			callback( result );
		}
	}

	public static void Logout()
	{
		FbDebug.Log( "FB: signed out " + UserId );
		IsLoggedIn = false;
		UserId = null;
	}

	/// <summary>
	/// The real SDK sends the query to the Graph API and answers later; here Graph answers from
	/// facebook.json before API returns, and only the signed-in user's own object can be read or
	/// posted to.
	/// </summary>
	public static void API( string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null )
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		if( formData != null )
		{
			foreach( KeyValuePair<string, string> pair in formData )
			{
				fields[pair.Key] = pair.Value;
			}
		}
		Answer( callback, Graph( query, method, fields ) );
	}

	public static void API( string query, HttpMethod method, FacebookDelegate callback, WWWForm form )
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		fields["form"] = form != null;
		Answer( callback, Graph( query, method, fields ) );
	}

	/// <summary>
	/// Unlike the real SDK, no feed dialog opens and nothing is posted: the fields are only added
	/// to Sent, and the callback gets a made-up id of the form userId_n.
	/// </summary>
	public static void Feed( string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null )
	{
		if( !IsLoggedIn )
		{
			Answer( callback, Error( "feed needs a signed-in user" ) );
			return;
		}
		Dictionary<string, object> fields = new Dictionary<string, object> {
			{ "to", toId }, { "link", link }, { "name", linkName }, { "caption", linkCaption },
			{ "description", linkDescription }, { "picture", picture }, { "source", mediaSource },
			{ "action_name", actionName }, { "action_link", actionLink }, { "ref", reference } };
		string id = Record( "feed", "me/feed", fields );
		Answer( callback, new FBResult( Json.Serialize( new Dictionary<string, object> { { "id", id } } ) ) );
	}

	/// <summary>Sends to the given ids, or to every friend when TO is null, less the excluded ones.</summary>
	public static void AppRequest( string message, string[] to = null, string filters = "", string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null )
	{
		// The real SDK lets the player choose recipients in a dialog; this stub picks them itself,
		// so a null to sends to every friend in facebook.json, and nothing is delivered.
		if( !IsLoggedIn )
		{
			Answer( callback, Error( "app request needs a signed-in user" ) );
			return;
		}
		IEnumerable<string> recipients = to ?? Friends().Select( f => f["id"].ToString() );
		if( excludeIds != null )
		{
			recipients = recipients.Except( excludeIds );
		}
		if( maxRecipients.HasValue )
		{
			recipients = recipients.Take( maxRecipients.Value );
		}
		List<object> toList = recipients.Cast<object>().ToList();
		Dictionary<string, object> fields = new Dictionary<string, object> {
			{ "message", message }, { "to", toList }, { "filters", filters }, { "data", data }, { "title", title } };
		string id = Record( "apprequest", "apprequests", fields );
		Answer( callback, new FBResult( Json.Serialize( new Dictionary<string, object> { { "request", id }, { "to", toList } } ) ) );
	}

	static void Answer( FacebookDelegate callback, FBResult result )
	{
		if( callback != null )
		{
			callback( result );
		}
	}

	static FBResult Error( string message )
	{
		FbDebug.Log( "FB: " + message );
		string text = Json.Serialize( new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", message }, { "type", "OAuthException" } } } } );
		return new FBResult( text, message );
	}

	static string Record( string kind, string path, Dictionary<string, object> fields )
	{
		Post post = new Post();
		post.Kind = kind;
		post.Path = path;
		post.Fields = fields;
		Sent.Add( post );
		string id = UserId + "_" + ( s_NextId++ );
		FbDebug.Log( "FB: " + kind + " " + path + " " + Json.Serialize( fields ) + " -> " + id );
		return id;
	}

	/// <summary>Answers a Graph API path for the signed-in user from the local data set.</summary>
	static FBResult Graph( string query, HttpMethod method, Dictionary<string, object> fields )
	{
		if( !IsLoggedIn )
		{
			return Error( "an active access token is needed for " + query );
		}
		string path = query;
		string args = string.Empty;
		int q = query.IndexOf( '?' );
		if( q >= 0 )
		{
			path = query.Substring( 0, q );
			args = query.Substring( q + 1 );
		}
		string[] parts = path.Trim( '/' ).Split( '/' );
		if( parts[0] == "me" )
		{
			parts[0] = UserId;
		}
		if( parts[0] != UserId )
		{
			return Error( "unknown object " + parts[0] );
		}
		string edge = parts.Length > 1 ? parts[1] : null;

		if( method == HttpMethod.POST )
		{
			if( edge == "photos" || edge == "scores" || edge == "feed" )
			{
				string id = Record( edge, path, fields );
				object answer = edge == "scores" ? (object)new Dictionary<string, object> { { "success", true } } : new Dictionary<string, object> { { "id", id }, { "post_id", id } };
				return new FBResult( Json.Serialize( answer ) );
			}
			return Error( "cannot post to " + path );
		}

		switch( edge )
		{
		case null:
			return new FBResult( Json.Serialize( Profile( Argument( args, "fields" ) ) ) );
		case "friends":
			return new FBResult( Json.Serialize( EdgeOf( Friends(), Argument( args, "fields" ), int.MaxValue ) ) );
		case "likes":
			List<Dictionary<string, object>> likes = List( "likes" );
			if( parts.Length > 2 )
			{
				likes = likes.FindAll( l => l["id"].ToString() == parts[2] );
			}
			return new FBResult( Json.Serialize( EdgeOf( likes, null, int.MaxValue ) ) );
		case "picture":
			FBResult picture = new FBResult( string.Empty );
			picture.Texture = Picture();
			return picture;
		default:
			return Error( "unknown edge " + path );
		}
	}

	/// <summary>The user's fields that FIELDS names (id and name without it); "friends" may carry .limit(n).fields(a,b).</summary>
	static Dictionary<string, object> Profile( string fields )
	{
		Dictionary<string, object> user = (Dictionary<string, object>)Section( "user" );
		Dictionary<string, object> result = new Dictionary<string, object>();
		foreach( string field in SplitFields( fields ?? "id,name" ) )
		{
			string name = Regex.Match( field, @"^[^.({]*" ).Value;
			if( name == "friends" )
			{
				Match limit = Regex.Match( field, @"\.limit\((\d+)\)" );
				Match sub = Regex.Match( field, @"\.fields\(([^)]*)\)" );
				result[name] = EdgeOf( Friends(), sub.Success ? sub.Groups[1].Value : null, limit.Success ? int.Parse( limit.Groups[1].Value ) : int.MaxValue );
			}
			else if( user.ContainsKey( name ) )
			{
				result[name] = user[name];
			}
		}
		return result;
	}

	static Dictionary<string, object> EdgeOf( List<Dictionary<string, object>> items, string fields, int limit )
	{
		List<object> data = new List<object>();
		foreach( Dictionary<string, object> item in items.Take( limit ) )
		{
			if( fields == null )
			{
				data.Add( item );
				continue;
			}
			Dictionary<string, object> picked = new Dictionary<string, object>();
			foreach( string f in SplitFields( fields ) )
			{
				if( item.ContainsKey( f ) )
				{
					picked[f] = item[f];
				}
			}
			data.Add( picked );
		}
		return new Dictionary<string, object> { { "data", data } };
	}

	/// <summary>Splits a fields list on the commas outside brackets.</summary>
	static List<string> SplitFields( string fields )
	{
		List<string> list = new List<string>();
		int depth = 0, start = 0;
		for( int i = 0; i <= fields.Length; i++ )
		{
			if( i == fields.Length || ( fields[i] == ',' && depth == 0 ) )
			{
				string f = fields.Substring( start, i - start ).Trim();
				if( f.Length > 0 )
				{
					list.Add( f );
				}
				start = i + 1;
			}
			else if( fields[i] == '(' || fields[i] == '{' )
			{
				depth++;
			}
			else if( fields[i] == ')' || fields[i] == '}' )
			{
				depth--;
			}
		}
		return list;
	}

	static string Argument( string args, string name )
	{
		foreach( string pair in args.Split( '&' ) )
		{
			if( pair.StartsWith( name + "=" ) )
			{
				return Uri.UnescapeDataString( pair.Substring( name.Length + 1 ) );
			}
		}
		return null;
	}

	static Texture2D Picture()
	{
		Texture2D texture = new Texture2D( 2, 2 );
		string file = Section( "picture" ) as string;
		if( file != null )
		{
			file = Path.Combine( Path.GetDirectoryName( DataFile ), file );
			if( File.Exists( file ) )
			{
				texture.LoadImage( File.ReadAllBytes( file ) );
			}
		}
		return texture;
	}

	static List<Dictionary<string, object>> Friends()
	{
		return List( "friends" );
	}

	static List<Dictionary<string, object>> List( string name )
	{
		List<object> list = Section( name ) as List<object>;
		return list == null ? new List<Dictionary<string, object>>() : list.OfType<Dictionary<string, object>>().ToList();
	}

	static string DataFile
	{
		get
		{
			string data = Path.GetDirectoryName( Application.streamingAssetsPath.TrimEnd( '/', '\\' ) );
			return Path.Combine( data, "facebook.json" );
		}
	}

	static object Section( string name )
	{
		string file = DataFile;
		if( file != s_LoadedFrom )
		{
			s_LoadedFrom = file;
			s_Data = null;
			try
			{
				s_Data = Json.Deserialize( File.ReadAllText( file ) ) as Dictionary<string, object>;
			}
			catch( IOException e )
			{
				Debug.LogError( "FB: cannot read " + file + ": " + e.Message );
			}
		}
		object value = null;
		if( s_Data != null )
		{
			s_Data.TryGetValue( name, out value );
		}
		return value;
	}
}
