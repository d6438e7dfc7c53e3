//
// CCardManager.cs
// manages the cards deck/collection card selection/etc 
//

using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;




public class CCardManager : MonoBehaviour {
	

	/// <summary>
	/// Albums scanned by OrderCards and Update; locked albums are skipped by both.
	/// </summary>
	public List<CAlbum> m_Albums;

	/// <summary>
	/// Rarity pools rebuilt by OrderCards from unlocked albums only. Random draws remove cards from
	/// them, so during one pack award they hold only cards not yet drawn.
	/// </summary>
	public List<CCard> m_CommonCards;
	public List<CCard> m_UncommonCards;
	public List<CCard> m_RareCards;
	public List<CCard> m_VeryRareCards;
	/// <summary>
	/// Receives LEGENDARY cards in OrderCards.
	/// </summary>
	public List<CCard> m_BoopCards;
	
	public CCardCollection m_ActiveAlbum;
	/// <summary>
	/// Deck being edited; the deck-editing methods read and write its m_Deck.m_CardPrefabs slots.
	/// </summary>
	public CCardCollection m_ActiveDeck;


	/// <summary>
	/// Placeholder put into a slot to mark it empty. Save, DeckAchievement and the gameplay queries
	/// recognise empty slots by the EMPTY_SLOT type, not by this reference.
	/// </summary>
	public CCard m_EmptySlotCard;

	public CCard m_CurrentCard;
	public CAlbumControl m_AlbumControl;
	
	static CCardManager				m_Instance;
	
	/// <summary>
	/// Order matters for persistence: Save writes one count per entry in this order and Restore
	/// assigns counts back by position.
	/// </summary>
	public CCard[]					m_AllCards;
	public CDeck[]					m_Decks;
	public GameObject				m_DeckErrorOverlay;

	/// <summary>
	/// Deck read by GetUnPlayed, IsEmptyDeck and IsDarkDeck during play, as opposed to m_ActiveDeck
	/// used while editing.
	/// </summary>
	public CDeck					m_GamePlayDeck;	

	//this is used for a card pack purchased. It contains cards
	//for the rarity type purchased. It adds 1 to the total
	public List<CCard> 				m_PurchasedCardPack;
	/// <summary>
	/// StarterPackCards reads the first four entries, so this array needs at least four cards.
	/// </summary>
	public CCard[]					m_StarterPackCards;
	
	// this must be the achievement card index
	public int 						m_AchievementAwardIndex;
	public CCard[]					m_AchievementCards;
	

	
	public static CCardManager Instance
	{
		get{ 
			// m_Instance is only set in Awake, so a call before any Awake has run logs the error
			// and returns null.
			if( m_Instance == null) 
			{
				Debug.LogError("You must attach this script to a Monobehaviour. Also, don't call it from Awake");
			}
			return m_Instance; 
		}
		
	}
	
	void Awake()
	{
		Debug.Log("CCardManager has awoken...");
		// The instance is set before Restore so the saved counts and decks are loaded before Start
		// calls OrderCards.
		m_Instance = this;
		Restore();
	}
	

