using System.Globalization;
using UnityEngine;
using Xunit;

public class SlipsTests : IDisposable
{
	readonly string m_Prefs;
	const string ToMainMenu = "wait 4.2\nclick SCREEN_Boot\nwait 0.2\nclick Button_Continue\nwait 0.2\n";

	public SlipsTests()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		m_Prefs = Path.Combine(Path.GetTempPath(), "slips_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(m_Prefs);
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", m_Prefs);
	}

	public void Dispose()
	{
		try { Directory.Delete(m_Prefs, true); } catch (IOException) { }
	}

	[Fact]
	public void Probe()
	{
		GameHost host = new GameHost();
		host.Run("wait 4.2\nclick SCREEN_Boot\nwait 0.2\nclick Button_Continue\nwait 0.2\nclick Button_Scratchcard\nwait 0.3\nselect Popup_Prize PRIZE_1000_COINS\nclick Button_Scratch\nclick Button_CollectPrizes\nwait 0.3\nclick Button_Collect\nwait 0.1\nclick Button_Back\nwait 0.2\nclick Button_Store\nwait 0.3");
		CAchievementManager m = GameManager.Instance.GetComponent<CAchievementManager>();
		Console.Error.WriteLine("before: c6=" + CCardManager.Instance.m_AllCards[5].m_Count + " a6=" + m.m_Achievements.First(a => a.m_Id == 6).IsCompleted());
		string log = host.Run("toggle Tab_StoreClothing\nwait 0.1\nclick Buy_game.clothing.outfit01.igc.250\nwait 0.5");
		Console.Error.WriteLine("after: c6=" + CCardManager.Instance.m_AllCards[5].m_Count + " a6=" + m.m_Achievements.First(a => a.m_Id == 6).IsCompleted() + " owned=" + IAPManager.Instance.DoWeOwnThisItem("game.clothing.outfit01.igc.250"));
		File.WriteAllText("/tmp/slips/probe.log", log);
	}
}
