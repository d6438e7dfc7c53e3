using System.Globalization;
using UnityEngine;

/// <summary>
/// What the tests that drive the host share: each test starts with its own PlayerPrefs folder, and
/// reads what the player sees (screens, labels, stats).
/// </summary>
public abstract class HostTestBase : IDisposable
{
	protected readonly string m_Prefs;

	// First start: the init screen, the boot screen (clicked), the new-day panel, the main menu
	protected const string ToMainMenu = "wait 4.2\nclick SCREEN_Boot\nwait 0.2\nclick Button_Continue\nwait 0.2\n";
	// Stage select, with the once-per-device help page closed
	protected const string ToStageSelect = ToMainMenu + "click Button_Play\nwait 0.2\nclick Button_HelpExit\n";

	protected HostTestBase()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		m_Prefs = Path.Combine(Path.GetTempPath(), "hosttest_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(m_Prefs);
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", m_Prefs);
	}

	public void Dispose()
	{
		try { Directory.Delete(m_Prefs, true); } catch (IOException) { }
	}

	protected static GameHost Start(string script)
	{
		GameHost host = new GameHost();
		host.Run(script);
		return host;
	}

	protected static bool Active(string name)
	{
		return GameHost.FindActive(name) != null;
	}

	/// <summary>
	/// The text of the active label NAME, or of the caption (child "Label") of the button or card NAME.
	/// </summary>
	protected static string Text(string name)
	{
		GameObject go = GameHost.FindActive(name);
		if (!go)
		{
			return null;
		}
		UILabel label = go.GetComponent<UILabel>() ?? go.transform.Find("Label").GetComponent<UILabel>();
		return label.text;
	}

	protected static List<string> Screens(GameHost host)
	{
		string line = host.Run("show").Split('\n').First(l => l.StartsWith("screens:"));
		return line.Substring("screens:".Length).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
	}

	protected static float Stat(GameHost host, eKey key)
	{
		string line = host.Run("stat " + key).Split('\n').First(l => l.StartsWith(key + " = "));
		return float.Parse(line.Substring(key.ToString().Length + 3), CultureInfo.InvariantCulture);
	}

	protected static CCard Card(int id)
	{
		return CCardManager.Instance.m_AllCards[id - 1];
	}
}
