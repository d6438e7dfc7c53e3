/*
 * Tracks score, combo and coins for a run, with card effects set up once in Reset. For each note,
 * callers record the rank with LastNoteRank and then call GotNote, which raises the combo through
 * IncreaseCombo and adds rank-based points to the stored score. Score and combo live in CStats, so
 * the getters read them back from there. At the end of a run, CalculateBonusPts and
 * CalculateBonusCoins fill the two summary totals. Instance is set in Awake.
 */
using UnityEngine;


public class CScoring : MonoBehaviour
{
	private static CScoring m_Instance;
	
	//new game score settings:
	public int 		m_NewGameBasePointsPerNote;		
	public int 		m_NewGameBasePointsMultiplier;
	/// <summary>
	/// Health above this value doubles each note's points in GotNote.
	/// </summary>
	public float 	m_DoublePointsHealthMeter;	
		
	//current game settings
	private int 	m_BasePointsPerNote;
	
	private int 	m_BasePointsMultiplier;	
	
	public int[]	m_CompletionCoinAwards;
	public int		m_RankBonusCoins;
	public int		m_GameplayCoins;
		
	public bool		m_bDarkComboPoison;
	public float	m_bDarkComboPoisonRate;
	
	//---------------------------------
	//COINS
	public bool	m_bCompletionCoinGamblerReward;		
	public float m_CompletionCoinGamblerPercentage;
	public int	m_CompletionCoinGamblerRankRequired;
	public int	m_CompletionCoinBonus;
	
	//---------------------------------
	//SCORES
	public float	m_CompletionPercentageBonusPoints;	
	public int		m_CompletionBonusPoints;
		
	
	//---------------------------------
	//BOOP!
	public bool	m_bBoopPoints;
	public int	m_BoopScoreAdj;

	public bool	m_bBoopCoinBonus;
	public int	m_BoopCoinsPerRun;	
	public int 	m_BoopCoinRunLength;		
	public int 	m_BoopCoinRunCounter;		
	
	//------------------------------------	
	//RANK TO SCORE VALUES
	public enum eRank
	{
		/// <summary>
		/// The numeric values matter because GotNote uses them as per-note point units: MISS is 0,
		/// OKAY 1, GOOD 2 and BOOP 3.
		/// </summary>
		MISS = 0,
		OKAY,
		GOOD,
		BOOP
	};
	
	/// <summary>
	/// Set by LastNoteRank and read by GotNote, so LastNoteRank must be called first for each note.
	/// </summary>
	private eRank	m_LastNoteRank;
	
	//------------------------------------
	//BONUS SUMMARIES
	public int	m_TotalBonusPoints;
	public int	m_TotalBonusCoins;	
	
	//------------------------------------
	public static CScoring Instance
  	{
      get
      {
         if (m_Instance == null)
         {
             Debug.LogError("You must attach this script to a Monobehaviour. Also, don't call it from Awake" );
         }	
		          
         return m_Instance;
      }
  	}
  	
	//------------------------------------
	void Awake()
	{		
		Debug.Log("CScoring has awoken...");
		
		m_Instance = this;	
	}	
	
	//------------------------------------
	public void Reset()
	{
		Debug.Log("CScoring::Reset");

		// Each run starts from the new-game scoring values with coin totals cleared.
		m_BasePointsPerNote = m_NewGameBasePointsPerNote;
		m_BasePointsMultiplier = m_NewGameBasePointsMultiplier;
		
		// The completion award table is rebuilt on every reset, replacing whatever the inspector
		// held.
		m_CompletionCoinAwards = new int[] {300,200,100, 60, 40, 
										  400,300,200,100, 40,
		 								  500,400,300,200, 40,
		 								  600,500,400,300, 40   };
		
		m_RankBonusCoins = 0;
		
		m_GameplayCoins = 0;

		SetupBoopCoinBonus();
		
		SetupDeckBoopPoints();
		
		SetupCompletionBonusPoints();
		
		SetupCompletionPercentageBonusPoints();
		
		SetupCompletionCoinBonus();
		
		SetupCompletionCoinGambler();
		
		SetupDarkComboPoison();
	}
	
