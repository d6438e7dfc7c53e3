// Stand-in for the Facebook SDK's small types: Facebook.HttpMethod, the delegates, FBResult and FbDebug.
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE,
	}

	public delegate void FacebookDelegate( FBResult result );
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate( bool isUnityShown );
}

/// <summary>The answer to an FB call: JSON text, an error, or a picture.</summary>
public class FBResult
{
	public FBResult( string text, string error = null )
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	/// <summary>Null when the call succeeded.</summary>
	public string Error { get; private set; }
	public Texture2D Texture { get; set; }
}

public static class FbDebug
{
	public static void Log( string msg )
	{
		Debug.Log( msg );
	}

	public static void Error( string msg )
	{
		Debug.LogError( msg );
	}
}
