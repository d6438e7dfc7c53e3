using UnityEngine;

/// <summary>
/// One stage at one difficulty: what to load and show, the current run's counts, combo, score and
/// rank, and the best score, best rank and lock state, which Save/Restore keep in PlayerPrefs.
/// </summary>
[System.Serializable]
public class CLevelElement : ScriptableObject
{
	/// <summary>
	/// Used as an index (GameManager.m_DifficultySettings, the stage-select buttons), so keep the order.
	/// </summary>
	public enum eDifficulty
	{
		EASY,
		NORMAL,
		HARD,
		INSANE,
	};

	/// <summary>
	/// Ordered worst to best: the passing ranks are RANK_B &lt; RANK_A &lt; RANK_SSS.
	/// </summary>
	public enum eRanking
	{
		RANK_NONE,
		RANK_FAILED,
		RANK_B,
		RANK_A,
		RANK_SSS,
	};

	public enum eLocked
	{
		LOCKED,
		UNLOCKED,
	};

	// What the stage is
	public string				m_StageName;
	public string				m_Description;
	public string				m_HowToUnlock;
	public int					m_Act;
	public int					m_Scene;
	public eDifficulty			m_Difficulty;
	public eLocked				m_Locked = eLocked.LOCKED;
	public string				m_LeaderboardId;
	public CTrackSeqData		m_Sequence;								// track prefab CTrackManager instances
	public CDifficultySetting	m_CustomDifficulty;						// overrides the difficulty's settings when set
	public AnimationClip		m_CameraAnimation;
	public CAnimationEvents[]	m_AnimationEvents = new CAnimationEvents[0];
	public string[]				m_ScenePrefabsRes = new string[0];		// Resources paths of the scenery prefabs
	public bool					m_bBlackAndWhite;
	public bool					m_bPixelate;
	public CPlayerDefinition[]	m_PlayerDefinitions = new CPlayerDefinition[0];
	public string				m_CustomClothingId;						// wearing this costume here sets the key below
	public eKey					m_CustomClothingAchievementId;

	// Least score for each passing rank; a finished run below m_RankBScore is RANK_FAILED
	public int					m_RankBScore;
	public int					m_RankAScore;
	public int					m_RankSSSScore;

	// Levels that finishing this one unlocks
	public CLevelElement[]		m_UnlockOnCompletion = new CLevelElement[0];

	// The current run, cleared by Begin
	public int					m_BoopCount;
	public int					m_CoolCount;
	public int					m_OkayCount;
	public int					m_MissCount;
	public int					m_Combo;
	public int					m_BestCombo;
	public int					m_CurrentScore;
	public eRanking				m_CurrentRank = eRanking.RANK_NONE;
	public bool					m_bIsNewRecordScore;
	private bool				m_bRunFailed;

	// Kept across sessions by Save/Restore
	public int					m_BestScore;
	public eRanking				m_BestRank = eRanking.RANK_NONE;

	/// <summary>
	/// Share of the run's judged notes that were hit (not MISS), 0 to 1; 0 before any note.
	/// </summary>
	public float m_SongAccuracyRate
	{
		get
		{
			int hits = m_BoopCount + m_CoolCount + m_OkayCount;
			int total = hits + m_MissCount;
			return total > 0 ? (float)hits / total : 0.0f;
		}
	}

	/// <summary>
	/// Starts a run: counts, combo, score and rank cleared.
	/// </summary>
	public void Begin()
	{
		m_BoopCount = m_CoolCount = m_OkayCount = m_MissCount = 0;
		m_Combo = m_BestCombo = 0;
		m_CurrentScore = 0;
		m_CurrentRank = eRanking.RANK_NONE;
		m_bIsNewRecordScore = false;
		m_bRunFailed = false;
	}

	/// <summary>
	/// Follows the running score, so the rank is current while playing (CScoring bonus coins read it).
	/// </summary>
	public void TrackScore(int runningTotal)
	{
		m_CurrentScore = runningTotal;
		RankScores(runningTotal);
	}

	/// <summary>
	/// Sets the run's rank from a score; a failed run stays RANK_FAILED.
	/// </summary>
	public void RankScores(int finalScore)
	{
		m_CurrentRank = m_bRunFailed ? eRanking.RANK_FAILED : RankForScore(finalScore);
	}