	void SetupDarkComboPoison()
	{
		m_bDarkComboPoison = false;
		
		CCard pCard = CCardManager.Instance.GetUnPlayed( CCard.eType.DARK, CCard.eAbility.DARK_COMBO_POISON );
		if( pCard )
		{		
			m_bDarkComboPoison = true;	
			// The rate is 1 plus a percent, so m_Val01 = 20 gives 1.2.
			m_bDarkComboPoisonRate = 1.0f + (pCard.m_Val01 / 100.0f);
			
			if( pCard.m_Count > 4 )
			{
				m_bDarkComboPoisonRate = 1.0f + (pCard.m_Val02 / 100.0f);
			}
		}
	}		
	
	void SetupCompletionCoinGambler()
	{
		m_bCompletionCoinGamblerReward = false;		
		m_CompletionCoinGamblerPercentage = 1.0f;	
		
		CCard pCard = CCardManager.Instance.GetUnPlayed( CCard.eType.COIN, CCard.eAbility.COIN_GAMBLER );
		if( pCard )
		{		
			m_bCompletionCoinGamblerReward = true;	
			// Stored as a multiplier on gameplay coins, so m_Val01 = 50 gives 1.5. m_Base picks
			// the rank rule used in CalculateBonusCoins.
			m_CompletionCoinGamblerPercentage = 1.0f + (pCard.m_Val01 / 100.0f);
			
			if( pCard.m_Count > 4 )
			{
				m_CompletionCoinGamblerPercentage = 1.0f +(pCard.m_Val02 / 100.0f);
			}
			
			m_CompletionCoinGamblerRankRequired = (int)pCard.m_Base;
	
		}		
	}
	
	void SetupCompletionCoinBonus()
	{
		m_CompletionCoinBonus = 0;
		
		CCard pCard = CCardManager.Instance.GetUnPlayed( CCard.eType.COIN, CCard.eAbility.COIN_BONUS );
		if( pCard )
		{		
			m_CompletionCoinBonus = (int)pCard.m_Val01;
			if( pCard.m_Count > 4 )
			{
				m_CompletionCoinBonus = (int)pCard.m_Val02;
			}
		}
	}	
	
	void SetupCompletionPercentageBonusPoints()
	{
		// Stays zero without a card, so CalculateBonusPts then adds no percentage part.
		m_CompletionPercentageBonusPoints = 0.0f;
		
		CCard pCard = CCardManager.Instance.GetUnPlayed( CCard.eType.SCORE, CCard.eAbility.SCORE_PERCENTAGE_PTS );
		if( pCard )
		{		
			m_CompletionPercentageBonusPoints = 1.0f + (pCard.m_Val01 / 100.0f);
			
			if( pCard.m_Count > 4 )
			{
				m_CompletionPercentageBonusPoints = 1.0f + (pCard.m_Val02 / 100.0f);
			}
			
		}
	}	
	
	void SetupCompletionBonusPoints()
	{
		m_CompletionBonusPoints = 0;
		
		CCard pCard = CCardManager.Instance.GetUnPlayed( CCard.eType.SCORE, CCard.eAbility.SCORE_PTS_BONUS );
		if( pCard )
		{		
			m_CompletionBonusPoints = (int)pCard.m_Val01;
			if( pCard.m_Count > 4 )
			{
				m_CompletionBonusPoints = (int)pCard.m_Val02;
			}
			
		}
	}	

	void SetupDeckBoopPoints()
	{
		m_bBoopPoints = false;

		CCard pCard = CCardManager.Instance.GetUnPlayed( CCard.eType.SCORE, CCard.eAbility.SCORE_BOOP_PTS );
		if( pCard )
		{
			m_bBoopPoints = true;
			m_BoopScoreAdj = (int)pCard.m_Val01;
			
			if( pCard.m_Count > 4 )
			{
				m_BoopScoreAdj = (int)pCard.m_Val02;
			}
		}
	}
	
