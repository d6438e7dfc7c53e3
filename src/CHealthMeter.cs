/*
 * Holds per-run health modifiers drawn from collected cards and applies them as notes are hit,
 * sustained or missed. Reset reads the deck once per run, fills the fields below and seeds the
 * stored health. GotNote, SustainNote, MissedNote and HealthHit change health through CStats
 * rather than a field, so every reader sees the same value. During gameplay, Update drives coin
 * awards while health is full and periodic bleed damage. Instance is set in Awake, so it is null
 * before that.
 */
using UnityEngine;

public class CHealthMeter : MonoBehaviour
{
	private static CHealthMeter m_Instance;
	
	public int		m_MissProtection;
	
	public float	m_HealthRegen;
	
	public bool 	m_bHealthChunk;
	public float	m_HealthChunkRestore;
	public float	m_HealthChunkThreshold;
	
	public bool		m_bSecondChanceToPlay;
	public float	m_HealthSecondChance;
	
	public bool		m_bDarkComboPoison;
	public float	m_bDarkComboPoisonRate;
	
	public bool		m_bDarkHealthChop;
	public float	m_DarkHealthChopRate;	
	
	public bool		m_bDarkDoubleDamage;
	public float	m_DarkDoubleDamageRate;
	
	public bool		m_bDarkBleed;
	public float	m_DarkBleedRate;
	public float	m_BleedTimer;
	
	public bool		m_bLifeCoinTimer;
	public float	m_LifeCoinTimer;
	public float	m_LifeCoinRewardTime;
	public int		m_LifeCoinAward;		
	
	public bool		m_bDisableHealthLossDeath;
	
	public static CHealthMeter Instance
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
  	
	void Awake()
	{		
		Debug.Log("CHealthMeter has awoken...");
		
		m_Instance = this;	
	}	
	
	/// <summary>
	/// Must run before a run starts, because every later health call reads the flags and rates set
	/// here. Some abilities go through the card manager's Play calls and others only through
	/// GetUnPlayed.
	/// </summary>
	public void Reset()
	{
		//reset all "collected" cards here
		m_MissProtection = 0;
		if( CCardManager.Instance.DeckHasHealthProtect() )
		{
			m_MissProtection = CCardManager.Instance.PlayHealthProtect();
		}
		
		//reset all "collected" cards here
		m_HealthRegen = 1.0f;
		if( CCardManager.Instance.DeckHasHealthRegen()  )
		{
			m_HealthRegen = CCardManager.Instance.PlayHealthRegen();		
		}
				
		//reset all "collected" cards here
		m_bHealthChunk = false;
		if( CCardManager.Instance.DeckHasHealthChunk() )		
		{
			m_bHealthChunk = true;	
			
			CCard pCard = CCardManager.Instance.PlayHealthChunk();
			if( pCard )
			{
				// Card levels below 5 use m_Val01 and higher levels use m_Val02, both as percent.
				// For example, m_Val01 = 20 gives a restore factor of 1.2, which is applied once
				// health falls under m_Base.
				if( pCard.m_Count < 5 )
				{
					m_HealthChunkRestore = 1.0f + (pCard.m_Val01 / 100.0f);			
				}
				else
				{
					m_HealthChunkRestore = 1.0f + (pCard.m_Val02 / 100.0f);
				}
			
				m_HealthChunkThreshold = pCard.m_Base;
			}
		}
		
		//resets number of times a second chance life has been played per run.
		SetupSecondChance();	
		
		SetupLifeCoinBonus();
		
		SetupDarkBleed();

		SetupDarkDoubleDamage();
		
		SetupDarkHealthChop();

		SetupDarkComboPoison();
		
		
		//cache off health!!
		float Health = GameManager.Instance.m_Difficulty.m_NewGameHealthLevel;	
		
		//apply the penalty on reset
		if( m_bDarkHealthChop )
		{
			Debug.Log("DARK HEALTh CHOP:"+m_DarkHealthChopRate);
			// The chop is subtracted once from the starting health. For example, new-game health
			// 1.0 with m_Val01 = 10 starts the run at 0.9.
			Health -= m_DarkHealthChopRate;
		}
		
		
		CStats.SetValue(eKey.PERSIST_GAME_Health, Health);
		// Max health is fixed at 1.0 whatever the difficulty's starting value.
		CStats.SetValue(eKey.PERSIST_GAME_MaxHealth, 1.0f);
		
	}
	