	public void Restore()
	{
		//Load the deck settings
		
		string ccards = PlayerPrefs.GetString( "bbdc.cards", string.Empty);
		// With no saved data, the counts stay as set on the card assets.
		if (ccards != string.Empty)
		{
			Debug.Log(ccards);
			char[] separator = new char[] { ',' };
			// Example: "3,0,1," splits to "3","0","1"; entry i sets the count of m_AllCards[i], so
			// card 0 gets 3, card 2 gets 1. A non-numeric entry makes Convert.ToInt32 throw.
			string[] cardCounts = ccards.Split( separator, StringSplitOptions.RemoveEmptyEntries );

			for( int i = 0; i < cardCounts.Length; i++ )
			{
				int count = System.Convert.ToInt32(cardCounts[i]);
				// Zero entries are skipped, so a saved 0 leaves the card's current count untouched
				// rather than clearing it.
				if (count > 0)
				{
					m_AllCards[i].m_Count = count;
				}
			}
			
		}
		
		
		for (int deck = 0; deck < m_Decks.Length; deck++)
		{
			// Each deck has its own key made from its index in m_Decks.
			string decktags = PlayerPrefs.GetString("bbdc.deck"+deck, string.Empty);
			if (decktags != string.Empty)
			{
				CDeck thisDeck = m_Decks[deck];
						
				
				Debug.Log("Deck+"+deck+"="+decktags);
				
				char[] separator = new char[] { ',' };
				string[] idCards = decktags.Split( separator, StringSplitOptions.RemoveEmptyEntries );
				
				for (int slot = 0; slot < idCards.Length; slot++)
				{
					int cardid = System.Convert.ToInt32(idCards[slot]);
					// -1 is the marker Save writes for an empty slot.
					if (cardid == -1)
					{
						thisDeck.m_CardPrefabs[slot] = m_EmptySlotCard;	
					}
					else
					{
						// Saved ids are 1-based: id 5 loads m_AllCards[4]. This matches Save only
						// while a card's achievement id equals its position in m_AllCards plus
						// one. The slot index must be within the deck's existing slot count.
						thisDeck.m_CardPrefabs[slot] = m_AllCards[cardid-1];
					}
				}
				
			}
		}		
	}
	public void Save()
	{
		Debug.Log("CCardManager::Save");

		StringBuilder cCards = new StringBuilder();
		cCards.EnsureCapacity( 2048 );

		for( int i = 0; i < m_AllCards.Length; i++ )
		{
			// Example: counts 3, 0, 1 give "3,0,1,"; Restore drops the trailing empty entry with
			// RemoveEmptyEntries.
			cCards.Append( m_AllCards[i].m_Count.ToString()+"," );
		}				
		PlayerPrefs.SetString( "bbdc.cards", cCards.ToString() );
		
		for (int deck = 0; deck < m_Decks.Length; deck++)
		{
			StringBuilder cCards2 = new StringBuilder();
			cCards2.EnsureCapacity(256);
			
			CDeck thisDeck = m_Decks[deck];
				
			foreach( CCard card in thisDeck.m_CardPrefabs )
			{
				if (card.m_Type == CCard.eType.EMPTY_SLOT) //empty slot
				{
					cCards2.Append("-1,");
				}
				else
				{
					// Non-empty slots store the card's achievement id, which Restore turns back
					// into m_AllCards[id-1].
					cCards2.Append(card.m_Achievement.m_Id.ToString()+",");
				}
			}
			
			PlayerPrefs.SetString("bbdc.deck"+deck, cCards2.ToString());
			
		}	
		
	}
	
	
	// Use this for initialization
	void Start () 
	{
		OrderCards();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Recomputed every frame: the highest copy count among owned, counted cards in unlocked
		// albums.
		int maxcardcpys = 0;
		bool maxcardsandachievement = false;
		
		foreach(CAlbum a in m_Albums)
		{
			if (a.m_bLocked) 
			{ 
				continue; 
			}
			foreach(CCard c in a.m_Cards)
			{
				if (c.m_Count == 0) 
				{ 
					continue; 
				}
				if (c.m_bDoNotCount)
				{
					continue;	
				}
				if (c.m_Count > maxcardcpys)
				{
					maxcardcpys = c.m_Count;	
				}
				// Five copies is the same threshold at which abilities switch from m_Val01 to
				// m_Val02.
				if (c.m_Achievement.IsCompleted() && c.m_Count >= 5)
				{
					maxcardsandachievement = true;	
				}
			}
		}

		CStats.SetValue(eKey.COUNT_CardCopies, maxcardcpys);
		// This stat is only ever set to true here, never cleared.
		if (maxcardsandachievement)
		{
			CStats.SetValue(eKey.BOOL_MaxCardsAndAchievement, true);
		}
	}
	
	public string FormatCardAbility(CCard pCard)
	{
		
		
		string output = string.Empty;
		
		// Example: m_Val01 10, m_Val02 20, 5 or more copies, description "Gain [V1] coins" gives
		// "Gain 20 coins".
		float val = pCard.m_Val01;
		
		//if we have 5 or more copies of the same card we get it's val02
		if (pCard.m_Count >= 5) 
		{
			val = pCard.m_Val02;
		}
		
		
		// [P1] is checked first and gets " percent" appended; [V1] gets the bare value. Only the
		// first occurrence of the token is replaced.
		int loc = pCard.m_Description.IndexOf("[P1]");
		
		
		// Val01 or Val02
		if (loc == -1)
		{
			loc = pCard.m_Description.IndexOf("[V1]");
			
			if (loc == -1)
			{
				output = pCard.m_Description;
			}
			else
			{
				string before = pCard.m_Description.Substring(0,loc);
				// Both tokens are four characters long, hence the +4 to skip past the token.
				string after = pCard.m_Description.Substring(loc+4);
		
				output = before + val.ToString() + after;
			}
			return output;
		}
		
		
		
		
		string before2 = pCard.m_Description.Substring(0,loc);
		string after2 = pCard.m_Description.Substring(loc+4);

		output = before2 + val.ToString() + " percent" + after2;
		
		return output;
	}
	
	
	public void UnlockDeck(int deckIndex)
	{
		m_Decks[deckIndex].m_bLocked = false;	
	}
	
	
	/// <summary>
	/// Returns the first slot holding this exact card reference, or -1.
	/// </summary>
	int DeckCardAssignedSlot(CCard pCard)
	{
		for (int c = 0; c < m_ActiveDeck.m_Deck.m_CardPrefabs.Count; c++)
		{
			if (m_ActiveDeck.m_Deck.m_CardPrefabs[c] == pCard)
			{
				return c;	
			}
		}
		
		return -1;
	}
	
	bool DeckIsCardAssigned(CCard pCard)
	{
		for (int c = 0; c < m_ActiveDeck.m_Deck.m_CardPrefabs.Count; c++)
		{
			if (m_ActiveDeck.m_Deck.m_CardPrefabs[c] == pCard)
			{
				return true;	
			}
		}
		
		return false;
	}
	
	

	
	