	void SetupBoopCoinBonus()
	{
		m_bBoopCoinBonus = false;
		m_BoopCoinsPerRun = 0;
		m_BoopCoinRunLength = 0;
		m_BoopCoinRunCounter = 0;

		CCard pCard = CCardManager.Instance.GetUnPlayed( CCard.eType.COIN, CCard.eAbility.COIN_BOOP_COINS );
		if( pCard )
		{
			m_bBoopCoinBonus = true;
			
			int adj;
			if( pCard.m_Count < 5 )
			{
				adj = (int)pCard.m_Val01;
			}
			else
			{
				adj = (int)pCard.m_Val02;
			}
			
			// m_Base is the coins per run and the card value is the number of BOOPs needed in a
			// row. For example, base 10 with value 5 pays 10 coins on every fifth consecutive
			// BOOP.
			m_BoopCoinsPerRun = (int)pCard.m_Base;
			m_BoopCoinRunLength = adj;
		}
	}
	
	public void AddGameplayCoins( int adj )
	{
		m_GameplayCoins += adj;
	}
	
	//------------------------------------
	public void LastNoteRank( CScoring.eRank rank, float delta )
	{
		// Each rank adds to a persistent count, a lifetime count and a per-level count. The key
		// names do not line up with the rank names; for example, GOOD feeds PERSIST_GAME_GoodTaps
		// and COUNT_GreatTaps. Misses are not counted as tapped notes.
		m_LastNoteRank = rank;
		switch( rank )
		{
			case CScoring.eRank.BOOP:
				// A perfect tap needs a timing delta of exactly zero.
				if( delta == 0.0f )
				{
					CStats.Add(eKey.PERSIST_GAME_PerfectTaps, 1);
				}				
				CStats.Add(eKey.PERSIST_GAME_GreatTaps, 1);		
				CStats.Add(eKey.COUNT_PerfectTaps, 1.0f);		
				GameManager.Instance.m_LevelBeingPlayed.m_BoopCount++;
				CStats.Add(eKey.COUNT_NotesTapped, 1.0f);
				break;
			case CScoring.eRank.GOOD:
				CStats.Add(eKey.PERSIST_GAME_GoodTaps, 1);										
				CStats.Add(eKey.COUNT_GreatTaps, 1.0f);		
				GameManager.Instance.m_LevelBeingPlayed.m_CoolCount++;
				CStats.Add(eKey.COUNT_NotesTapped, 1.0f);							
				break;
			case CScoring.eRank.OKAY:
				CStats.Add(eKey.PERSIST_GAME_PoorTaps, 1);							
				CStats.Add(eKey.COUNT_GoodTaps, 1.0f);		
				GameManager.Instance.m_LevelBeingPlayed.m_OkayCount++;
				CStats.Add(eKey.COUNT_NotesTapped, 1.0f);								
				break;
			case CScoring.eRank.MISS:
				CStats.Add(eKey.PERSIST_GAME_MissTaps, 1);
				CStats.Add(eKey.COUNT_MissTaps, 1.0f);	
				GameManager.Instance.m_LevelBeingPlayed.m_MissCount++;
				break;
			default:
				break;
		}
	}
	