	void SetupSecondChance()
	{
		// A second chance is armed once per run, and HealthHit disarms it the first time health
		// drops below zero.
		m_bSecondChanceToPlay = false;
		
		CCard pCard = CCardManager.Instance.GetUnPlayed( CCard.eType.HEALTH, CCard.eAbility.HEALTH_2ND_CHANCE );
		if( pCard )
		{		
			m_bSecondChanceToPlay = true;	
			m_HealthSecondChance = pCard.m_Val01 / 100.0f;
			
			// Level 5 and up switches to m_Val02, and the same rule sets each dark rate below.
			if( pCard.m_Count > 4 )
			{
				m_HealthSecondChance = pCard.m_Val02 / 100.0f;
			}
		}
	}	
	
	void SetupDarkComboPoison()
	{
		m_bDarkComboPoison = false;
		
		CCard pCard = CCardManager.Instance.GetUnPlayed( CCard.eType.DARK, CCard.eAbility.DARK_COMBO_POISON );
		if( pCard )
		{		
			m_bDarkComboPoison = true;	
			m_bDarkComboPoisonRate = (pCard.m_Val01 / 100.0f);
			
			if( pCard.m_Count > 4 )
			{
				m_bDarkComboPoisonRate = (pCard.m_Val02 / 100.0f);
			}
		}
	}
	
	void SetupDarkHealthChop()
	{
		m_bDarkHealthChop = false;
		
		CCard pCard = CCardManager.Instance.GetUnPlayed( CCard.eType.DARK, CCard.eAbility.DARK_HEALTH_CHOP );
		if( pCard )
		{		
			m_bDarkHealthChop = true;	
			m_DarkHealthChopRate = (pCard.m_Val01 / 100.0f);
			
			if( pCard.m_Count > 4 )
			{
				m_DarkHealthChopRate = (pCard.m_Val02 / 100.0f);
			}
		}
	}	
	
	void SetupDarkDoubleDamage()
	{
		m_bDarkDoubleDamage = false;
		
		CCard pCard = CCardManager.Instance.GetUnPlayed( CCard.eType.DARK, CCard.eAbility.DARK_DOUBLE_DAMAGE );
		if( pCard )
		{		
			m_bDarkDoubleDamage = true;	
			m_DarkDoubleDamageRate = (pCard.m_Val01 / 100.0f);
			
			if( pCard.m_Count > 4 )
			{
				m_DarkDoubleDamageRate = (pCard.m_Val02 / 100.0f);
			}
		}
	}	
	
	void SetupDarkBleed()
	{
		m_bDarkBleed = false;
		m_BleedTimer = 0.0f;
		
		CCard pCard = CCardManager.Instance.GetUnPlayed( CCard.eType.DARK, CCard.eAbility.DARK_BLEED );
		if( pCard )
		{		
			m_bDarkBleed = true;	
			m_DarkBleedRate = (pCard.m_Val01 / 100.0f);
			
			if( pCard.m_Count > 4 )
			{
				m_DarkBleedRate = (pCard.m_Val02 / 100.0f);
			}
		}
	}	
	
	void SetupLifeCoinBonus()
	{
		m_bLifeCoinTimer = false;
		

		// Here m_Val01 and m_Val02 are seconds of full health per award and m_Base is the coin
		// count; none of them are percentages.
		if( CCardManager.Instance.DeckHasLifeCoin() )
		{
			CCard pCard = CCardManager.Instance.PlayLifeCoin();
			if( pCard )
			{
				m_bLifeCoinTimer = true;		
				m_LifeCoinTimer = 0.0f;
				
				if( pCard.m_Count < 5 )
				{
					m_LifeCoinRewardTime = pCard.m_Val01;
				}
				else
				{
					m_LifeCoinRewardTime = pCard.m_Val02;			
				}
				
				m_LifeCoinAward = (int)pCard.m_Base;
			}
		}		
	}
	
	public float GetHealth()
	{
		return CStats.GetValue(eKey.PERSIST_GAME_Health, 0.0f);
	}
	
	public float SustainNote()
	{
		float HealthAdj = GameManager.Instance.m_Difficulty.m_HealthGainOnSustainNote;
		HealthAdj *= m_HealthRegen;	
		
		return CStats.Add(eKey.PERSIST_GAME_Health, HealthAdj);
	}
	
