using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using R = CLevelElement.eRanking;

/// <summary>
/// The rules of the core classes: stat defaults and Add, ranking, best score and lock state across
/// Save/Restore, and unlocking on completion.
/// </summary>
public class CoreRulesTests
{
	// Keys no asset or script writes, so each test starts from unset keys
	static int s_NextKey = 10000;
	static eKey FreshKey() { return (eKey)(s_NextKey++); }

	static void FreshPrefs()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", Path.Combine(Path.GetTempPath(), "prefs_" + Guid.NewGuid().ToString("N")));
		Engine.Reset();
	}

	// Thresholds B 100, A 200, SSS 300
	static CLevelElement NewLevel(string stage, CLevelElement.eDifficulty difficulty = CLevelElement.eDifficulty.EASY)
	{
		CLevelElement level = ScriptableObject.CreateInstance<CLevelElement>();
		level.m_StageName = stage;
		level.m_Difficulty = difficulty;
		level.m_RankBScore = 100;
		level.m_RankAScore = 200;
		level.m_RankSSSScore = 300;
		return level;
	}

	// One run from Begin to the level-end calls, as GameManager.HandleOn_LevelEnd makes them
	static void Play(CLevelElement level, int score, bool bFail = false)
	{
		level.Begin();
		level.TrackScore(score);
		if (bFail)
		{
			level.Failed();
		}
		level.NewBestScoreTrack();
		level.RankEval();
	}

	[Fact]
	public void UnsetStatsReadAsTheDefault()
	{
		eKey key = FreshKey();
		Assert.Equal(100, CStats.GetValue(key, 100));
		Assert.Equal(-1f, CStats.GetValue(key, -1f));
		Assert.Equal("-undefined-", CStats.GetValue(key, "-undefined-"));
		Assert.True(CStats.GetValue(key, true));
	}

	[Fact]
	public void AddCountsFromZeroStoresAndReturnsTheTotal()
	{
		eKey count = FreshKey(), health = FreshKey();
		Assert.Equal(3, CStats.Add(count, 3));
		Assert.Equal(7, CStats.Add(count, 4));
		Assert.Equal(7, CStats.GetValue(count, 0));
		Assert.Equal(0.5f, CStats.Add(health, 0.5f));
		Assert.Equal(0.75f, CStats.Add(health, 0.25f));
	}

	[Fact]
	public void NumbersCrossTypes()
	{
		eKey taps = FreshKey(), coins = FreshKey();
		CStats.SetValue(taps, 7);
		Assert.Equal(7f, CStats.GetValue(taps, -1f));		// achievements read any key as float
		Assert.Equal(8.5f, CStats.Add(taps, 1.5f));
		CStats.SetValue(coins, 40f);
		Assert.Equal(40, CStats.GetValue(coins, 100));
		Assert.Equal(45, CStats.Add(coins, 5));
	}

	[Fact]
	public void ClockTextIsMinutesAndSeconds()
	{
		Assert.Equal("1:05", CTools.TimeFromFloat(65.9f));
		Assert.Equal("12:00", CTools.TimeFromFloat(720f));
		Assert.Equal("0:00", CTools.TimeFromFloat(-2f));
	}

	[Fact]
	public void RankFollowsTheScoreThresholds()
	{
		CLevelElement level = NewLevel("Ranks");
		level.Begin();
		level.TrackScore(150);
		Assert.Equal(R.RANK_B, level.m_CurrentRank);		// live, for the bonus coins
		level.RankScores(299);
		Assert.Equal(R.RANK_A, level.m_CurrentRank);
		level.RankScores(300);
		Assert.Equal(R.RANK_SSS, level.m_CurrentRank);
		level.RankScores(99);
		Assert.Equal(R.RANK_FAILED, level.m_CurrentRank);
		level.Failed();
		level.RankScores(1000);
		Assert.Equal(R.RANK_FAILED, level.m_CurrentRank);
	}

	[Fact]
	public void BeginClearsTheRun()
	{
		CLevelElement level = NewLevel("Begin");
		Play(level, 250);
		level.m_BoopCount = 3; level.m_MissCount = 1; level.m_Combo = 5; level.m_BestCombo = 9;
		Assert.Equal(0.75f, level.m_SongAccuracyRate);
		level.Begin();
		Assert.Equal(0, level.m_BoopCount + level.m_MissCount + level.m_Combo + level.m_BestCombo + level.m_CurrentScore);
		Assert.Equal(R.RANK_NONE, level.m_CurrentRank);
		Assert.False(level.m_bIsNewRecordScore);
		Assert.Equal(250, level.GetBestScore());
	}

	[Fact]
	public void BestScoreAndRankAreKeptOnlyWhenBeaten()
	{
		CLevelElement level = NewLevel("Best");
		Play(level, 250);
		Assert.True(level.m_bIsNewRecordScore);
		level.NewBestScoreTrack();							// called twice at the end of a level
		Assert.True(level.m_bIsNewRecordScore);
		Play(level, 120);
		Assert.False(level.m_bIsNewRecordScore);
		Assert.Equal(250, level.GetBestScore());
		Assert.Equal(R.RANK_B, level.m_CurrentRank);
		Assert.Equal(R.RANK_A, level.m_BestRank);
		Assert.Equal("A", level.BestRankAsString());
		Assert.True(level.IsBeat());
	}

	[Fact]
	public void AFailedRunSetsNoRecordAndCountsAsLost()
	{
		CLevelElement level = NewLevel("Fail");
		Play(level, 250, bFail: true);
		Assert.Equal(0, level.GetBestScore());
		Assert.Equal(R.RANK_FAILED, level.m_CurrentRank);
		Assert.True(level.IsLost());
		Assert.False(level.IsBeat());
		Play(level, 150);
		Assert.False(level.IsLost());
		Assert.True(level.IsBeat());
	}

	[Fact]
	public void SaveAndRestoreKeepBestScoreRankAndLockPerDifficulty()
	{
		FreshPrefs();
		CLevelElement easy = NewLevel("Stage1"), hard = NewLevel("Stage1", CLevelElement.eDifficulty.HARD);
		Play(easy, 310);
		easy.m_Locked = CLevelElement.eLocked.UNLOCKED;
		easy.Save();
		Play(hard, 120);
		hard.Save();
		Engine.Reset();

		CLevelElement easyAgain = NewLevel("Stage1"), hardAgain = NewLevel("Stage1", CLevelElement.eDifficulty.HARD);
		easyAgain.Restore();
		hardAgain.Restore();
		Assert.Equal(310, easyAgain.GetBestScore());
		Assert.Equal(R.RANK_SSS, easyAgain.m_BestRank);
		Assert.Equal(CLevelElement.eLocked.UNLOCKED, easyAgain.m_Locked);
		Assert.Equal(120, hardAgain.GetBestScore());
		Assert.Equal(R.RANK_B, hardAgain.m_BestRank);
		Assert.Equal(CLevelElement.eLocked.LOCKED, hardAgain.m_Locked);

		CLevelElement never = NewLevel("Stage2");
		never.m_Locked = CLevelElement.eLocked.UNLOCKED;		// the asset's own state stands when nothing was saved
		never.Restore();
		Assert.Equal(CLevelElement.eLocked.UNLOCKED, never.m_Locked);
		Assert.Equal(R.RANK_NONE, never.m_BestRank);
	}

	[Fact]
	public void FinishingUnlocksTheNextStagesAndSavesThem()
	{
		FreshPrefs();
		// A GameManager that never wakes, made the singleton, to carry m_bNewContent
		GameObject go = new GameObject("GameManager");
		go.SetActive(false);
		GameManager gameManager = go.AddComponent<GameManager>();
		typeof(GameManager).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, gameManager);
		CLevelElement level = NewLevel("Opener"), next = NewLevel("Next"), other = NewLevel("Other");
		level.m_UnlockOnCompletion = new CLevelElement[] { next, null };

		Play(level, 150, bFail: true);
		level.UnlockCompletionContent();
		Assert.Equal(CLevelElement.eLocked.LOCKED, next.m_Locked);
		Assert.False(gameManager.m_bNewContent);

		Play(level, 150);
		level.UnlockCompletionContent();
		Assert.Equal(CLevelElement.eLocked.UNLOCKED, next.m_Locked);
		Assert.Equal(CLevelElement.eLocked.LOCKED, other.m_Locked);
		Assert.True(gameManager.m_bNewContent);

		gameManager.m_bNewContent = false;					// replaying opens nothing new
		level.UnlockCompletionContent();
		Assert.False(gameManager.m_bNewContent);

		Engine.Reset();
		CLevelElement nextAgain = NewLevel("Next");
		nextAgain.Restore();
		Assert.Equal(CLevelElement.eLocked.UNLOCKED, nextAgain.m_Locked);
	}
}
