/*
 * Each frame, reads the active deck from CCardManager and takes the card in slot m_DeckBonusSlot.
 * It builds a sentence for that card's ability through a switch on the card's type, shows the icon
 * for the ability, and copies the sentence to the label. Numbers in the text come from m_Val02
 * once the card's achievement is completed and from m_Val01 before that, with m_Base as the second
 * parameter.
 */
using UnityEngine;

public class CDeckStatsDisplay : MonoBehaviour 
{	public int m_DeckBonusSlot		= 0;
	public UILabel m_CardAbilityDetails;
	
	public string m_SlotString;
	public float m_Value01			= 0.0f;
	public UISprite[] m_Icons;
//-----------------------------------------------------------------------------
	void Start () 
	{	
	}
	
	//-----------------------------------------------------------------------------
	private float GetCardVal(CCard pCard)
	{
		// For example, with m_Val01 5 and m_Val02 10, a COIN_BONUS card reads "+5 Coins" and
		// changes to "+10 Coins" once its achievement completes. The card must have an
		// achievement.
		float	amount = pCard.m_Val01;
		if(pCard.m_Achievement.IsCompleted())
		{	amount = pCard.m_Val02;
		}			
		return amount;
	}

	//-----------------------------------------------------------------------------
	private void HealthCardTally(CCard pCard)
	{					
		float	amtBase	= pCard.m_Base;
		float	amt		= GetCardVal(pCard);
		// An ability that does not belong to the card's type matches no case, so m_SlotString
		// stays empty from the reset in TallyDeckStats.
		switch(pCard.m_Ability)
		{
			case CCard.eAbility.HEALTH_2ND_CHANCE:
				m_SlotString="Revive Once with " + amt + "% HEALTH";
	   			break;
			case CCard.eAbility.HEALTH_CHUNK:
				m_SlotString="HEAL " + amt + "% WHEN HEALTH AT " + amtBase + "%";
	   			break;
			case CCard.eAbility.HEALTH_PROTECT:
	   			m_SlotString="PROTECTION FOR " + amt + " MISSES";
	   			break;
			case CCard.eAbility.HEALTH_REGEN:
	   			m_SlotString="+" + amt + "% HEALTH PER HIT";
	   			break;
		}		
	}

	//-----------------------------------------------------------------------------
	private void CoinCardTally(CCard pCard)
	{
		float	amtBase	= pCard.m_Base;
		float	amt		= GetCardVal(pCard);
		string[] RankTexts = {"SSS","A","B","C","D"};
		switch(pCard.m_Ability)
		{			
			case CCard.eAbility.COIN_BONUS:
				m_SlotString="+" + amt + " Coins";
	   			break;
			case CCard.eAbility.COIN_BOOP_COINS:
				m_SlotString=amt + " Coins per " + amtBase + " Consecutive Boops";
	   			break;
			case CCard.eAbility.COIN_GAMBLER:
				// m_Base is truncated to a rank index: 0 is SSS and 4 is D, so a base of 2 reads
				// "B+ Rank". It must lie in 0..4.
				m_SlotString=amt + " Coins if " + RankTexts[(int)amtBase] + "+ Rank";
	   			break;
			case CCard.eAbility.COIN_LIFE_COINS:
				m_SlotString=amt + " COIN EVERY " + amtBase + " SECS AT FULL HEALTH";
	   			break;
		}
	}

	//-----------------------------------------------------------------------------
	private void ScoreCardTally(CCard pCard)
	{
		float	amtBase	= pCard.m_Base;
		float	amt		= GetCardVal(pCard);
		switch(pCard.m_Ability)
		{
			case CCard.eAbility.SCORE_BOOP_PTS:
				m_SlotString="+" + amt + " PTS PER BOOP";
				break;
			case CCard.eAbility.SCORE_COMBO_BOOST:
				m_SlotString="At x" + amtBase + " COMBO JUMP TO x" + amt;
				break;
			case CCard.eAbility.SCORE_PERCENTAGE_PTS:
				m_SlotString="Earn +" + amt + "% EXTRA of Total Score";
				break;
			case CCard.eAbility.SCORE_PTS_BONUS:
				m_SlotString="+" + amt + " Points";
				break;
		}
	}

	//-----------------------------------------------------------------------------
	private void DarkCardTally(CCard pCard)
	{					
		float	amtBase	= pCard.m_Base;
		float	amt		= GetCardVal(pCard);
		
		switch(pCard.m_Ability)
		{	
			case CCard.eAbility.DARK_BLEED:
				m_SlotString="Lose " + amt + "% Health per sec.";
				break;
			case CCard.eAbility.DARK_COMBO_POISON:
				// Below 5 copies the health penalty is included; at 5 or more only the combo break
				// is shown.
				if(pCard.m_Count < 5)
				{	m_SlotString="Combo Breaks and -" + amt + "% Health";
				}
				else
				{	m_SlotString="Combo Breaks";
				}
				break;
			case CCard.eAbility.DARK_DOUBLE_DAMAGE:
				m_SlotString="+" + amt + "% per Miss";
				break;
			case CCard.eAbility.DARK_HEALTH_CHOP:
				m_SlotString="Health reduced by " + amt + "%";
				break;
		}
	}

	//--------------------------------------------------------------------------------------------------------------
	private void TallyDeckStats(CDeck pDeck)
	{	
		// Reset every call so that an unmatched type or ability leaves the label blank rather than
		// showing an older card's text.
		m_SlotString="";
		int 	Slot = m_DeckBonusSlot;
		// m_DeckBonusSlot must be a valid index into the deck's card list.
		CCard 	pCard = pDeck.m_CardPrefabs[Slot];
		// Holds the raw m_Val01 whatever the achievement state, unlike the text, which may use
		// m_Val02.
		m_Value01 = pCard.m_Val01;
		
		switch(pCard.m_Type )
		{	case CCard.eType.HEALTH:
				HealthCardTally(pCard);
				break;		
			case CCard.eType.COIN:
				CoinCardTally(pCard);
				break;
			case CCard.eType.SCORE:
				ScoreCardTally(pCard);
				break;
			case CCard.eType.DARK:
				DarkCardTally(pCard);
				break;
			default:
				break;
		}		
	
		//---------------ICONS
		for(int i=0;i<m_Icons.Length;i++)
		{	NGUITools.SetActive(m_Icons[i].gameObject,false);
		}
		
		int index = (int)pCard.m_Ability;
		NGUITools.SetActive(m_Icons[index].gameObject,true);
	}
	
	//-----------------------------------------------------------------------------
	private void Update()
	{
		if(CCardManager.Instance.m_ActiveDeck!=null)
		{	TallyDeckStats(CCardManager.Instance.m_ActiveDeck.m_Deck);
		}
		
		// With no active deck, no new text is built and the label keeps the last sentence.
		if(m_CardAbilityDetails!=null)
		{	m_CardAbilityDetails.text=m_SlotString;
		}
	}

}
