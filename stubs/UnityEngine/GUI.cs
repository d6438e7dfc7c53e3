// Stands in for the Unity engine: the immediate-mode GUI (GUI, GUILayout) as far as the scripts call it.
// Nothing is drawn: labels are recorded, and buttons and text fields answer what the host pressed or typed.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public string name = "";
	}

	public class GUISkin
	{
		readonly Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>();
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			if (!m_Styles.TryGetValue(styleName ?? "", out s)) m_Styles[styleName ?? ""] = s = new GUIStyle { name = styleName };
			return s;
		}
	}

	public sealed class GUILayoutOption { internal GUILayoutOption() { } }

	/// <summary>
	/// HostPress(label) makes the button with that caption return true in the next frame's OnGUI;
	/// HostType(label, text) makes the text field drawn after the label with that text return the text
	/// in the next frame's OnGUI. Both are dropped after that OnGUI pass. HostLabels holds the labels
	/// drawn during the last OnGUI pass.
	/// </summary>
	public static class GUI
	{
		static readonly HashSet<string> s_Pressed = new HashSet<string>();
		static readonly Dictionary<string, string> s_Typed = new Dictionary<string, string>();
		static string s_LastLabel;
		public static readonly List<string> HostLabels = new List<string>();

		public static GUISkin skin { get; set; } = new GUISkin();

		public static void HostPress(string label) { s_Pressed.Add(label ?? ""); }
		public static void HostType(string label, string text) { s_Typed[label ?? ""] = text ?? ""; }

		internal static void Label(string text)
		{
			HostLabels.Add(text);
			s_LastLabel = text;
		}
		internal static bool Button(string text) { return s_Pressed.Remove(text ?? ""); }
		internal static string Field(string text)
		{
			string typed;
			if (s_LastLabel != null && s_Typed.TryGetValue(s_LastLabel, out typed))
			{
				s_Typed.Remove(s_LastLabel);
				return typed;
			}
			return text;
		}

		internal static void BeginFrame()
		{
			HostLabels.Clear();
			s_LastLabel = null;
		}
		internal static void EndFrame()
		{
			s_Pressed.Clear();
			s_Typed.Clear();
		}
		internal static void HostReset()
		{
			BeginFrame();
			EndFrame();
			skin = new GUISkin();
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
		public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) { return GUI.Field(password); }

		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
	}
}
