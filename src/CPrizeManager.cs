/*
 * Gathers prizes from a scratch card or a rank-up into m_WinningPrizes and m_CashAward through
 * AddPrize, then shows them one popup at a time. CollectPrizes or StartXPPrizeNotification starts
 * the chain. Each ShowPrizeNotification call offers the prize at m_PrizeNotificationIndex and
 * advances the index, and CPrizeCollection.ShowNextNotification calls it again for the next prize.
 * Each offer writes display strings into CStats and starts a named coroutine that waits 0.25 s
 * before showing an overlay. Past the last prize, state is reset and the overlay is closed or the
 * main menu is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CPrizeManager : MonoBehaviour
{
	public GameObject m_CashPrizePanelOverlay;
	public GameObject m_CardPrizePanelOverlay;
	public GameObject m_CardPackPrizePanelOverlay;
	public GameObject m_CardDeckPrizePanelOverlay;

	public GameObject[] m_ScratchCardsPrizePanelOverlay;
	public GameObject m_ParentScreen;

	public List<ePrize> m_WinningPrizes;

	/// <summary>
	/// Last overlay shown; after MakeNewPrizePopup it holds the instantiated copy, which
	/// RemoveOverlay receives when the chain ends.
	/// </summary>
	public GameObject m_CurrentOverlay =null;

	public bool m_bXPrizesShowing = false;
	public int m_ScratchCardIndex = 0;

	private static CPrizeManager m_Instance;

	public int m_CashAward = 0;
	/// <summary>
	/// Position in m_WinningPrizes of the next prize to show; ShowPrizeNotification increments it,
	/// and Reset and CollectPrizes set it back to 0.
	/// </summary>
	private int m_PrizeNotificationIndex =0;
	private string m_DailyBonus = "SCRATCHCARD";
	private string m_XPBonus = "RANK-UP";

	public CDailyBonusScreen m_ScratchCardPrizeScreen;
	public GameObject[] m_ScratchCardParentPanels;
	private GameObject m_ScreenParent;
	private GameObject m_ActiveOverlay;

	public bool m_bDailyBonusMode = false;

	/// <summary>
	/// m_Instance is set only in Awake; reading this before any instance has woken logs an error
	/// and returns null.
	/// </summary>
	public static CPrizeManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// It's not attached to a Monobehaviour; that's not allowed.
				Debug.LogError("You must attach this script to a Monobehaviour. Also, don't call it from Awake");
			}

			return m_Instance;
		}
	}

	// Use this for initialization
	void Awake()
	{
		Debug.Log("CPrizeManager has awoken...");
		m_Instance = this;
	}

	/// <summary>
	/// Clears all collection state so the next card or rank-up starts from an empty prize list, no
	/// cash and index 0.
	/// </summary>
	public void Reset()
	{
		 m_CashAward = 0;
		 m_bXPrizesShowing = false;
		 m_WinningPrizes = new List<ePrize>();
		 m_PrizeNotificationIndex = 0;
	}

	void OnEnable()
	{
	}

	/// <summary>
	/// Coin prizes are merged: only a coin prize arriving while m_CashAward is 0 enters the list,
	/// and later ones just add to the total. Winning 150 then 300 leaves one PRIZE_150_COINS entry
	/// and m_CashAward 450, and that entry later offers all 450 coins. Cards, packs and unlisted
	/// ids each get their own entry.
	/// </summary>
	public void AddPrize(ePrize prizeId)
	{
		switch(prizeId)
		{
			case ePrize.PRIZE_150_COINS:
				MasterAudio.PlaySound("SFXRevealPrizeCoin");
				if(m_CashAward == 0)
					m_WinningPrizes.Add(prizeId);
				m_CashAward += 150;
				break;
			case ePrize.PRIZE_300_COINS:
				MasterAudio.PlaySound("SFXRevealPrizeCoin");
				if(m_CashAward == 0)
					m_WinningPrizes.Add(prizeId);
				m_CashAward += 300;
				break;
			case ePrize.PRIZE_1000_COINS:
				MasterAudio.PlaySound("SFXRevealPrizeCoin");
				if(m_CashAward == 0)
					m_WinningPrizes.Add(prizeId);
				m_CashAward += 1000;
				break;
			case ePrize.PRIZE_COMMON_CARD:
			case ePrize.PRIZE_UNCOMMON_CARD:
			case ePrize.PRIZE_RARE_CARD:
			case ePrize.PRIZE_VERY_RARE_CARD:
			case ePrize.PRIZE_LEGENDARY_CARD:
				MasterAudio.PlaySound("SFXRevealPrizeCard");
				m_WinningPrizes.Add(prizeId);
				break;
			case ePrize.PRIZE_RUBY_CARD_PACK:
			case ePrize.PRIZE_JADE_CARD_PACK:
			case ePrize.PRIZE_DIAMOND_CARD_PACK:
				MasterAudio.PlaySound("SFXRevealPrizeCard");
				m_WinningPrizes.Add(prizeId);
				break;
			default:
				m_WinningPrizes.Add(prizeId);
				break;
		}

	}

	/// <summary>
	/// A busted card throws away every prize and all cash collected so far, and records the bust in
	/// CStats.
	/// </summary>
	public void DiscardPrizes()
	{
		MasterAudio.PlaySound("SFXRevealX");
		m_WinningPrizes.Clear();
		m_CashAward = 0;
		CStats.SetValue(eKey.BOOL_ScratchCardBusted, true);
	}

	/// <summary>
	/// Restarts the index at 0 so the chain shows the list from its first entry; with nothing won,
	/// it goes straight to the same exit ShowPrizeNotification uses.
	/// </summary>
	public void CollectPrizes()
	{
		MasterAudio.PlaySound("SFXCollectDiscard");
		m_PrizeNotificationIndex = 0;
		int prizes = m_WinningPrizes.Count;

		Debug.Log("CPrizeManager::CollectPrizes:" +prizes);

		for (int i =0; i<prizes; i++)
		{
			Debug.Log("Prize:" + m_WinningPrizes[i]);
		}

		if(prizes > 0)
		{
			MasterAudio.PlaySound("SFXRevealPrizeCard");
			ShowPrizeNotification();
		}
		else
		{
			if(m_bDailyBonusMode)
				MenuManager.Instance.NavigateToSceneAndPanel("MenusMinimalSet", "SCREEN_DemoMain");
			else
				MenuManager.Instance.RemoveOverlay(m_CurrentOverlay);
		}
	}

	public void ScratchCardPrize()
	{
		Debug.Log("CPrizeManager::ScratchCardPrize");
		MenuManager.Instance.NavigateToSceneAndPanel("MenusScratchcard", "SCREEN_Scratchcard");
	}

	/// <summary>
	/// Returns true as soon as one entry is an XP_ prize; an empty list returns false without
	/// looping.
	/// </summary>
	public bool HasXPPrizes()
	{
		if(m_WinningPrizes.Count == 0)
		{
			return false;
		}

		for(int i = 0; i<m_WinningPrizes.Count; i++)
		{
			ePrize prizeID = m_WinningPrizes[i];

			if(prizeID == ePrize.XP_PRIZE_100_COINS ||
			   prizeID == ePrize.XP_PRIZE_150_COINS ||
			   prizeID == ePrize.XP_PRIZE_175_COINS ||
			   prizeID == ePrize.XP_PRIZE_200_COINS ||
			   prizeID == ePrize.XP_PRIZE_250_COINS ||
			   prizeID == ePrize.XP_CARD_DECK ||
			   prizeID == ePrize.XP_SCRATCH_CARD_BRONZE ||
			   prizeID == ePrize.XP_SCRATCH_CARD_SILVER ||
			   prizeID == ePrize.XP_SCRATCH_CARD_GOLD ||
			   prizeID == ePrize.XP_ACHIEVEMENT_CARD ||
			   prizeID == ePrize.XP_PRIZE_JADE_CARD_PACK ||
			   prizeID == ePrize.XP_PRIZE_RUBY_CARD_PACK ||
			   prizeID == ePrize.XP_PRIZE_DIAMOND_CARD_PACK ||
			   prizeID == ePrize.XP_PRIZE_COMMON_CARD ||
			   prizeID == ePrize.XP_PRIZE_UNCOMMON_CARD ||
			   prizeID == ePrize.XP_PRIZE_RARE_CARD ||
			   prizeID == ePrize.XP_PRIZE_VERY_RARE_CARD ||
			   prizeID == ePrize.XP_PRIZE_LEGENDARY_CARD
			   )
			{
				return true;
			}
		}

		return false;
	}

	public void StartXPPrizeNotification()
	{
		ShowPrizeNotification();
	}

	/// <summary>
	/// Each call handles exactly one prize and leaves the next prize for a later call.
	/// </summary>
	public void ShowPrizeNotification()
	{
		Debug.Log("ShowPrizeNotification");

		// Past the last entry, Reset runs before leaving, so any later call meets an empty list at
		// index 0 and ends the same way.
		if(m_PrizeNotificationIndex >= m_WinningPrizes.Count)
		{
			Reset();

			if(m_bDailyBonusMode)
				MenuManager.Instance.NavigateToSceneAndPanel("MenusMinimalSet", "SCREEN_DemoMain");
			else
				MenuManager.Instance.RemoveOverlay(m_CurrentOverlay);
			return;
		}

		ePrize prize = m_WinningPrizes[m_PrizeNotificationIndex];

		switch(prize)
		{
		case ePrize.PRIZE_JADE_CARD_PACK:
			OfferCardPackAward(IAPManager.Instance.m_CardPackId_Jade);
			break;
		case ePrize.PRIZE_RUBY_CARD_PACK:
			OfferCardPackAward(IAPManager.Instance.m_CardPackId_Ruby);
			break;
		case ePrize.PRIZE_DIAMOND_CARD_PACK:
			OfferCardPackAward(IAPManager.Instance.m_CardPackId_Diamond);
			break;
		// All three coin ids offer the merged total rather than their own amount, because AddPrize
		// kept only one coin entry.
		case ePrize.PRIZE_150_COINS:
			OfferCurrencyAward(m_CashAward);
			break;
		case ePrize.PRIZE_300_COINS:
			OfferCurrencyAward(m_CashAward);
			break;
		case ePrize.PRIZE_1000_COINS:
			OfferCurrencyAward(m_CashAward);
			break;
		case ePrize.PRIZE_COMMON_CARD:
			OfferCardAward();
			break;
		case ePrize.PRIZE_UNCOMMON_CARD:
			OfferCardAward();
			break;
		case ePrize.PRIZE_RARE_CARD:
			CStats.SetValue(eKey.BOOL_WinRareCard, true);
			OfferCardAward();
			break;
		case ePrize.PRIZE_VERY_RARE_CARD:
			OfferCardAward();
			break;
		case ePrize.PRIZE_LEGENDARY_CARD:
			OfferCardAward();
			break;

		//XP rewards

		case ePrize.XP_PRIZE_100_COINS:
			OfferCurrencyAwardXP(100);
			break;
		case ePrize.XP_PRIZE_150_COINS:
			OfferCurrencyAwardXP(150);
			break;
		case ePrize.XP_PRIZE_175_COINS:
			OfferCurrencyAwardXP(175);
			break;
		case ePrize.XP_PRIZE_200_COINS:
			OfferCurrencyAwardXP(200);
			break;
		case ePrize.XP_PRIZE_250_COINS:
			OfferCurrencyAwardXP(250);
			break;
		case ePrize.XP_CARD_DECK:
			OfferCardDeckAwardXP();
			break;
		case ePrize.XP_SCRATCH_CARD_BRONZE:
			CStats.SetValue(eKey.UI_StoreStringStat01, "BRONZE");
			OfferScratchCardXP(0);
			break;
		case ePrize.XP_SCRATCH_CARD_SILVER:
			CStats.SetValue(eKey.UI_StoreStringStat01, "SILVER");
			OfferScratchCardXP (1);
			break;
		case ePrize.XP_SCRATCH_CARD_GOLD:
			CStats.SetValue(eKey.UI_StoreStringStat01, "GOLD");
			OfferScratchCardXP (2);
			break;
		case ePrize.XP_ACHIEVEMENT_CARD:
			OfferAchievementCardAwardXP();
			break;
		case ePrize.XP_PRIZE_JADE_CARD_PACK:
			OfferCardPackAwardXP(IAPManager.Instance.m_CardPackId_Jade);
			break;
		case ePrize.XP_PRIZE_RUBY_CARD_PACK:
			OfferCardPackAwardXP(IAPManager.Instance.m_CardPackId_Ruby);
			break;
		case ePrize.XP_PRIZE_DIAMOND_CARD_PACK:
			OfferCardPackAwardXP(IAPManager.Instance.m_CardPackId_Diamond);
			break;
		case ePrize.XP_PRIZE_COMMON_CARD:
		case ePrize.XP_PRIZE_UNCOMMON_CARD:
		case ePrize.XP_PRIZE_RARE_CARD:
		case ePrize.XP_PRIZE_VERY_RARE_CARD:
		case ePrize.XP_PRIZE_LEGENDARY_CARD:
			OfferCardAwardXP();
			break;

		default:
			Debug.Log("Unknown Prize");
			break;
		}
	
		// The index advances at once, before the delayed popup appears, so the next call moves on
		// to the following prize.
		m_PrizeNotificationIndex++;
	}

	/// <summary>
	/// Finds the object named Panel_Overlay and instantiates a copy of the given template under it.
	/// Assigning transform.parent keeps the world scale, so the copy's local scale is reset to one
	/// under its new parent.
	/// </summary>
	public void MakeNewPrizePopup(GameObject pOverlay)
	{
		m_ScreenParent = GameObject.Find("Panel_Overlay");
		m_ActiveOverlay = Instantiate(pOverlay) as GameObject;
		m_ActiveOverlay.transform.parent = m_ScreenParent.transform;
		m_ActiveOverlay.transform.localScale = Vector3.one;

		NGUITools.SetActive(m_ActiveOverlay, true);
		m_CurrentOverlay = m_ActiveOverlay;
	}

	/// <summary>
	/// Writes the rank-up heading, for example "RANK-UP SCRATCHCARD", and schedules the popup for
	/// the chosen tier index.
	/// </summary>
	void OfferScratchCardXP(int card)
	{
		m_ScratchCardIndex = card;
		CStats.SetValue(eKey.UI_StoreStringStat02, m_XPBonus + " SCRATCHCARD");
		CStats.SetValue(eKey.UI_StoreStringStat01, string.Empty);
		// Coroutines are started by name so that StopCoroutine with the same name can cancel a
		// pending popup of this kind before the new one is scheduled.
		StopCoroutine("WaitBeforeNotifyingScratchCard");
		StartCoroutine("WaitBeforeNotifyingScratchCard", card);
	}

	/// <summary>
	/// card must be a valid index of m_ScratchCardsPrizePanelOverlay; ShowPrizeNotification passes
	/// only 0, 1 or 2 for bronze, silver or gold.
	/// </summary>
	IEnumerator WaitBeforeNotifyingScratchCard(int card)
	{
		yield return new WaitForSeconds(0.25f);

		//create things in menu
		if(m_ScratchCardsPrizePanelOverlay[card])
		{
			m_CurrentOverlay = m_ScratchCardsPrizePanelOverlay[card];
			MakeNewPrizePopup(m_CurrentOverlay);
		}
	}

	/// <summary>
	/// Daily-bonus cash award: stores the amount under ROULETTE_CURRENCY_AWARD and also passes it
	/// to the coroutine that credits it.
	/// </summary>
	void OfferCurrencyAward(int awardAmount)
	{
		Debug.Log("CPrizeManager::OfferCurrencyAward");
		CStats.SetValue(eKey.UI_StoreStringStat02, m_DailyBonus);
		CStats.SetValue(eKey.UI_StoreStringStat01, "BOOP COINS");
		CStats.SetValue(eKey.ROULETTE_CURRENCY_AWARD, awardAmount);
		StopCoroutine("WaitBeforeNotifyingCash");
		StartCoroutine("WaitBeforeNotifyingCash", awardAmount);
	}

	/// <summary>
	/// Same as OfferCurrencyAward but with the heading "RANK-UP BONUS"; both use one coroutine
	/// name, so either cancels the other's pending popup.
	/// </summary>
	void OfferCurrencyAwardXP(int awardAmount)
	{
		Debug.Log("CPrizeManager::OfferCurrencyAwardXP");
		CStats.SetValue(eKey.UI_StoreStringStat02, m_XPBonus + " BONUS");
		CStats.SetValue(eKey.UI_StoreStringStat01, "BOOP COINS");
		CStats.SetValue(eKey.ROULETTE_CURRENCY_AWARD, awardAmount);
		StopCoroutine("WaitBeforeNotifyingCash");
		StartCoroutine("WaitBeforeNotifyingCash", awardAmount);
	}

	/// <summary>
	/// Currency is credited through IAPManager only when the cash overlay template is set and only
	/// after the delay, so stopping the coroutine before then credits nothing.
	/// </summary>
	IEnumerator WaitBeforeNotifyingCash(float awardAmount)
	{
		yield return new WaitForSeconds(0.25f);

		if(m_CashPrizePanelOverlay)
		{
			m_CurrentOverlay = m_CashPrizePanelOverlay;
			MakeNewPrizePopup(m_CurrentOverlay);
			IAPManager.Instance.AddGameCurrency(awardAmount);
		}
	}

	void OfferCardAward()
	{
		CStats.SetValue(eKey.UI_StoreStringStat02, m_DailyBonus);
		CStats.SetValue(eKey.UI_StoreStringStat01, "GAME CARD");
		StopCoroutine("WaitBeforeNotifyingCard");
		StartCoroutine("WaitBeforeNotifyingCard");
	}

	void OfferCardAwardXP()
	{
		CStats.SetValue(eKey.UI_StoreStringStat02, m_XPBonus + " BONUS");
		CStats.SetValue(eKey.UI_StoreStringStat01, "GAME CARD");
		StopCoroutine("WaitBeforeNotifyingCard");
		StartCoroutine("WaitBeforeNotifyingCard");
	}

	IEnumerator WaitBeforeNotifyingCard()
	{
		yield return new WaitForSeconds(0.25f);

		if(m_CardPrizePanelOverlay)
		{
			m_CurrentOverlay = m_CardPrizePanelOverlay;
			CCardManager.Instance.SingleCardAward();
			MakeNewPrizePopup(m_CurrentOverlay);
		}
	}

	void OfferAchievementCardAwardXP()
	{
		CStats.SetValue(eKey.UI_StoreStringStat02, m_XPBonus);
		CStats.SetValue(eKey.UI_StoreStringStat01, "ACHIEVEMENT CARD");
		StopCoroutine("WaitBeforeNotifyingAchievementCard");
		StartCoroutine("WaitBeforeNotifyingAchievementCard");
	}

	IEnumerator WaitBeforeNotifyingAchievementCard()
	{
		yield return new WaitForSeconds(0.25f);

		if(m_CardPrizePanelOverlay)
		{
			m_CurrentOverlay = m_CardPrizePanelOverlay;
			CCardManager.Instance.AchievementCardAward();
			MakeNewPrizePopup(m_CurrentOverlay);
		}
	}

	void OfferCardPackAward(string id)
	{
		CStats.SetValue(eKey.UI_StoreStringStat02, m_DailyBonus);
		StopCoroutine("WaitBeforeNotifyingCardPack");
		StartCoroutine("WaitBeforeNotifyingCardPack", id);
	}

	void OfferCardPackAwardXP(string id)
	{
		CStats.SetValue(eKey.UI_StoreStringStat02, m_XPBonus);
		StopCoroutine("WaitBeforeNotifyingCardPack");
		StartCoroutine("WaitBeforeNotifyingCardPack", id);
	}

	/// <summary>
	/// Unlike the other coroutines, this one does not instantiate an overlay itself; it hands the
	/// pack id and the pack overlay template to IAPManager.OpenCardPackDialaog.
	/// </summary>
	IEnumerator WaitBeforeNotifyingCardPack(string id)
	{
		yield return new WaitForSeconds(0.25f);
		m_CurrentOverlay = m_CardPackPrizePanelOverlay;
		IAPManager.Instance.OpenCardPackDialaog(id, m_CardPackPrizePanelOverlay);
	}

	void OfferCardDeckAwardXP()
	{
		CStats.SetValue(eKey.UI_StoreStringStat02, m_XPBonus);
		CStats.SetValue(eKey.UI_StoreStringStat01, "GAME DECK");
		StopCoroutine("WaitBeforeNotifyingCardDeck");
		StartCoroutine("WaitBeforeNotifyingCardDeck");
	}

	/// <summary>
	/// Shows a copy of the deck overlay after the delay when its template is set.
	/// </summary>
	IEnumerator WaitBeforeNotifyingCardDeck()
	{
		yield return new WaitForSeconds(0.25f);

		if(m_CardDeckPrizePanelOverlay)
		{
			m_CurrentOverlay = m_CardDeckPrizePanelOverlay;
			MakeNewPrizePopup(m_CurrentOverlay);
		}
	}

}