	/// <summary>
	/// Matches by ability rather than by card, so any card sharing the ability is found; returns
	/// the first such slot or -1.
	/// </summary>
	int DeckSubClassAssignedSlot(CCard.eAbility abilityId)
	{
		
		for (int c = 0; c < m_ActiveDeck.m_Deck.m_CardPrefabs.Count; c++)
		{
			if (m_ActiveDeck.m_Deck.m_CardPrefabs[c].m_Ability == abilityId)
			{
				return c;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// A deck allows one card per ability; this is the check used before placing a card into a
	/// different slot.
	/// </summary>
	bool DeckSubClassUnused(CCard.eAbility abilityId)
	{
		for (int c = 0; c < m_ActiveDeck.m_Deck.m_CardPrefabs.Count; c++)
		{
			if (m_ActiveDeck.m_Deck.m_CardPrefabs[c].m_Ability == abilityId)
			{
				return false;
			}
		}
		
		return true;
	}
	
	public bool IsCardAssignedToDeck(CCard pCard)
	{
		return DeckIsCardAssigned(pCard);
	}
	
	
	public bool IsCardAbilityAssignedToDeck(CCard pCard)
	{
		return !DeckSubClassUnused(pCard.m_Ability);
	}
	

	public void ReplaceDeckCard(CCard pCard, bool bForceUpdate)
	{
		// The card takes over the slot of whichever card has the same ability; if no slot has that
		// ability, nothing is placed.
		int slot = DeckSubClassAssignedSlot(pCard.m_Ability);
		if (slot != -1)
		{
			m_ActiveDeck.m_Deck.m_CardPrefabs[slot] = pCard;
			DeckAchievement();
		}
		
		
		// Without bForceUpdate, the slot data changes but RefreshDeck is not called.
		if (bForceUpdate)
		{
			m_ActiveDeck.RefreshDeck();
		}
	}
	
	
	public void RemoveDeckCard(CCard pCard, bool bForceUpdate)
	{
		int slot = DeckCardAssignedSlot(pCard);
		if (slot != -1)
		{
			// RemoveCards runs before the slot is swapped for the placeholder.
			m_ActiveDeck.RemoveCards();
			m_ActiveDeck.m_Deck.m_CardPrefabs[slot] = m_EmptySlotCard;
			DeckAchievement();
		}
		
		if (bForceUpdate)
		{
			m_ActiveDeck.RefreshDeck();
		}
	}
	
	public void DeckAchievement()
	{
		// Once the duplicate-decks stat is set, no further checks are made.
		if (CStats.GetValue(eKey.BOOL_DuplicateDecks, false))
		{
			return;
		}
		string [] deckSignatures = new string[m_Decks.Length];
			
		for (int i = 0; i < m_Decks.Length; i++)
		{
			CDeck d = m_Decks[i];
			
			// The signature is the card names joined in slot order, skipping empty slots. Example:
			// [A, empty, B] and [A, B, empty] both give "AB" and match, while [B, A] gives "BA"
			// and does not.
			string signature = string.Empty;
			for (int c = 0; c < d.m_CardPrefabs.Count; c++)
			{
					CCard card = d.m_CardPrefabs[c];
					if (card.m_Type == CCard.eType.EMPTY_SLOT) //Empty Slot
					{
						continue; //this ignores empty slot decks
					}
					
					signature += card.m_CardName;
			}
			// ensure that empty slot decks do not count
			if (signature != string.Empty)
			{
				// Each deck is compared only with decks before it, which is enough to find any
				// pair.
				for (int c = 0; c < i; c++)
				{
					if (deckSignatures[c] == signature)
					{
							//an identical deck found... fire achievement
						CStats.SetValue(eKey.BOOL_DuplicateDecks, true);
					}
				}
			}
			deckSignatures[i] = signature;
		}
	}
	public void SetCardToActiveDeck(CCard pCard, int slot)
	{
		if (m_ActiveDeck)
		{
			// The stat is set before the checks, so even a rejected assignment marks the deck as
			// customised.
			CStats.SetValue(eKey.BOOL_CustomizedDeck, true);
			// Case one: the target slot already holds a card of the same ability, so it is swapped
			// in place and the one-per-ability rule still holds. The slot must be a valid index.
			if (m_ActiveDeck.m_Deck.m_CardPrefabs[slot].m_Ability == pCard.m_Ability)
			{
				
				//this is the same slot carry on.. replace the card
				m_ActiveDeck.m_Deck.m_CardPrefabs[slot] = pCard;
				m_ActiveDeck.RefreshDeck();
			}
			else if (DeckSubClassUnused(pCard.m_Ability))
			{
				Debug.Log("Card is assigned to slot:"+slot);
				m_ActiveDeck.m_Deck.m_CardPrefabs[slot] = pCard;
				m_ActiveDeck.RefreshDeck();
				DeckAchievement();
			}
			else
			{
				//you cannot do this... output an error overlay
				DeckAssignmentError(pCard);
			}
		}
		else
		{
			Debug.Log("NO DECK ACTIVE");
		}
		
		
	}
	
	public void DeckAssignmentError(CCard pCard)
	{
		Debug.Log("You can only have one card of each Ability per deck:"+pCard.m_Ability);
		if (m_DeckErrorOverlay != null)
		{
			NGUITools.SetActive(m_DeckErrorOverlay, true);
		}
	}
	
	

	void OrderCards()
	{
		
		//sorts the cards of the unlocked albums by rarity
		
		m_CommonCards.Clear();
		m_UncommonCards.Clear();
		m_RareCards.Clear();
		m_VeryRareCards.Clear();
		m_BoopCards.Clear();
		
	
		// Owning an album's purchase item unlocks it here, and m_bLocked stays false afterwards.
		foreach( CAlbum a in m_Albums )
		{
			
			if (IAPManager.Instance.DoWeOwnThisItem(a.m_IAPTag.m_Identifier))
			{
				a.m_bLocked = false;	
			}
			
			if (a.m_bLocked) { continue; }
			
			foreach( CCard c in a.m_Cards )
			{
				// Rarities other than the five listed are not added to any pool.
				switch (c.m_Rarity)
				{
				case CCard.eRarity.COMMON:
				{
					m_CommonCards.Add(c);
					break;	
				}
				case CCard.eRarity.UNCOMMON:
				{
					m_UncommonCards.Add(c);
					break;	
				}
				case CCard.eRarity.RARE:
				{
					m_RareCards.Add(c);
					break;	
				}
				case CCard.eRarity.VERY_RARE:
				{
					m_VeryRareCards.Add(c);
					break;	
				}
				case CCard.eRarity.LEGENDARY:
				{
					m_BoopCards.Add(c);
					break;	
				}
				}
			}
		}
	}
	
	CCard GetRandomCardSetA(List<CCard> pCardList)
	{
		// The list must be non-empty. The chosen card is removed from the list so a later draw in
		// the same pack cannot repeat it.
		var cards = pCardList.ToArray();
		
		int i = NGUITools.RandomRange(0, cards.Length-1);
		
		pCardList.Remove(cards[i]);
		return cards[i];
	}
	
	CCard GetRandomCardSetAB(List<CCard> pCardList01, float chance01, List<CCard> pCardList02)
	{
		
		CCard[] cards;
		List<CCard> selected;
		
		// One roll in the range 0 to 1 decides the list. Example: chance01 0.5 and roll 0.7
		// selects the second list. The selected list must be non-empty.
		float rnd = UnityEngine.Random.value;
		
		if (rnd < chance01)
		{
			selected = pCardList01;
		}
		else
		{
			selected = pCardList02;
		}
		
		cards = selected.ToArray();
		int i = NGUITools.RandomRange(0, cards.Length-1);
		
		selected.Remove(cards[i]);
		return cards[i];
	}
	
	CCard GetRandomCardSetABC(List<CCard> pCardList01, float chance01, List<CCard> pCardList02, float chance02, List<CCard> pCardList03)
	{
		
		CCard[] cards;
		List<CCard> selected;
		
		float rnd = UnityEngine.Random.value;
		
		// Chances are cumulative thresholds. Example from the silver pack (0.8, 0.15): roll 0.9
		// fails 0.8 but passes 0.95, so the second list is used; roll 0.97 selects the third.
		if (rnd < chance01)
		{
			selected = pCardList01;
		}
		else if (rnd < (chance01+chance02))
		{
			selected = pCardList02;
		}
		else
		{
			selected = pCardList03;
		}
		
		cards = selected.ToArray();
		int i = NGUITools.RandomRange(0, cards.Length-1);
		
		selected.Remove(cards[i]);
		return cards[i];
	}
	
	CCard GetRandomCardSetABCD(List<CCard> pCardList01, float chance01, List<CCard> pCardList02, float chance02, List<CCard> pCardList03, float chance03, List<CCard> pCardList04)
	{
		
		CCard[] cards;
		List<CCard> selected;
		
		float rnd = UnityEngine.Random.value;
		
		// Example from the bronze pack (0.5, 0.15, 0.049): thresholds 0.5, 0.65 and 0.699, so a
		// roll of 0.699 or more (about 30%) lands on the fourth list.
		if (rnd < chance01)
		{
			selected = pCardList01;
		}
		else if (rnd < (chance01+chance02))
		{
			selected = pCardList02;
		}
		else if (rnd < (chance01+chance02+chance03))
		{
			selected = pCardList03;
		}
		else
		{
			selected = pCardList04;
		}
		
		cards = selected.ToArray();
		int i = NGUITools.RandomRange(0, cards.Length-1);
		
		selected.Remove(cards[i]);
		return cards[i];
	}
	

	
	void ProcessCardsForAlbum()
	{
		// The same card drawn twice in one pack is counted twice. A first copy sets the count to 1
		// and flags the card as new.
		foreach( CCard card in m_PurchasedCardPack )
		{
			if (card.m_Count == 0)
			{
				card.m_Count = 1;
				card.m_bIsNew = true;
			}
			else
			{
				card.m_Count++;
			}
			
		}
		
		// the draws took their cards out of the rarity lists, so they are sorted anew
		OrderCards();
	}
	
	void ProcessStarterPackCardsForAlbum()
	{
		foreach( CCard card in m_PurchasedCardPack )
		{
			// An unowned card is flagged new and its achievement is marked completed, but its
			// count stays 0.
			if (card.m_Count == 0)
			{
				card.m_Achievement.m_bCompleted = true;
				card.m_bIsNew = true;
			}
			else
			{
				card.m_Count++;
			}
			
		}
		
	}
	
	public void BronzeCardSetAward()
	{
		// OrderCards first refills the pools and applies album unlocks, so draws see every
		// unlocked card again.
		OrderCards();
		
		m_PurchasedCardPack = new List<CCard>();
		//NEVER LOCKED
		m_PurchasedCardPack.Add(GetRandomCardSetA(m_CommonCards));
		//50% COMMON 50% UNCOMMON
		m_PurchasedCardPack.Add(GetRandomCardSetAB(m_CommonCards, 0.5f, m_UncommonCards));
		//50% COMMON, 15% UNCOMMON, 4.9% RARE, REST VERY RARE
		m_PurchasedCardPack.Add(GetRandomCardSetABCD(m_CommonCards, 0.5f, m_UncommonCards, 0.15f, m_RareCards, 0.049f, m_VeryRareCards));

			
		ProcessCardsForAlbum();
	}
	
	public void SilverCardSetAward()
	{
		OrderCards();
		
		// Each award replaces the pack list rather than adding to the previous pack.
		m_PurchasedCardPack = new List<CCard>();
		//NEVER LOCKED
		m_PurchasedCardPack.Add(GetRandomCardSetA(m_CommonCards));
		//25% COMMON, 25% UNCOMMON, 25% RARE, 25% VERY RARE
		m_PurchasedCardPack.Add(GetRandomCardSetABCD(m_CommonCards, 0.25f, m_UncommonCards, 0.25f, m_RareCards, 0.25f, m_VeryRareCards));
		//80% RARE, 15% VERY RARE, 5% LEGENDARY
		m_PurchasedCardPack.Add(GetRandomCardSetABC(m_RareCards, 0.8f, m_VeryRareCards, 0.15f, m_BoopCards));

		ProcessCardsForAlbum();
	}
	
	public void GoldCardSetAward()
	{
		OrderCards();
		
		m_PurchasedCardPack = new List<CCard>();
		//NEVER LOCKED
		m_PurchasedCardPack.Add(GetRandomCardSetA(m_CommonCards));
		//50% RARE, 50% VERY RARE
		m_PurchasedCardPack.Add(GetRandomCardSetAB(m_RareCards, 0.5f, m_VeryRareCards));
		//80% VERY RARE, 10% RARE, 10% LEGENDARY
		m_PurchasedCardPack.Add(GetRandomCardSetABC(m_VeryRareCards, 0.8f, m_RareCards, 0.1f, m_BoopCards));
		
		ProcessCardsForAlbum();
	}
	
	public void ResetStarterpackCardCounts()
	{
		foreach (CCard card in m_StarterPackCards)
		{
			card.m_Count = 0;
		}
	}
	
	public void StarterPackCards()
	{
		// Unlike the random awards, OrderCards is not called first; it only runs afterwards inside
		// ProcessCardsForAlbum.
		m_PurchasedCardPack = new List<CCard>();
		
		m_PurchasedCardPack.Add(m_StarterPackCards[0]);
		m_PurchasedCardPack.Add(m_StarterPackCards[1]);
		m_PurchasedCardPack.Add(m_StarterPackCards[2]);
		m_PurchasedCardPack.Add(m_StarterPackCards[3]);
		
		ProcessCardsForAlbum();
	}
	
	public void SingleCardAward()
	{
		OrderCards();
		
		m_PurchasedCardPack = new List<CCard>();
		m_PurchasedCardPack.Add(GetRandomCardSetA(m_CommonCards));
		
		ProcessCardsForAlbum();
	}
	
	public void AchievementCardAward()
	{
		m_PurchasedCardPack = new List<CCard>();
		
		// The index must be below m_AchievementCards.Length. It advances only after the card is
		// processed, so each call awards the next card in the array.
		m_PurchasedCardPack.Add(m_AchievementCards[m_AchievementAwardIndex]);
		
		ProcessCardsForAlbum();
		m_AchievementAwardIndex++;
	}
	
	public void AwardAssociatedCard(CAchievement pAchievement)
	{
		// Only the pools are searched, so only cards in unlocked albums can be awarded. When
		// several cards share the achievement, the last match wins (Legendary over very rare, and
		// so on).
		CCard c = null;
		
		foreach(CCard card in m_CommonCards)
		{
			if (card.m_Achievement == pAchievement)
			{
				c = card;
			}
		}
		
		foreach(CCard card in m_UncommonCards)
		{
			if (card.m_Achievement == pAchievement)
			{
				c = card;
			}
		}
		
		foreach(CCard card in m_RareCards)
		{
			if (card.m_Achievement == pAchievement)
			{
				c = card;
			}
		}
		
		foreach(CCard card in m_VeryRareCards)
		{
			if (card.m_Achievement == pAchievement)
			{
				c = card;
			}
		}
		foreach(CCard card in m_BoopCards)
		{
			if (card.m_Achievement == pAchievement)
			{
				c = card;
			}
		}
		
		
		if (c != null)
		{
			m_PurchasedCardPack = new List<CCard>();
			
			m_PurchasedCardPack.Add(c);
			
			ProcessCardsForAlbum();
		}
	}
	
	
	bool IsCardOfType(CCard pCard, eDeckFilter filter)
	{
		// LIFE maps to the HEALTH card type, and MISC accepts any card; other filters match
		// nothing.
		switch (filter)
		{
		case eDeckFilter.COIN:
		{
			if (pCard.m_Type == CCard.eType.COIN)
			{
				return true;	
			}
			break;	
		}
		case eDeckFilter.LIFE:
		{
			if (pCard.m_Type == CCard.eType.HEALTH)
			{
				return true;	
			}
			break;	
		}
		case eDeckFilter.SCORE:
		{
			if (pCard.m_Type == CCard.eType.SCORE)
			{
				return true;	
			}
			break;	
		}
		case eDeckFilter.MISC:
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Keeps only owned cards that pass the filter, in argument order. BuildBestDeck passes rarest
	/// first, so the result runs from Legendary down to common, in album order within each rarity.
	/// </summary>
	CCard[] GetBestCardsOfTypeSetABCDE(eDeckFilter filter, List<CCard> pCardList01, List<CCard> pCardList02, List<CCard> pCardList03, List<CCard> pCardList04, List<CCard> pCardList05)
	{
		List<CCard> tempCards = new List<CCard>();
		
		//firstly only list cards owned and of the right "type"
		foreach (CCard card in pCardList01)
		{
			if (card.m_Count > 0 && (IsCardOfType(card, filter)))
			{
				tempCards.Add(card);	
			}
		}
		
		foreach (CCard card in pCardList02)
		{
			if (card.m_Count > 0 && IsCardOfType(card, filter))
			{
				tempCards.Add(card);	
			}
		}
		
		foreach (CCard card in pCardList03)
		{
			if (card.m_Count > 0 && IsCardOfType(card, filter))
			{
				tempCards.Add(card);	
			}
		}
		
		foreach (CCard card in pCardList04)
		{
			if (card.m_Count > 0 && IsCardOfType(card, filter))
			{
				tempCards.Add(card);	
			}
		}
		
		foreach (CCard card in pCardList05)
		{
			if (card.m_Count > 0 && IsCardOfType(card, filter))
			{
				tempCards.Add(card);
			}
		}
		
		return tempCards.ToArray();
		
	}
	
	public void BuildBestDeck(eDeckFilter filter)
	{
		if (m_ActiveDeck)
		{
			
			Debug.Log("CCardManager::BuildBestDeck("+filter+")");
			
			// All slots are cleared first so DeckSubClassUnused only sees cards picked in this
			// pass.
			for (int i = 0; i < m_ActiveDeck.m_Deck.m_CardPrefabs.Count; i++)
			{
				m_ActiveDeck.m_Deck.m_CardPrefabs[i] = m_EmptySlotCard;	
			}
			
			if (filter == eDeckFilter.MISC)
			{
				//MISC is everything
				CCard[] cards = GetBestCardsOfTypeSetABCDE(filter, m_BoopCards, m_VeryRareCards, m_RareCards, m_UncommonCards, m_CommonCards);
				
				//pick the top 4 cards we have...
				
				int size = cards.Length;
				Debug.Log(filter+":"+size);
				
				int count = 0;
				// Greedy pick: the first card of each ability fills the next slot, up to four.
				// Example: Legendary X, very rare X, rare Y gives slot 0 = the Legendary, slot 1 =
				// the rare. The deck needs at least four slots, and unfilled slots stay empty.
				for (int i = 0; i < size; i++)
				{
					if (count < 4)
					{
						CCard card = cards[i];
						if (card != null)
						{
							if (DeckSubClassUnused(card.m_Ability))
							{
									//this is not already assigned
								m_ActiveDeck.m_Deck.m_CardPrefabs[count] = card;
								count++;
							}
						}
					}
				}
				
			}
			else
			{
				CCard[] cards = GetBestCardsOfTypeSetABCDE(filter, m_BoopCards, m_VeryRareCards, m_RareCards, m_UncommonCards, m_CommonCards);
				
				//pick the top 4 cards we have...
				
				int size = cards.Length;
				Debug.Log(filter+":"+size);
				
				int count = 0;
				for (int i = 0; i < size; i++)
				{
					if (count < 4)
					{
						CCard card = cards[i];
						if (card != null)
						{
							if (DeckSubClassUnused(card.m_Ability))
							{
									//this is not already assigned
								m_ActiveDeck.m_Deck.m_CardPrefabs[count] = card;
								count++;
							}
						}
					}
				}
			}
			m_ActiveDeck.RefreshDeck();
		}
		else
		{
			Debug.Log("NO DECK ACTIVE");
		}
		
		// Runs whether or not a deck was active, since it checks every deck in m_Decks.
		DeckAchievement();
	}
	

	void AddSetToArray(List<CCard> pCardList, CCard[] pCards)
	{
		foreach (CCard card in pCardList)
		{
			// The card goes to index achievement id minus one; two cards with the same id
			// overwrite each other, and an id of 0 or above the array size throws.
			int i = card.m_Achievement.m_Id - 1;
			Debug.Log("Card:"+i);
			pCards[i] = card;
		}
	}
	
	public CCard GetNextUnlockedCard(CCard pCurrentCard)
	{
		
		int size = m_CommonCards.Count + m_UncommonCards.Count + m_RareCards.Count + m_VeryRareCards.Count + m_BoopCards.Count;
		Debug.Log("SIZE:"+size);
		// The array is sized at least 200, so ids up to 200 fit even when few cards are unlocked.
		// Example: 150 pooled cards still give 200 entries.
		if (size < 200) size = 200;
		
		CCard[] cards = new CCard[size];
		
		AddSetToArray(m_CommonCards, cards);
		AddSetToArray(m_UncommonCards, cards);
		AddSetToArray(m_RareCards, cards);
		AddSetToArray(m_VeryRareCards, cards);
		AddSetToArray(m_BoopCards, cards);

		
		//this is the raw index
		int i = pCurrentCard.m_Achievement.m_Id - 1;
		
		// Steps forward with wrap-around, skipping gaps and unowned cards. Example: owned ids 3
		// and 7, current id 3: the search starts at index 2 and stops at index 6, returning the
		// card with id 7. The loop ends only when it reaches an owned card, so at least one pooled
		// card must have a count above zero.
		do	
		{
			i++;
			if (i>=size) i = 0;
		} while (cards[i] ==null ||  cards[i].m_Count == 0);
		
		
		return cards[i];
	}
	
	
	
	public CCard GetPrevUnlockedCard(CCard pCurrentCard)
	{
		
		int size = m_CommonCards.Count + m_UncommonCards.Count + m_RareCards.Count + m_VeryRareCards.Count + m_BoopCards.Count;
		if (size < 200) size = 200;
		
		
		CCard[] cards = new CCard[size];
		
		AddSetToArray(m_CommonCards, cards);
		AddSetToArray(m_UncommonCards, cards);
		AddSetToArray(m_RareCards, cards);
		AddSetToArray(m_VeryRareCards, cards);
		AddSetToArray(m_BoopCards, cards);
		
		
		//this is the raw index
		int i = pCurrentCard.m_Achievement.m_Id - 1;
		
		// Same search as GetNextUnlockedCard, stepping backwards and wrapping from index 0 to the
		// last entry.
		do	
		{
			i--;
			if (i<0) i = size-1;
		} while (cards[i] == null || cards[i].m_Count == 0);
		
		
		return cards[i];
	}
	
	
	
	//#=====================================================================
	//Player Health Card Stuff
	
	
	public CCard GetUnPlayed(CCard.eType cardType, CCard.eAbility cardAbility)
	{
		CDeck deck = m_GamePlayDeck;
		
		// Returns the first card in slot order that is not empty, not yet played, and matches both
		// type and ability; otherwise null. It does not mark the card as played.
		foreach( CCard c in deck.m_CardPrefabs )
		{
			if (c.m_Type == CCard.eType.EMPTY_SLOT)
			{
				continue;
			}
			if (c.m_bPlayed) 
			{
				continue;	
			}
			
			if (c.m_Type != cardType)
			{
				continue;	
			}
			
			if (c.m_Ability != cardAbility)
			{
				continue;	
			}
			
			return c;
		}
		return null;
	}
	
	public bool IsEmptyDeck()
	{
		bool IsEmpty = true;
		
		CDeck deck = m_GamePlayDeck;
		
		// Returns false at the first non-empty slot; a deck with no slots, or with only empty
		// slots, counts as empty.
		foreach( CCard c in deck.m_CardPrefabs )
		{
			if (c.m_Type == CCard.eType.EMPTY_SLOT)
			{
				continue;
			}
			
			IsEmpty = false;
			
			return IsEmpty;
		}
		return IsEmpty;
	}
	
	public bool IsDarkDeck()
	{
		bool IsDarkDeck = true;
		
		CDeck deck = m_GamePlayDeck;
		
		// True only when every slot holds a DARK card; an empty slot makes the result false, and a
		// deck with no slots returns true.
		foreach( CCard c in deck.m_CardPrefabs )
		{
			if (c.m_Type == CCard.eType.DARK )
			{
				continue;
			}
			
			IsDarkDeck = false;
			
			return IsDarkDeck;
		}
		return IsDarkDeck;
	}
	
	
	
	//SCORE CARDS
	
	public bool DeckHasComboBoost()
	{
		CCard c = GetUnPlayed(CCard.eType.SCORE, CCard.eAbility.SCORE_COMBO_BOOST);
		if (c)
		{
			return true;
		}
		return false;
	}
	
	//pass in the combo that we have actually got
	public int PlayComboBoost(int combo)
	{
		CCard c = GetUnPlayed(CCard.eType.SCORE, CCard.eAbility.SCORE_COMBO_BOOST);
		if (c)
		{
			// The boost only applies when the current combo equals the card's base value. Example:
			// m_Base 10, m_Val01 15, fewer than five copies: combo 10 becomes 15, while combo 9 is
			// returned unchanged.
			if ((int)c.m_Base == combo)
			{
				if (c.m_Count < 5)
				{
					combo = (int)c.m_Val01;
				}
				else
				{
					combo = (int)c.m_Val02;
				}
				Debug.Log("PLAYED COMBO BOOST:"+combo);
			}
		}
		return combo;
	}

	
	//HP CARDS
	public bool DeckHasHealthProtect()
	{
		CCard c = GetUnPlayed(CCard.eType.HEALTH, CCard.eAbility.HEALTH_PROTECT);
		if (c)
		{
			return true;
		}
		return false;
	}
	
	public int PlayHealthProtect()
	{
		// Returns 0 when no unplayed card is found; the card's value is truncated to an int.
		int cnt = 0;
		
		CCard c = GetUnPlayed(CCard.eType.HEALTH, CCard.eAbility.HEALTH_PROTECT);
		
		if (c)
		{
			if (c.m_Count < 5)
			{
				cnt = (int)c.m_Val01;
			}
			else
			{
				cnt = (int)c.m_Val02;
			}
		}
		
		return cnt;
	}
	
	public bool DeckHasHealthSecondChance()
	{
		CCard c = GetUnPlayed(CCard.eType.HEALTH, CCard.eAbility.HEALTH_2ND_CHANCE);
		if (c)
		{
			return true;
		}
		return false;
	}
	
	public float PlayHealthSecondChance()
	{
		// The count is held as an int, so any fraction in the card value is dropped before it is
		// returned as a float.
		int cnt = 0;
		
		CCard c = GetUnPlayed(CCard.eType.HEALTH, CCard.eAbility.HEALTH_2ND_CHANCE);
		
		if (c)
		{
			if (c.m_Count < 5)
			{
				cnt = (int)c.m_Val01;
			}
			else
			{
				cnt = (int)c.m_Val02;
			}
			
		}
		return cnt;
	}
	
	public bool DeckHasHealthRegen()
	{
		CCard c = GetUnPlayed(CCard.eType.HEALTH, CCard.eAbility.HEALTH_REGEN);
		if (c)
		{
			return true;
		}
		return false;
	}
	
	public float PlayHealthRegen()
	{
		float cnt = 0;
		
		CCard c = GetUnPlayed(CCard.eType.HEALTH, CCard.eAbility.HEALTH_REGEN);
		
		if (c)
		{
			if (c.m_Count < 5)
			{
				// Returns a multiplier: value 0.25 gives 1.25. It returns 0, not 1, when no card
				// is found.
				cnt = 1f+c.m_Val01;
			}
			else
			{
				cnt = 1f+c.m_Val02;
			}
		}
		return cnt;
	}
	
	public bool DeckHasHealthChunk()
	{
		CCard c = GetUnPlayed(CCard.eType.HEALTH, CCard.eAbility.HEALTH_CHUNK);
		if (c)
		{
			return true;
		}
		return false;
	}
	
	public CCard PlayHealthChunk()
	{
		
		// Returns the card itself, or null, so the caller reads its values.
		return GetUnPlayed(CCard.eType.HEALTH, CCard.eAbility.HEALTH_CHUNK);
	}	
	
		
	
	
	//COIN CARDS
	
	public bool DeckHasBoopCoinBonus()
	{
		CCard c = GetUnPlayed(CCard.eType.COIN, CCard.eAbility.COIN_BOOP_COINS);
		if (c)
		{
			return true;
		}
		return false;
	}
	
	public CCard PlayBoopCoinBonus()
	{
		
		return GetUnPlayed(CCard.eType.COIN, CCard.eAbility.COIN_BOOP_COINS);
	}
	
	public bool DeckHasLifeCoin()
	{
		CCard c = GetUnPlayed(CCard.eType.COIN, CCard.eAbility.COIN_LIFE_COINS);
		if (c)
		{
			return true;
		}
		return false;
	}
	
	public CCard PlayLifeCoin()
	{
		
		return GetUnPlayed(CCard.eType.COIN, CCard.eAbility.COIN_LIFE_COINS);
	}
}