	public void GotNote()
	{
		float Health = CStats.GetValue(eKey.PERSIST_GAME_Health, 0.0f);
		
		//FIRST INCREMENT COMBO
		int comboBonus = IncreaseCombo();
		
		//SCORE DEFAULTS
		int Score = m_BasePointsPerNote * m_BasePointsMultiplier;
		// The combo is incremented first, so a note counts itself and the first hit multiplies by
		// 1. MISS (0) falls back to base points times the multiplier. Any other rank ignores
		// m_BasePointsPerNote and uses the rank value, so GOOD with multiplier 10 scores 20.
		if( (int)m_LastNoteRank > 0 )
		{
			Score = (int)m_LastNoteRank * m_BasePointsMultiplier;
		}

		//CHECK TO SEE IF BOOPS ARE OPTIONAL
		if( m_bBoopPoints )
		{
			// With the BOOP points card, only BOOPs score, at (3 + m_BoopScoreAdj) times the
			// multiplier; every other rank scores 0.
			if( m_LastNoteRank == CScoring.eRank.BOOP )
			{
				Score = ((int)m_LastNoteRank + m_BoopScoreAdj) * m_BasePointsMultiplier;
			}
			else
			{
				Score = 0;
			}
		}
		
		//CHECK FOR DOUBLE POINTS RUN
		if( Health > m_DoublePointsHealthMeter )
		{
			Score *= 2;		
		}
		
		//ADD COMBO BONUS
		int NewPoints = Score * comboBonus;
		
		// Example up to here: a BOOP with multiplier 10, health above the double-points level and
		// combo 4 gives 30 × 2 × 4 = 240. Under combo poison, an OKAY clears the combo only after
		// its own points are fixed, and MISS is not handled here.
		if( m_bDarkComboPoison )
		{
			switch( m_LastNoteRank )
			{
			case eRank.GOOD:
			case eRank.BOOP:
				break;
			case eRank.OKAY:
				Debug.Log("DARK COMBO POISON - KILL COMBO");
				ResetCombo();
				break;
			}			
		}
				
		//TOTAL UP POINTS AND STORE
		int TotalPoints = CStats.Add(eKey.PERSIST_GAME_PlayerScore, NewPoints);	
		
		// TrackScore receives the running total, not the points for this note.
		if( GameManager.Instance.m_LevelBeingPlayed )
		{
			GameManager.Instance.m_LevelBeingPlayed.TrackScore(TotalPoints);
		}
			
		if( m_bBoopCoinBonus )
		{
			if( m_LastNoteRank == CScoring.eRank.BOOP )
			{
				m_BoopCoinRunCounter++;
				if( m_BoopCoinRunCounter >= m_BoopCoinRunLength )
				{
					Debug.Log("BOOP COIN BONUS:"+m_BoopCoinsPerRun);					
					m_BoopCoinRunCounter = 0;
					
					AddGameplayCoins( m_BoopCoinsPerRun );
				}
			}
			else
			{
				// Any non-BOOP note that reaches here breaks the run.
				m_BoopCoinRunCounter = 0;				
			}
		}
	}	
	
	//------------------------------------
	public int GetScore()
	{
		return CStats.GetValue(eKey.PERSIST_GAME_PlayerScore, 0);
	}
	
	public void SetScore( int pts )
	{
		CStats.SetValue(eKey.PERSIST_GAME_PlayerScore, pts);				
	}
	
	public int AddScore( int adj )
	{
		return CStats.Add(eKey.PERSIST_GAME_PlayerScore, adj);
	}
	
	public void ReduceScore( float reduction )
	{
		//get the score
		int Score = GetScore();
		
		//apply the reduction
		float p = Score * reduction;
		
		// The cut is truncated toward zero. Score 1000 with 0.15 removes 150, while score 5 with
		// 0.1 removes nothing.
		Score = AddScore( (int)(-p) );
		Debug.Log("DARK COMBO POISON : SCORE REDUCE ->"+p);
	}
	//------------------------------------
	public int IncreaseCombo()
	{
		// Without a level being played, the combo stays 1 and is still written to CStats.
		int newCombo = 1;
		
		//increment in game object before we apply any cards!
		if( GameManager.Instance.m_LevelBeingPlayed )
		{
			GameManager.Instance.m_LevelBeingPlayed.m_Combo++;
			newCombo = GameManager.Instance.m_LevelBeingPlayed.m_Combo;
			
			//apply cards?
			if( CCardManager.Instance.DeckHasComboBoost() )
			{
				// A combo boost card may replace the count, and the boosted value is written back
				// so later notes build on it.
				newCombo = CCardManager.Instance.PlayComboBoost( newCombo );
				GameManager.Instance.m_LevelBeingPlayed.m_Combo = newCombo;				
			}
			TestIfNewBestCombo();
		}
		
		CStats.SetValue(eKey.PERSIST_GAME_Combo, newCombo);	
		
		// Reaching the active track's m_MaxCombo sets the perfect-combo flag, which nothing here
		// clears.
		if( newCombo >= GameManager.Instance.GetTrackManager().GetActiveTrack().m_MaxCombo )
		{
			CStats.SetValue(eKey.BOOL_PerfectCombo, true);
		}
		
		return newCombo;
	}
	
