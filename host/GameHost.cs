// The host: builds the scene on an empty engine, runs the frame loop and turns the commands of a
// script into the player's input. Everything it prints, Debug output included, goes through one
// writer, so Run can hand back what a script printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public class GameHost
{
	readonly HostWriter m_Out;
	public readonly Scene Scene = new Scene();
	public bool HasQuit { get; private set; }

	/// <summary>
	/// Builds the scene: an empty engine (PlayerPrefs from PLAYERPREFS_DIR) and the scene's objects.
	/// What the host prints is kept, and also written to echo when one is given.
	/// </summary>
	public GameHost(TextWriter echo = null)
	{
		m_Out = new HostWriter(echo);
		// Debug writes to standard output
		Console.SetOut(m_Out);
		ResetStatics();
		Engine.Reset();
		Scene.Build();
		LoadedLevel();
	}

	/// <summary>
	/// A new start of the program: the static fields of the game and the plug-ins left by an earlier
	/// host in this process are emptied (collections) or set back to their defaults.
	/// </summary>
	static void ResetStatics()
	{
		foreach (Type type in new[] { typeof(GameManager), typeof(EasyTouch) })
		{
			foreach (Type t in type.Assembly.GetTypes())
			{
				if (t.Namespace == "UnityEngine" || t.ContainsGenericParameters)
				{
					continue;
				}
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsLiteral)
					{
						continue;
					}
					object value = f.GetValue(null);
					if (value is System.Collections.IDictionary dictionary)
					{
						dictionary.Clear();
					}
					else if (value is Array array)
					{
						Array.Clear(array);
					}
					else if (value is System.Collections.IList list)
					{
						list.Clear();
					}
					else if (!f.IsInitOnly)
					{
						f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
					}
				}
			}
		}
	}

	/// <summary>
	/// Application.LoadLevel only records the name: the scene then shows that level's screens.
	/// </summary>
	void LoadedLevel()
	{
		string level = Application.loadedLevelName;
		if (!string.IsNullOrEmpty(level))
		{
			Application.LoadLevel("");
			Scene.LoadLevel(level);
		}
	}

	public TextWriter Out { get { return m_Out; } }

	/// <summary>
	/// Runs the commands of a script, one a line, and returns what they printed.
	/// </summary>
	public string Run(string script)
	{
		int start = m_Out.Length;
		foreach (string line in script.Split('\n'))
		{
			if (HasQuit)
			{
				break;
			}
			Execute(line);
		}
		return m_Out.Text(start);
	}

	/// <summary>
	/// Runs one command line; `#` starts a comment.
	/// </summary>
	public void Execute(string line)
	{
		int hash = line.IndexOf('#');
		if (hash >= 0)
		{
			line = line.Substring(0, hash);
		}
		List<string> args = Split(line.Trim());
		if (args.Count == 0 || HasQuit)
		{
			return;
		}
		m_Out.WriteLine("> " + line.Trim());
		try
		{
			Command(args[0].ToLowerInvariant(), args);
		}
		catch (HostError e)
		{
			m_Out.WriteLine("error: " + e.Message);
		}
		LoadedLevel();
	}

	class HostError : Exception
	{
		public HostError(string message) : base(message) { }
	}

	void Command(string name, List<string> a)
	{
		switch (name)
		{
			case "wait": Frames(FramesFor(Float(a, 1))); break;
			case "frames": Frames((int)Float(a, 1)); break;
			case "click": Find(Arg(a, 1)).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); break;
			case "press": Find(Arg(a, 1)).SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver); break;
			case "release": Find(Arg(a, 1)).SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver); break;
			case "drag": Find(Arg(a, 1)).SendMessage("OnDrag", new Vector2(Float(a, 2), Float(a, 3)), SendMessageOptions.DontRequireReceiver); break;
			case "drop": Find(Arg(a, 2)).SendMessage("OnDrop", Find(Arg(a, 1)), SendMessageOptions.DontRequireReceiver); break;
			case "doubleclick": Find(Arg(a, 1)).SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver); break;
			case "hover": Find(Arg(a, 1)).SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver); break;
			case "select": Component<UIPopupList>(Arg(a, 1)).value = Arg(a, 2); break;
			case "toggle":
				{
					UIToggle toggle = Component<UIToggle>(Arg(a, 1));
					toggle.value = !toggle.value;
				}
				break;
			case "input":
				{
					UIInput input = Component<UIInput>(Arg(a, 1));
					input.value = a.Count > 2 ? a[2] : "";
					input.Submit();
				}
				break;
			case "touch": Touch(Find(Arg(a, 1)), a.Count > 2 ? Float(a, 2) : 0); break;
			case "swipe": Swipe(Find(Arg(a, 1)), Arg(a, 2)); break;
			case "doubletap":
				EasyTouch.Raise(EasyTouch.eEvent.DoubleTap, Gesture(Find(Arg(a, 1))));
				break;
			case "key": Key(Arg(a, 1), a.Count > 2 ? Float(a, 2) : 0); break;
			case "gui":
				GUI.HostPress(Arg(a, 1));
				Frames(1);
				break;
			case "guitext":
				GUI.HostType(Arg(a, 1), Arg(a, 2));
				Frames(1);
				break;
			case "file": FilePicker.selectedFile = Arg(a, 1); break;
			case "online":
				Application.HostSetInternetReachability(Arg(a, 1) == "no"
					? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork);
				break;
			case "show": Show(); break;
			case "stat": Stat(Arg(a, 1)); break;
			case "pause": Engine.Pause(true); break;
			case "resume": Engine.Pause(false); break;
			case "quit":
				Engine.Quit();
				HasQuit = true;
				break;
			default: throw new HostError("unknown command '" + name + "'");
		}
	}

	// ------------------------------------------------------------------ time

	static int FramesFor(float seconds)
	{
		return Math.Max(1, (int)Math.Ceiling(seconds / Engine.Step - 1e-4));
	}

	/// <summary>
	/// Runs frames; after each, the designer's markers get the names a player uses.
	/// </summary>
	void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Frame();
			LoadedLevel();
			NameDesignerMarkers();
		}
	}

	/// <summary>
	/// In the designer, the markers on screen are named by their place in the track:
	/// Note_LANE_ROW for notes, Event_ROW for the event line's slots.
	/// </summary>
	void NameDesignerMarkers()
	{
		GameManager game = GameManager.Instance;
		if (!game || !game.IsDesignerMode())
		{
			return;
		}
		CTrackManager track = game.GetTrackManager();
		CTrackSeqData data = track ? track.GetActiveTrack() : null;
		if (!data)
		{
			return;
		}
		float bps = data.GetBPS();
		foreach (List<CBaseMarker> list in new[] { track.m_NoteMarkersInPlay, track.m_BlankMarkersInPlay, track.m_EventMarkersInPlay })
		{
			foreach (CBaseMarker marker in list)
			{
				if (marker && marker.GetComponent<CDesignerMarker>())
				{
					int row = (int)Math.Floor(marker.m_TrackTime * bps + 1e-3);
					marker.gameObject.name = marker.m_Track < 0 ? "Event_" + row : "Note_" + marker.m_Track + "_" + row;
				}
			}
		}
	}

	// ------------------------------------------------------------------ touches and keys

	static Gesture Gesture(GameObject go)
	{
		Gesture g = new Gesture();
		g.fingerIndex = 0;
		g.pickObject = go;
		g.position = ScreenPosition(go);
		return g;
	}

	/// <summary>
	/// Where the object is on the screen: screen pixels are world x,y.
	/// </summary>
	static Vector2 ScreenPosition(GameObject go)
	{
		Vector3 p = go.transform.position;
		return new Vector2(p.x, p.y);
	}

	/// <summary>
	/// Touch start on the object, touch down each frame held (at least one), touch up.
	/// </summary>
	void Touch(GameObject go, float seconds)
	{
		EasyTouch.Raise(EasyTouch.eEvent.TouchStart, Gesture(go));
		int frames = FramesFor(seconds);
		for (int i = 0; i < frames; i++)
		{
			Frames(1);
			EasyTouch.Raise(EasyTouch.eEvent.TouchDown, Gesture(go));
		}
		EasyTouch.Raise(EasyTouch.eEvent.TouchUp, Gesture(go));
	}

	static readonly Dictionary<string, Vector2> s_Directions = new Dictionary<string, Vector2>
	{
		{ "right", new Vector2(100, 0) }, { "left", new Vector2(-100, 0) },
		{ "up", new Vector2(0, 100) }, { "down", new Vector2(0, -100) },
		{ "upright", new Vector2(70, 70) }, { "upleft", new Vector2(-70, 70) },
		{ "downright", new Vector2(70, -70) }, { "downleft", new Vector2(-70, -70) },
	};

	/// <summary>
	/// A finger that starts on the object and moves 100 pixels that way before it lifts.
	/// </summary>
	void Swipe(GameObject go, string direction)
	{
		Vector2 v;
		if (!s_Directions.TryGetValue(direction.ToLowerInvariant(), out v))
		{
			throw new HostError("swipe: direction is up, down, left, right, upright, upleft, downright or downleft");
		}
		EasyTouch.Raise(EasyTouch.eEvent.TouchStart, Gesture(go));
		Frames(1);
		Gesture drag = Gesture(go);
		drag.swipeVector = v * 0.5f;
		EasyTouch.Raise(EasyTouch.eEvent.Drag, drag);
		Frames(1);
		Gesture end = Gesture(go);
		end.swipeVector = v;
		EasyTouch.Raise(EasyTouch.eEvent.DragEnd, end);
		EasyTouch.Raise(EasyTouch.eEvent.SwipeEnd, end);
		EasyTouch.Raise(EasyTouch.eEvent.TouchUp, end);
	}

	void Key(string name, float seconds)
	{
		KeyCode code;
		if (!Enum.TryParse(name, true, out code))
		{
			throw new HostError("no key '" + name + "'");
		}
		Input.HostSetKey(code, true);
		Frames(FramesFor(seconds));
		Input.HostSetKey(code, false);
	}

	// ------------------------------------------------------------------ show

	static bool IsScreen(string name)
	{
		return name.StartsWith("SCREEN_", StringComparison.Ordinal) || name.StartsWith("Panel_", StringComparison.Ordinal);
	}

	/// <summary>
	/// The active screens, the text of every active label, the IMGUI labels drawn in the last frame,
	/// and the stats that are set.
	/// </summary>
	void Show()
	{
		List<string> screens = new List<string>();
		StringBuilder labels = new StringBuilder();
		foreach (GameObject go in Engine.AllObjects)
		{
			if (!go.activeInHierarchy)
			{
				continue;
			}
			if (IsScreen(go.name))
			{
				screens.Add(go.name);
			}
			UILabel label = go.GetComponent<UILabel>();
			if (label && label.enabled && !string.IsNullOrEmpty(label.text))
			{
				Transform parent = go.transform.parent;
				string owner = go.name == "Label" && parent ? parent.name : go.name;
				labels.Append("  " + owner + ": " + label.text + "\n");
			}
		}
		m_Out.WriteLine("screens: " + string.Join(", ", screens));
		m_Out.Write("labels:\n" + labels);
		if (GUI.HostLabels.Count > 0)
		{
			m_Out.WriteLine("gui labels:");
			foreach (string text in GUI.HostLabels)
			{
				m_Out.WriteLine("  " + text);
			}
		}
		m_Out.WriteLine("stats:");
		foreach (eKey key in Enum.GetValues(typeof(eKey)))
		{
			string value = CStats.GetValue(key, (string)null);
			if (value != null)
			{
				m_Out.WriteLine("  " + key + " = " + value);
			}
		}
	}

	void Stat(string name)
	{
		eKey key;
		if (!Enum.TryParse(name, out key))
		{
			throw new HostError("no stat '" + name + "'");
		}
		m_Out.WriteLine(key + " = " + (CStats.GetValue(key, (string)null) ?? "(unset)"));
	}

	// ------------------------------------------------------------------ arguments

	/// <summary>
	/// The active object of that name.
	/// </summary>
	public static GameObject FindActive(string name)
	{
		foreach (GameObject go in Engine.AllObjects)
		{
			if (go.name == name && go.activeInHierarchy)
			{
				return go;
			}
		}
		return null;
	}

	GameObject Find(string name)
	{
		GameObject go = FindActive(name);
		if (!go)
		{
			throw new HostError("no active object '" + name + "'");
		}
		return go;
	}

	T Component<T>(string name) where T : Component
	{
		T c = Find(name).GetComponent<T>();
		if (!c)
		{
			throw new HostError("'" + name + "' has no " + typeof(T).Name);
		}
		return c;
	}

	static string Arg(List<string> a, int i)
	{
		if (i >= a.Count)
		{
			throw new HostError(a[0] + ": missing argument");
		}
		return a[i];
	}

	static float Float(List<string> a, int i)
	{
		float f;
		if (!float.TryParse(Arg(a, i), NumberStyles.Float, CultureInfo.InvariantCulture, out f))
		{
			throw new HostError(a[0] + ": '" + a[i] + "' is not a number");
		}
		return f;
	}

	/// <summary>
	/// Words, or "quoted text" as one word.
	/// </summary>
	static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char c in line)
		{
			if (c == '"')
			{
				quoted = !quoted;
				word = word ?? new StringBuilder();
			}
			else if (char.IsWhiteSpace(c) && !quoted)
			{
				if (word != null)
				{
					words.Add(word.ToString());
					word = null;
				}
			}
			else
			{
				(word = word ?? new StringBuilder()).Append(c);
			}
		}
		if (word != null)
		{
			words.Add(word.ToString());
		}
		return words;
	}
}

/// <summary>
/// Keeps all the host printed and echoes it to another writer.
/// </summary>
class HostWriter : TextWriter
{
	readonly StringBuilder m_Text = new StringBuilder();
	readonly TextWriter m_Echo;

	public HostWriter(TextWriter echo)
	{
		m_Echo = echo;
	}

	public override Encoding Encoding { get { return Encoding.UTF8; } }
	public int Length { get { return m_Text.Length; } }
	public string Text(int start) { return m_Text.ToString(start, m_Text.Length - start); }

	public override void Write(char value)
	{
		m_Text.Append(value);
		if (m_Echo != null)
		{
			m_Echo.Write(value);
		}
	}

	public override void Write(string value)
	{
		m_Text.Append(value);
		if (m_Echo != null)
		{
			m_Echo.Write(value);
		}
	}
}
