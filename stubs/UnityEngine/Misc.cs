// Stands in for the Unity engine: Debug (to standard output), PlayerPrefs (one file), Input (set by the host),
// Application, Screen, SystemInfo and Handheld.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>One line on standard output per call; newlines inside a message become spaces.</summary>
	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context object is ignored here; Unity uses it to link the console entry to that
		/// object.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("WARNING: ", message); }
		public static void LogWarning(object message, Object context) { Write("WARNING: ", message); }
		public static void LogError(object message) { Write("ERROR: ", message); }
		public static void LogError(object message, Object context) { Write("ERROR: ", message); }
		/// <summary>Also kept in Engine.Exceptions.</summary>
		public static void LogException(Exception exception)
		{
			Engine.Exceptions.Add(exception);
			// Only the first line of the stack trace is printed, while the Unity console keeps the
			// whole trace.
			string where = exception.StackTrace != null ? exception.StackTrace.Split('\n')[0].Trim() : "";
			Write("EXCEPTION: ", exception.GetType().Name + ": " + exception.Message + " " + where);
		}

		static void Write(string prefix, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Out.WriteLine(prefix + text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' '));
		}
	}

	/// <summary>
	/// Kept in one file, playerprefs.txt, in the folder named by the environment variable PLAYERPREFS_DIR
	/// (default: unity-playerprefs under the system temp folder). Loaded at Engine.Reset and at first use;
	/// written by Save (and Engine.Quit). Lines: kind (i, f, s), key, value, tab separated and escaped.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;

		internal static string Folder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "unity-playerprefs") : dir;
			}
		}
		static string FilePath { get { return Path.Combine(Folder, "playerprefs.txt"); } }

		static Dictionary<string, object> Values { get { if (s_Values == null) Load(); return s_Values; } }

		internal static void Load()
		{
			s_Values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), value = Unescape(parts[2]);
				int i;
				float f;
				if (parts[0] == "i" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) s_Values[key] = i;
				else if (parts[0] == "f" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) s_Values[key] = f;
				else if (parts[0] == "s") s_Values[key] = value;
			}
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float fv ? fv.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			Directory.CreateDirectory(Folder);
			File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key ?? "", out v) && v is T t ? t : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key ?? ""] = value; }
		public static void SetFloat(string key, float value) { Values[key ?? ""] = value; }
		/// <summary>A null value is kept as an empty string.</summary>
		public static void SetString(string key, string value) { Values[key ?? ""] = value ?? ""; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return Values.ContainsKey(key ?? ""); }
		public static void DeleteKey(string key) { Values.Remove(key ?? ""); }
		public static void DeleteAll() { Values.Clear(); }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

	public struct LocationInfo
	{
		public float latitude { get; internal set; }
		public float longitude { get; internal set; }
	}

	public class LocationService
	{
		internal bool m_Enabled;
		internal LocationInfo m_Last;
		public bool isEnabledByUser { get { return m_Enabled; } }
		public LocationServiceStatus status { get; private set; }
		public LocationInfo lastData { get { return m_Last; } }
		/// <summary>
		/// The status changes at once, unlike Unity, which reports Initializing for a while before
		/// Running or Failed.
		/// </summary>
		public void Start() { status = m_Enabled ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }
		public void Stop() { status = LocationServiceStatus.Stopped; }
	}

	/// <summary>The host sets the keys, touches, mouse and location through the Host* setters.
	/// GetKeyDown / GetKeyUp are true only in the frame after the key went down / up.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>(), s_PendingUp = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];
		static Vector3 s_Mouse;
		static LocationService s_Location = new LocationService();

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		/// <summary>
		/// A name that KeyFromName doesn't know maps to KeyCode.None, so this returns false, unlike
		/// Unity, which throws an ArgumentException for an unknown key name.
		/// </summary>
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }

		public static Vector3 mousePosition { get { return s_Mouse; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static LocationService location { get { return s_Location; } }

		/// <summary>Key names as Unity spells them: "a", "1", "[1]", "up", "space", "escape", "return", ...</summary>
		static KeyCode KeyFromName(string name)
		{
			name = (name ?? "").ToLowerInvariant();
			if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') return KeyCode.A + (name[0] - 'a');
			if (name.Length == 1 && name[0] >= '0' && name[0] <= '9') return KeyCode.Alpha0 + (name[0] - '0');
			if (name.Length == 3 && name[0] == '[' && name[2] == ']' && char.IsDigit(name[1])) return KeyCode.Keypad0 + (name[1] - '0');
			switch (name)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "space": return KeyCode.Space;
				case "escape": return KeyCode.Escape;
				case "return": return KeyCode.Return;
				case "enter": return KeyCode.KeypadEnter;
				case "backspace": return KeyCode.Backspace;
				case "tab": return KeyCode.Tab;
				case "delete": return KeyCode.Delete;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left alt": return KeyCode.LeftAlt;
				case "right alt": return KeyCode.RightAlt;
				case ".": return KeyCode.Period;
				case "[": return KeyCode.LeftBracket;
				case "]": return KeyCode.RightBracket;
			}
			return KeyCode.None;
		}

		/// <summary>Holds or releases a key; the down / up edge shows in the next frame.</summary>
		public static void HostSetKey(KeyCode key, bool held)
		{
			if (held && s_Held.Add(key)) s_PendingDown.Add(key);
			else if (!held && s_Held.Remove(key)) s_PendingUp.Add(key);
		}

		internal static void BeginFrame()
		{
			s_Down.Clear();
			s_Down.UnionWith(s_PendingDown);
			s_PendingDown.Clear();
			s_Up.Clear();
			s_Up.UnionWith(s_PendingUp);
			s_PendingUp.Clear();
		}

		internal static void HostReset()
		{
			s_Held.Clear();
			s_PendingDown.Clear();
			s_PendingUp.Clear();
			s_Down.Clear();
			s_Up.Clear();
			s_Touches = new Touch[0];
			s_Mouse = Vector3.zero;
			s_Location = new LocationService();
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	/// <summary>
	/// The data folder is GAME_DATA_DIR, else the data/ folder of the first ancestor of the current directory
	/// (then of the program's folder) that has one. GAME_ONLINE=no makes internetReachability NotReachable.
	/// LoadLevel only records the name: the one scene holds everything and nothing is unloaded.
	/// </summary>
	public static class Application
	{
		const RuntimePlatform DefaultPlatform = RuntimePlatform.WindowsEditor;
		static RuntimePlatform s_Platform = DefaultPlatform;
		static NetworkReachability s_Reachability = ReachabilityFromEnvironment();

		public static RuntimePlatform platform { get { return s_Platform; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; private set; } = "";
		public static NetworkReachability internetReachability { get { return s_Reachability; } }

		public static void LoadLevel(string name) { loadedLevelName = name; }
		/// <summary>
		/// Only prints a line and the program keeps running, unlike a Unity player, which shuts
		/// down.
		/// </summary>
		public static void Quit() { Console.Out.WriteLine("Application.Quit()"); }
		/// <summary>
		/// Only prints the URL, unlike Unity, which opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Console.Out.WriteLine("Application.OpenURL(" + url + ")"); }

		public static string dataPath { get { return DataDir; } }
		public static string streamingAssetsPath { get { return Path.Combine(DataDir, "StreamingAssets"); } }
		/// <summary>The PlayerPrefs folder.</summary>
		public static string persistentDataPath { get { Directory.CreateDirectory(PlayerPrefs.Folder); return PlayerPrefs.Folder; } }

		public static void HostSetInternetReachability(NetworkReachability reachability) { s_Reachability = reachability; }

		internal static void HostReset()
		{
			s_Platform = DefaultPlatform;
			s_Reachability = ReachabilityFromEnvironment();
			loadedLevelName = "";
			targetFrameRate = -1;
		}

		static NetworkReachability ReachabilityFromEnvironment()
		{
			string online = Environment.GetEnvironmentVariable("GAME_ONLINE");
			return string.Equals(online, "no", StringComparison.OrdinalIgnoreCase) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		internal static string DataDir
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "data"))) return Path.Combine(d.FullName, "data");
				return Path.Combine(Directory.GetCurrentDirectory(), "data");
			}
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1024 by 768, unlike Unity, which reports the real size of the window or display.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The same fixed string on every machine, unlike Unity, which gives an identifier for the
		/// device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "stand-in-device-0001"; } }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	/// <summary>Movies are only logged.</summary>
	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Console.Out.WriteLine("Handheld.PlayFullScreenMovie(" + path + ")");
			return true;
		}
	}
}