	public float MissedNote()
	{
		// Each protection charge absorbs one whole miss, including any dark-card extra damage, and
		// leaves health as it was.
		if( m_MissProtection > 0 )
		{
			m_MissProtection--;
			
			return CStats.GetValue(eKey.PERSIST_GAME_Health, 0.0f); //return unaided current health
		}		
		
		float NoteHealthHit = GameManager.Instance.m_Difficulty.m_HealthHitOnMiss;		
		
		// Double damage adds its rate to the difficulty's miss hit, so 0.1 plus 0.05 removes 0.15.
		if( m_bDarkDoubleDamage )
		{
			//resolve dark card hit
			NoteHealthHit += m_DarkDoubleDamageRate;
		}

		if( m_bDarkComboPoison )
		{
			CScoring.Instance.ReduceScore( m_bDarkComboPoisonRate );
			
			NoteHealthHit = m_bDarkComboPoisonRate;
		}
				
		return HealthHit( NoteHealthHit );
	}
	
	public float HealthHit( float baseHealthLoss )
	{
		// Misses and bleed both come through here, so either one can trigger the second chance or
		// the chunk restore.
		float Health = CStats.Add(eKey.PERSIST_GAME_Health, -baseHealthLoss);
		
		// Example: health 0.05 and a 0.1 hit gives -0.05. With a second chance of 0.5, health
		// becomes 0.5; without one, it is pinned at 0.
		if( Health < 0.0f )
		{
			if( m_bSecondChanceToPlay )
			{
				m_bSecondChanceToPlay = false;
				
				Health = m_HealthSecondChance;
				
				Debug.Log("HEALTH SECOND CHANCE:"+Health);
			}
			else
			{
				Health = 0.0f;
			}
			
			CStats.SetValue(eKey.PERSIST_GAME_Health, Health);
		}
		else if( m_bHealthChunk && (Health < m_HealthChunkThreshold) )
		{
			// The chunk restore fires at most once per run, and only on a hit that leaves health
			// between 0 and the threshold. For example, 0.2 with factor 1.2 becomes 0.24.
			m_bHealthChunk = false;
			
			Debug.Log("HEALTH CHUNK RESTORE:"+m_HealthChunkRestore);
			
			Health *= m_HealthChunkRestore;
			CStats.SetValue(eKey.PERSIST_GAME_Health, Health);			
		}
		
		return Health;	
	}

	public float GotNote()
	{
		float HealthAdj = GameManager.Instance.m_Difficulty.m_HealthGainOnSuccess;
		HealthAdj *= m_HealthRegen;
				
		float Health = CStats.Add(eKey.PERSIST_GAME_Health, HealthAdj);				
		// Reaching 0.75 sets a GameManager flag that this class never clears.
		if( Health >= 0.75f )
		{
			//check to see if we need to CAP regain
			GameManager.Instance.m_bOnlyPlayHitIfRecoveredSufficientHealth = true;	
		}
				
		
		return Health;
	}

	void Update()
	{
		// Both timers advance by the game timer's delta and only in the GAMEPLAY state.
		if( GameManager.Instance.m_State01 == GameManager.eGameState.GAMEPLAY )
		{
			if( m_bLifeCoinTimer )
			{
				float Health = CStats.GetValue(eKey.PERSIST_GAME_Health, 0.0f);
				// The life coin clock only runs while health is at least 1.0, and any dip restarts
				// it from zero.
				if( Health < 1.0f )
				{
					//no penalty - set time clock = 0
					m_LifeCoinTimer = 0.0f;
				}
				else
				{
					m_LifeCoinTimer += CTimerTools.Instance.GameDeltaTime();
				
					if( m_LifeCoinTimer >= m_LifeCoinRewardTime )
					{
						// Subtracting rather than zeroing keeps the overshoot. With a 10 s reward
						// time, reaching 10.3 s awards coins and leaves 0.3 s on the clock.
						m_LifeCoinTimer -= m_LifeCoinRewardTime;
						
						CScoring.Instance.AddGameplayCoins( m_LifeCoinAward );
					}
				}
			}
			
			if( m_bDarkBleed )
			{
				m_BleedTimer += CTimerTools.Instance.GameDeltaTime();
				// Bleed applies its rate once per accumulated second through HealthHit.
				if( m_BleedTimer >= 1.0f )
				{
					Debug.Log("DARK BLEED:"+m_DarkBleedRate);
					m_BleedTimer--;
				
					HealthHit( m_DarkBleedRate );
				}
			}
		}
	}	
}
