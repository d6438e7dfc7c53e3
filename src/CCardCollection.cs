/*
 * Shows an album, a deck or the just-bought card pack as pages of up to 12 card icons. Enabling
 * starts a short delayed fill that checks ownership and shows either a locked message or icons
 * built by AddCardsToPanel; disabling destroys them through RemoveCards. Page changes and
 * refreshes remove the old icons first, since AddCardsToPanel replaces m_CardList without
 * destroying what it held.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CCardCollection : MonoBehaviour 
{
	public UnityEngine.GameObject m_CardIconBasePrefab = null;
	public UnityEngine.GameObject m_GridContainer = null;
	public UnityEngine.GameObject[] m_MultiContainers = null;
	public CAlbum m_Album = null;
	public CDeck m_Deck = null;
	public UnityEngine.GameObject m_LockedMessageContainer = null;
	
	public CCardTabControl m_TabCtrlLink = null;
	
	private List<GameObject> m_CardList = null;
	
	public UILabel m_LockedMessageLabel = null;
	public UnityEngine.GameObject m_ButtonBuy = null;
	
	/// <summary>
	/// The zero-based page shown. It is kept across disable and enable, so the view reopens on the
	/// same page.
	/// </summary>
	public int m_PageNum = 0;
	public int m_PageCount = 1;
	
	public int m_CardCount = 0;
	
	public Vector3 m_Scale = Vector3.one;
	
	public UILabel m_PageCountLabel = null;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	void OnEnable()
	{
		StartCoroutine("WaitBeforePopulating");
	}
	
	IEnumerator WaitBeforePopulating() 
	{
		yield return new WaitForSeconds( 0.01f );
		
		if( m_Album != null )
		{
			//if is locked
			if( !IAPManager.Instance.DoWeOwnThisItem( m_Album.m_IAPTag.m_Identifier ) )
			{
				LockedAlbumNotification( true );
			}
			else
			{
				LockedAlbumNotification( false );
				CCardManager.Instance.m_ActiveAlbum = this;
				AddCardsToPanel( m_Album.m_Cards );
			}
		}
		else
		if( m_Deck != null )
		{
			if( m_Deck.m_bLocked == true )
			{
				LockedNotification( true );
			}
			else
			{
				LockedNotification( false );
				CCardManager.Instance.m_ActiveDeck = this;
				AddCardsToPanel( m_Deck.m_CardPrefabs );
			}
		}
		else
		{
			AddCardsToPanel( CCardManager.Instance.m_PurchasedCardPack );
			
			// Places the grid at the next free depth under the parent, so the pack icons draw
			// above its existing widgets.
			int iDepth = NGUITools.CalculateNextDepth( transform.parent.gameObject );
			NGUITools.AdjustDepth( m_GridContainer.gameObject,  iDepth );
		}
	}
	
	/// <summary>
	/// Syncs m_bLocked with ownership both ways: a count above 0 unlocks a locked album, and a
	/// count of 0 locks an unlocked one. The icons are not rebuilt.
	/// </summary>
	void UpdateAlbumIfRecentlyPurchased()
	{
		if( m_Album.m_bLocked )
		{
			int iCount = IAPManager.Instance.HowManyDoWeOwn( m_Album.m_IAPTag.m_Identifier );
			if( iCount > 0 )
			{
				m_Album.m_bLocked = false;
			}
		}
		else
		{
			//downsale check to make sure we unlock things if we dont own them.
			int iCount = IAPManager.Instance.HowManyDoWeOwn( m_Album.m_IAPTag.m_Identifier );
			if( iCount == 0 )// then we no longer own it.
			{
				m_Album.m_bLocked = true;
			}
		}
	}
	
	void UpdateDeckIfRecentlyPurchased()
	{
		if( m_Deck.m_bLocked )
		{
			int iCount = IAPManager.Instance.HowManyDoWeOwn( m_Deck.m_IAPTag );
			if( iCount > 0 )
			{
				m_Deck.m_bLocked = false;
				AddCardsToPanel( m_Deck.m_CardPrefabs );
			}
		}
		else
		{
			int iCount = IAPManager.Instance.HowManyDoWeOwn( m_Deck.m_IAPTag );
			//downsale check to make sure we unlock things if we dont own them.
			if( iCount == 0 )// then we no longer own it.
			{
				m_Deck.m_bLocked = true;
			}
		}
	}
	
	void OnDisable()
	{
		RemoveCards();
	}
	
	/// <summary>
	/// Puts pCard into the deck's first EMPTY_SLOT and rebuilds. With no empty slot the deck is
	/// unchanged but still redrawn, and with no deck set nothing happens.
	/// </summary>
	public void AddToDeckAndUpdate( CCard pCard )
	{
		UnityEngine.Debug.Log("CCardCollection::AddToDeckAndUpdate");
		if( m_Deck != null )
		{
			for( int c = 0; c < m_Deck.m_CardPrefabs.Count; ++c )
			{
				if( m_Deck.m_CardPrefabs[c].m_Type == CCard.eType.EMPTY_SLOT )
				{
					m_Deck.m_CardPrefabs[c] = pCard;
					break;
				}
			}
			
			RefreshDeck();
		}
	}
	
	public void RefreshAlbum()
	{
		LockedAlbumNotification( false );
		RemoveCards();
		AddCardsToPanel( m_Album.m_Cards );
	}
	
	public void RefreshDeck()
	{
		RemoveCards();
		AddCardsToPanel( m_Deck.m_CardPrefabs );
	}
	
	public void RemoveCards()
	{
		//if already populated...
		if( m_CardList != null )
		{
			//foreach card existing in grid
            foreach ( UnityEngine.GameObject card in  m_CardList)  
			{
				CCardDisplay xCard = card.GetComponent<CCardDisplay>();
				if( xCard )
				{
					// Each display gets PrepForRemoval and is deactivated before Destroy, which
					// only takes effect at the end of the frame.
					xCard.PrepForRemoval();
                	xCard.gameObject.SetActive( false );
				}
                UnityEngine.Object.Destroy( card );			
			}
			
			m_CardList.Clear();
			// Nulled so that repeated calls, such as OnDisable after an explicit RemoveCards, do
			// nothing.
			m_CardList = null;
		}
	}
	
	private void LockedAlbumNotification( bool bShow )
	{
		if( m_LockedMessageContainer )
		{
			NGUITools.SetActive( m_LockedMessageContainer, bShow );
			
			if( bShow == true )
			{
				if( m_Album.m_bLocked && m_Album.m_bComingSoon )
				{
					m_LockedMessageLabel.text = "COMING SOON";
					NGUITools.SetActive( m_ButtonBuy, false );
				}
				else
				{
					m_LockedMessageLabel.text = "This Album requires the purchase of " + m_Album.m_Description;
					NGUITools.SetActive( m_ButtonBuy, true );
					
					IAPManager.Instance.m_IAPTagSongPack01 = m_Album.m_IAPTag;
				}
			}
			else
			{
				NGUITools.SetActive( m_ButtonBuy, false );
			}
		}
	}
	
	private void LockedNotification( bool bShow )
	{
		if( m_LockedMessageContainer )
		{
			NGUITools.SetActive( m_LockedMessageContainer, bShow );
		}
	}
	
	private void AddCardsToPanel( List<CCard> cards ) 
	{
		m_CardList = new List<UnityEngine.GameObject>();
		
        int iOrder = 0;
		
		m_CardCount = cards.Count;
		// Ceiling of m_CardCount / 12: 30 cards give 2 full pages plus 1 for the remaining 6, so 3
		// pages; 0 cards give 0 pages.
		m_PageCount = m_CardCount / 12;
		if( m_CardCount % 12 > 0 )
		{
			m_PageCount++;
		}
		
		// On page 2 of 30 cards the slice is indices 24 to 29, since the end index of 36 is
		// clamped to 30.
		int iStartIndex = m_PageNum * 12;
		int iEndIndex = iStartIndex + 12;
		
		if( iEndIndex > cards.Count )
		{
			iEndIndex = cards.Count;
		}
		
		if( m_PageCountLabel )
		{
			// Shown one-based, for example 3/3; with no cards it reads 1/0.
			m_PageCountLabel.text = (m_PageNum+1).ToString() + "/" + m_PageCount.ToString();
		}
		
		CCard[] xCardArray = cards.ToArray();
		int iMultiCounter = 0;
		UIGrid xGrid = null;
		if( m_GridContainer )
		{
			xGrid = m_GridContainer.GetComponent<UIGrid>();
		}
		
		for( int i = iStartIndex; i < iEndIndex; ++i )
		{
			// Null entries get no icon but still advance iOrder, so each icon's order matches its
			// position on the page.
			CCard card = xCardArray[i];
			
			if( card != null )
			{
				UnityEngine.GameObject cardIcon = null;
				cardIcon = (UnityEngine.GameObject)UnityEngine.Object.Instantiate( m_CardIconBasePrefab );
				CCardDisplay cardDisplay = cardIcon.GetComponent<CCardDisplay>();
				if( cardDisplay )
				{
					cardDisplay.Setup( card, iOrder );
				}
				
				if( m_GridContainer  )
				{
					cardIcon.transform.parent = m_GridContainer.transform;
				}
				else
				if( m_MultiContainers != null )
				{
					// Each card takes the next container, so m_MultiContainers needs at least as
					// many entries as there are cards on the page.
					cardIcon.transform.parent = m_MultiContainers[iMultiCounter].transform;
					iMultiCounter++;
				}
				cardIcon.transform.localPosition = new UnityEngine.Vector3( 0, 0, 0 );
				cardIcon.transform.localScale = m_Scale; 
				
				CSetCardDisplayDetails xCardSetDisplayDetails = cardIcon.GetComponentInChildren<CSetCardDisplayDetails>();
				
				m_CardList.Add( cardIcon );
			}
			
			iOrder++;
        }
		
		if( xGrid )
		{
			UnityEngine.Debug.Log("Grid Position");
			xGrid.repositionNow = true;
		}
    }
	
	public void PrevPage()
	{
		// This guard avoids a modulo by zero when the last fill had no cards; m_PageCount comes
		// from that last fill.
		if( m_PageCount > 0 )
		{
			RemoveCards();
			
			m_PageNum--;
			if( m_PageNum < 0 )
			{
				// Wraps backwards: with 3 pages, page 0 goes to page 2.
				m_PageNum = m_PageCount - 1;
			}
			
			m_PageNum %= m_PageCount;
			
			AddCardsToPanel( m_Album.m_Cards );
		}
	}
	
	public void NextPage()
	{
		if( m_PageCount > 0 )
		{
			RemoveCards();
			
			m_PageNum++;
			// Wraps forwards: with 3 pages, page 2 goes to page 0.
			m_PageNum %= m_PageCount;
			
			AddCardsToPanel( m_Album.m_Cards );
		}
	}
	
	public void SpecialAchievemetCardHandler() 
	{
		CCardManager.Instance.ResetStarterpackCardCounts();
	}
	
}
