// Stand-in for the Chartboost ad plug-in's CBBinding: no ads are shown here; each call is logged.
using UnityEngine;

namespace Chartboost
{
	public static class CBBinding
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsPaused { get; private set; }

		public static void init( string appId, string appSignature )
		{
			IsInitialized = true;
			Debug.Log( "Chartboost: init " + appId );
		}

		public static void pause( bool paused )
		{
			IsPaused = paused;
			Debug.Log( "Chartboost: pause " + paused );
		}

		public static void destroy()
		{
			IsInitialized = false;
			Debug.Log( "Chartboost: destroy" );
		}

		/// <summary>True when an ad took the back press; no ad is ever on screen, so false.</summary>
		public static bool onBackPressed()
		{
			Debug.Log( "Chartboost: back pressed, no ad to close" );
			return false;
		}
	}
}