	/// <summary>
	/// Ranks the run's score and keeps the best rank.
	/// </summary>
	public void RankEval()
	{
		RankScores(m_CurrentScore);
		KeepBestRank();
	}

	/// <summary>
	/// Keeps the run's score if it beats the best (m_bIsNewRecordScore set until the next Begin) and
	/// the best rank. A failed run sets no record.
	/// </summary>
	public void NewBestScoreTrack()
	{
		if (!m_bRunFailed && m_CurrentScore > m_BestScore)
		{
			m_BestScore = m_CurrentScore;
			m_bIsNewRecordScore = true;
		}
		KeepBestRank();
	}

	/// <summary>
	/// The run is lost: ranked RANK_FAILED, which a level never passed keeps as its best rank.
	/// </summary>
	public void Failed()
	{
		m_bRunFailed = true;
		m_CurrentRank = eRanking.RANK_FAILED;
		KeepBestRank();
	}

	/// <summary>
	/// Passed at least once.
	/// </summary>
	public bool IsBeat()
	{
		return m_BestRank >= eRanking.RANK_B;
	}

	/// <summary>
	/// Played and failed, never passed.
	/// </summary>
	public bool IsLost()
	{
		return m_BestRank == eRanking.RANK_FAILED;
	}

	public int GetBestScore()
	{
		return m_BestScore;
	}

	/// <summary>
	/// The best rank without its prefix ("SSS", "A", "B", "FAILED"), or "-" when never played.
	/// </summary>
	public string BestRankAsString()
	{
		if (m_BestRank == eRanking.RANK_NONE)
		{
			return "-";
		}
		return m_BestRank.ToString().Replace("RANK_", "");
	}

	/// <summary>
	/// The inspector id, or one built from the save key when none is set.
	/// </summary>
	public string GetLeaderboardId()
	{
		return string.IsNullOrEmpty(m_LeaderboardId) ? SaveKey() : m_LeaderboardId;
	}

	/// <summary>
	/// Finishing the stage (not failing it) unlocks m_UnlockOnCompletion; anything newly unlocked is
	/// saved and raises GameManager.m_bNewContent.
	/// </summary>
	public void UnlockCompletionContent()
	{
		if (m_bRunFailed || RankForScore(m_CurrentScore) == eRanking.RANK_FAILED)
		{
			return;
		}
		bool bNewContent = false;
		foreach (CLevelElement level in m_UnlockOnCompletion)
		{
			if (level && level.m_Locked == eLocked.LOCKED)
			{
				level.m_Locked = eLocked.UNLOCKED;
				level.Save();
				bNewContent = true;
			}
		}
		if (bNewContent)
		{
			GameManager gameManager = GameManager.Instance;
			if (gameManager)
			{
				gameManager.m_bNewContent = true;
			}
		}
	}

	/// <summary>
	/// Writes best score, best rank and lock state under this level's keys.
	/// </summary>
	public void Save()
	{
		string key = SaveKey();
		PlayerPrefs.SetInt(key + "_BestScore", m_BestScore);
		PlayerPrefs.SetInt(key + "_BestRank", (int)m_BestRank);
		PlayerPrefs.SetInt(key + "_Locked", (int)m_Locked);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reads back what Save wrote; values never saved keep the asset's own.
	/// </summary>
	public void Restore()
	{
		string key = SaveKey();
		m_BestScore = PlayerPrefs.GetInt(key + "_BestScore", m_BestScore);
		m_BestRank = (eRanking)PlayerPrefs.GetInt(key + "_BestRank", (int)m_BestRank);
		m_Locked = (eLocked)PlayerPrefs.GetInt(key + "_Locked", (int)m_Locked);
	}

	// The PlayerPrefs key prefix: one per stage and difficulty
	private string SaveKey()
	{
		return "LEVEL_" + m_StageName + "_" + m_Difficulty;
	}

	private eRanking RankForScore(int score)
	{
		if (score >= m_RankSSSScore)	return eRanking.RANK_SSS;
		if (score >= m_RankAScore)		return eRanking.RANK_A;
		if (score >= m_RankBScore)		return eRanking.RANK_B;
		return eRanking.RANK_FAILED;
	}

	private void KeepBestRank()
	{
		if (m_CurrentRank > m_BestRank)
		{
			m_BestRank = m_CurrentRank;
		}
	}
}
