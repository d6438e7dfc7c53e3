using UnityEngine;

/// <summary>
/// Small helpers shared by the card viewers, the store and the HUD clock.
/// </summary>
public static class CTools
{
	/// <summary>
	/// True when running on an iPhone or iPad (the card viewers then read "IPHONE_" files).
	/// </summary>
	public static bool iPhoneDevice()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	/// <summary>
	/// The streaming assets folder as a URL for WWW: callers only load paths that hold "://".
	/// A path that already is a URL (Android's jar:file://) is returned as it is.
	/// </summary>
	public static string GetStreamingAssetsPath()
	{
		string path = Application.streamingAssetsPath;
		if (path.Contains("://"))
		{
			return path;
		}
		return "file://" + path;
	}

	/// <summary>
	/// Returns a new w x h texture holding src resampled (nearest pixel); src is left alone, so the
	/// caller may destroy it.
	/// </summary>
	public static Texture2D ScaleTexture(Texture2D src, int w, int h)
	{
		Texture2D result = new Texture2D(w, h);
		Color[] srcPixels = src.GetPixels();
		Color[] pixels = new Color[w * h];
		for (int y = 0; y < h; y++)
		{
			int srcY = y * src.height / h;
			for (int x = 0; x < w; x++)
			{
				pixels[y * w + x] = srcPixels[srcY * src.width + x * src.width / w];
			}
		}
		result.SetPixels(pixels);
		result.Apply();
		return result;
	}

	/// <summary>
	/// True when the device can reach the network (carrier data or wifi).
	/// </summary>
	public static bool CheckForInternetConnection()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// Seconds as a clock text "m:ss" for the HUD, e.g. 75.4 gives "1:15". Times before 0 (the
	/// lead-in) show as "0:00".
	/// </summary>
	public static string TimeFromFloat(float seconds)
	{
		int total = (int)System.Math.Max(0.0, System.Math.Floor(seconds));
		return (total / 60).ToString() + ":" + (total % 60).ToString("00");
	}
}
