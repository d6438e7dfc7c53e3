using UnityEngine;
using Xunit;

/// <summary>
/// The finds of issue 19 in the menus and services, through the host's scene and commands; the
/// widgets no screen carries in the state given are made as a scene would hold them.
/// </summary>
public class MenuFindsTests : HostTestBase
{
	const string ToOptions = ToMainMenu + "click Button_Options\nwait 0.2\n";

	/// <summary>
	/// An object as a scene holds it: its components are all there, with their inspector values set,
	/// before it is first switched on.
	/// </summary>
	static T Made<T>(GameObject go, System.Action<T> set = null) where T : Component
	{
		go.SetActive(false);
		T component = go.AddComponent<T>();
		set?.Invoke(component);
		go.SetActive(true);
		return component;
	}

	// ------------------------------------------------------------------ achievements

	[Fact]
	public void AchievementSoundPlaysOnceForEachUnlockShown()
	{
		// the critic's overlay is up when the trailer unlocks; the trailer waits for it, then shows
		GameHost host = Start(ToOptions + "click Button_RateApp\nwait 0.2\nclick Button_Back\nwait 0.2\nclick Button_Social\nwait 0.3\nclick Button_Trailer");
		Assert.Contains("Completed Achievement(GAME CENTER):4", host.Run("wait 3"));
		Assert.Equal(1, GameObject.Find("_MasterAudio").transform.Find("SFXAchievement").childCount);
	}

	// ------------------------------------------------------------------ stat widgets

	[Fact]
	public void LabelsAreFilledOnTheirFirstEnable()
	{
		Start(ToMainMenu);
		GameObject bpm = new GameObject("Label_TestBPM");
		bpm.AddComponent<UILabel>();
		Made<CGetBPM>(bpm);
		Assert.Equal(((int)GameManager.Instance.GetTrackManager().GetBPM()).ToString(), bpm.GetComponent<UILabel>().text);

		CStats.SetValue(eKey.INBOX_MESSAGE_COUNT, 7);
		GameObject inbox = new GameObject("Label_TestInbox");
		inbox.AddComponent<UILabel>();
		Made<CStatReference>(inbox, stat =>
		{
			stat.m_ReferenceStatName = eKey.INBOX_MESSAGE_COUNT;
			stat.m_Type = eSTAT_TYPES.INTEGER;
			stat.m_bGetOnlyOnInit = true;
		});
		Assert.Equal("7", inbox.GetComponent<UILabel>().text);
	}

	[Fact]
	public void StatSliderKeepsItsStatAndShowsItsPlaceInTheRange()
	{
		GameHost host = Start(ToMainMenu);
		CStats.SetValue(eKey.DESIGNER_MIN_BPS, 10f);
		CStats.SetValue(eKey.DESIGNER_BPS, 30f);
		CStats.SetValue(eKey.DESIGNER_MAX_BPS, 110f);
		GameObject go = new GameObject("Slider_TestSpeed");
		go.AddComponent<UISlider>();
		Made<CSliderStatReference>(go, slider =>
		{
			slider.m_MinStatName = eKey.DESIGNER_MIN_BPS;
			slider.m_CurrentStatName = eKey.DESIGNER_BPS;
			slider.m_MaxStatName = eKey.DESIGNER_MAX_BPS;
		});
		host.Run("frames 60");
		Assert.Equal(30f, Stat(host, eKey.DESIGNER_BPS));
		Assert.Equal(0.2f, go.GetComponent<UISlider>().value, 3);
	}

	// ------------------------------------------------------------------ timers

	[Fact]
	public void TimerToolsStartInASceneWithoutAPauseController()
	{
		// an empty scene
		Engine.Reset();
		GameObject go = new GameObject("Timers");
		go.AddComponent<SWP_TimedGameObject>();
		Made<CTimerTools>(go);
		Assert.Empty(Engine.Exceptions);
		Assert.Null(go.GetComponent<CTimerTools>().m_PauseController);
	}

	// ------------------------------------------------------------------ session

	[Fact]
	public void TheTKeyKeepsTheSessionTimes()
	{
		Start(ToMainMenu + "pause\nresume\nkey T");
		Assert.True(PlayerPrefs.HasKey("TIME_FirstSessionTime"));
		Assert.True(PlayerPrefs.HasKey("TIME_PreviousSessionEndTime"));
	}

	// ------------------------------------------------------------------ social

	[Fact]
	public void PostingTheScoreLeavesItAsItIs()
	{
		GameHost host = Start(ToMainMenu + "click Button_Social\nwait 0.3\nclick Button_PostScore\nclick Button_PostScore");
		Assert.Equal(0f, Stat(host, eKey.PERSIST_GAME_PlayerScore));
	}

	// ------------------------------------------------------------------ news

	/// <summary>
	/// The first start to the main menu with the server's objects as given (the rest of the data as
	/// shipped), and the news banner.
	/// </summary>
	CPromotionQuery NewsWithServerObjects(string objects)
	{
		string data = Path.Combine(m_Prefs, "data");
		foreach (string file in Directory.GetFiles(Scene.DataFolder(), "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(data, Path.GetRelativePath(Scene.DataFolder(), file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		File.WriteAllText(Path.Combine(data, "parse", "objects.json"), objects);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", data);
		try
		{
			Start(ToMainMenu);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
		}
		return GameHost.FindActive("Widget_News").GetComponent<CPromotionQuery>();
	}

	[Fact]
	public void News_AFailedQueryEndsTheWait()
	{
		CPromotionQuery news = NewsWithServerObjects("{}");
		Assert.False(news.m_bWaitForNews);
		Assert.True(news.m_bNoNews);
	}

	[Fact]
	public void News_AFailedDownloadShowsNothingAndLeavesThePromotionUnseen()
	{
		CPromotionQuery news = NewsWithServerObjects("{\"Promotion\":[{\"objectId\":\"evpGK63Ylf\",\"updatedAt\":\"2015-03-01T12:00:00Z\",\"url\":\"https://example.com/news\",\"button\":\"READ MORE\",\"image\":{\"__type\":\"File\",\"name\":\"gone.png\",\"url\":\"parse/gone.png\"}}]}");
		Assert.False(news.m_bWaitForNews);
		Assert.Equal(0f, news.GetComponent<UIWidget>().alpha);
		Assert.Null(CSessionManager.Instance.m_LastNewsArticleUpdate);
	}

	[Fact]
	public void News_BackOnTheMainMenuTheWaitEnds()
	{
		Start(ToOptions + "click Button_Back\nwait 0.2");
		CPromotionQuery news = GameHost.FindActive("Widget_News").GetComponent<CPromotionQuery>();
		Assert.False(news.m_bWaitForNews);
		Assert.True(news.m_bNoNews);
	}
}