	void TestIfNewBestCombo()
	{
		if( GameManager.Instance.m_LevelBeingPlayed.m_Combo > GameManager.Instance.m_LevelBeingPlayed.m_BestCombo )
		{
			GameManager.Instance.m_LevelBeingPlayed.m_BestCombo = GameManager.Instance.m_LevelBeingPlayed.m_Combo;
		}
	}
	
	public int GetCombo()
	{
		return CStats.GetValue(eKey.PERSIST_GAME_Combo, 0);
	}
	
	
	public void ResetCombo()
	{
		//reset in obj first
		if( GameManager.Instance.m_LevelBeingPlayed )
		{
			// Best combo is checked before zeroing so the run that just ended is kept.
			TestIfNewBestCombo();
			
			GameManager.Instance.m_LevelBeingPlayed.m_Combo = 0;
		}
		
		CStats.SetValue(eKey.PERSIST_GAME_Combo, 0);
	}	
	//-------------------------------------------------------------
	public void CalculateBonusPts()
	{
		int _TotalBonusPoints = 0;
		
		int _CurrentPoints = GetScore();
		
		if( m_CompletionBonusPoints > 0 )
		{
			Debug.Log("Adding Completion Pts:"+m_CompletionBonusPoints);
			
			_TotalBonusPoints = m_CompletionBonusPoints;
			
			_CurrentPoints += _TotalBonusPoints;			
		}	
		
		// The percent factor applies to the score after the flat bonus was added. With score 1000,
		// a flat bonus of 50 and factor 0, the total is 50.
		_TotalBonusPoints += (int)(_CurrentPoints * m_CompletionPercentageBonusPoints);
	
		m_TotalBonusPoints = _TotalBonusPoints;
	}
	
	//-------------------------------------------------------------
	public void CalculateBonusCoins()
	{

		// Starts from coins earned during play (boop runs, life coin awards) plus the coin card's bonus.
		int _TotalCoinsRewarded = 	m_GameplayCoins + m_CompletionCoinBonus;
		
		if( m_bCompletionCoinGamblerReward )
		{
			// Rule 0 pays only on RANK_SSS, rule 1 on A or SSS, and rule 2 on A, SSS or B; any
			// other value pays nothing. For example, 200 coins at 1.5 become 300.
			switch( m_CompletionCoinGamblerRankRequired )
			{
			case 0:
				if( GameManager.Instance.m_LevelBeingPlayed.m_CurrentRank == CLevelElement.eRanking.RANK_SSS )
				{
					Debug.Log("RANK S - COIN GAMBER PAYOUT");
					
					//apply payout
					_TotalCoinsRewarded = (int)(_TotalCoinsRewarded * m_CompletionCoinGamblerPercentage);					
				}
				break;
			case 1:
				if( GameManager.Instance.m_LevelBeingPlayed.m_CurrentRank == CLevelElement.eRanking.RANK_A ||
					GameManager.Instance.m_LevelBeingPlayed.m_CurrentRank == CLevelElement.eRanking.RANK_SSS )
				{
					Debug.Log("RANK A - COIN GAMBER PAYOUT");
					
					//apply payout
					_TotalCoinsRewarded = (int)(_TotalCoinsRewarded * m_CompletionCoinGamblerPercentage);
				}
				break;
			case 2:
				if( GameManager.Instance.m_LevelBeingPlayed.m_CurrentRank == CLevelElement.eRanking.RANK_A ||
					GameManager.Instance.m_LevelBeingPlayed.m_CurrentRank == CLevelElement.eRanking.RANK_SSS ||
					GameManager.Instance.m_LevelBeingPlayed.m_CurrentRank == CLevelElement.eRanking.RANK_B )
				{
					Debug.Log("RANK B - COIN GAMBER PAYOUT");
					
					//apply payout
					_TotalCoinsRewarded = (int)(_TotalCoinsRewarded * m_CompletionCoinGamblerPercentage);
				}
				break;
			default:
				break;
			}
		}
		
		m_TotalBonusCoins = _TotalCoinsRewarded;
	}	
}
