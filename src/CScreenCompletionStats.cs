/*
 * Runs a bonus count-up each time the screen is enabled. A coroutine ranks the level on the stored
 * score plus the bonus points, shows the bonus totals from CScoring and credits the coin bonuses
 * through IAPManager. It then moves one percent of each bonus per tick into the stored score and
 * currency, counting the displayed bonuses down, with a bell each tick. After the count-up it
 * records the best score, evaluates the rank and saves the level.
 */
using UnityEngine;
using System.Collections;

public class CScreenCompletionStats : MonoBehaviour
{
	float m_BonusPts;
    float m_BonusCoin;
    float m_RankCoin;

    public UILabel m_ScoreBonus;
    public UILabel m_CoinBonus;
	public UILabel m_RankBonus;
	
	void OnEnable()
	{
		StartCoroutine("TallyUpBonuses");
	}

    IEnumerator TallyUpBonuses()
    {
        //Count up score and coins
		float scoreCount = CStats.GetValue(eKey.PERSIST_GAME_PlayerScore, 0);
		float coinCount = CStats.GetValue(eKey.PERSIST_GAME_CURRENCY01, 0.0f);

        float scoreAdj = CScoring.Instance.m_TotalBonusPoints;
      

		// Ranking uses the full final score before any counting, so it does not depend on the
		// animation finishing.
		GameManager.Instance.m_LevelBeingPlayed.RankScores((int)(scoreCount+scoreAdj));

        m_BonusPts = CScoring.Instance.m_TotalBonusPoints;
        m_BonusCoin = CScoring.Instance.m_TotalBonusCoins;
        m_RankCoin = CScoring.Instance.m_RankBonusCoins;

        SetUIValues();
		
		IAPManager.Instance.AddGameCurrency(m_RankCoin);
		IAPManager.Instance.AddGameCurrency(m_BonusCoin);

        float coinAdj = CScoring.Instance.m_TotalBonusCoins;
        float rankAdj = CScoring.Instance.m_RankBonusCoins;
		
		Debug.Log("Total Bonus Points:" + scoreAdj);
		Debug.Log("Total Bonus Coins:" + coinAdj);
		Debug.Log("RANK Bonus Coins:" + rankAdj);

        // Each tick moves a hundredth of each total. A 500-point bonus adds 5 points per tick and
        // empties after 100 ticks of 0.02 s each.
        scoreAdj *= 0.01f;
        coinAdj *= 0.01f;
        rankAdj *= 0.01f;
		
		Debug.Log("1% Bonus Points:" + scoreAdj);
		Debug.Log("1% Bonus Coins :" + coinAdj);
		Debug.Log("1% Rank Coins :" + rankAdj);
		
        SetUIValues();

        float delay = 0.02f;
        for (int i = 0; i < 100; ++i)
        {
            yield return new WaitForSeconds(delay);
            scoreCount += scoreAdj;

            coinCount += coinAdj;
			coinCount += rankAdj;

            m_BonusPts -= scoreAdj;
            m_BonusCoin -= coinAdj;
            m_RankCoin -= rankAdj;
            // Clamping keeps float subtraction from leaving a remainder below zero on screen.
            m_BonusPts = Mathf.Clamp(m_BonusPts, 0, 100000000);
            m_BonusCoin = Mathf.Clamp(m_BonusCoin, 0, 100000000);
            m_RankCoin = Mathf.Clamp(m_RankCoin, 0, 100000000);
			
			CStats.SetValue(eKey.PERSIST_GAME_PlayerScore, (int)scoreCount);
			CStats.SetValue(eKey.PERSIST_GAME_CURRENCY01, coinCount);
			GameManager.Instance.m_LevelBeingPlayed.m_CurrentScore = (int) scoreCount;

            SetUIValues();
			MasterAudio.PlaySound("SFXRewardBell"); 
            // With all bonuses zero, the loop breaks after its first tick, so one bell still
            // plays. Otherwise the 100-tick limit usually ends it.
            if (m_BonusPts <= 0 && m_BonusCoin <= 0 && m_RankCoin <= 0)
            {
                break;
            }
        }

        IAPManager.Instance.AddGameCurrency(0.0f);

		// These use the m_CurrentScore that the loop last wrote, so they run only after the
		// count-up completes.
		GameManager.Instance.m_LevelBeingPlayed.NewBestScoreTrack();
		GameManager.Instance.m_LevelBeingPlayed.RankEval();
		GameManager.Instance.m_LevelBeingPlayed.Save();
    }

	/// <summary>
	/// Each label is optional, and values are truncated to whole numbers for display.
	/// </summary>
	void SetUIValues()
	{
		if (m_ScoreBonus)
		{
			m_ScoreBonus.text = ((int)m_BonusPts).ToString();
		}
		if (m_CoinBonus)
		{
			m_CoinBonus.text = ((int)m_BonusCoin).ToString();
		}
		if (m_RankBonus)
		{
			m_RankBonus.text = ((int)m_RankCoin).ToString();
		}
	}
}
