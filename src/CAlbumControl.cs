/*
 * Drives the card album screen. It registers itself and the default album and deck with
 * CCardManager, then turns clicks on album and deck cards into preview, equip, replace and remove
 * actions. Panels cross-fade through coroutines, and each fade sets m_bTransitioning while it
 * runs; CCardDetailsView checks that flag to ignore clicks during a fade. Card art streams in
 * through SetIconTexture and AsyncTextureLoad. m_bStillLoading lets only one load start at a time,
 * while m_pCard always holds the newest requested card, so that card is loaded when the running
 * load ends. OnDisable gives back the loaded texture and restores the card back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class CAlbumControl : MonoBehaviour {
	
	public CSetCardDisplayDetails m_CardPreviewer;
	public CCardDetailsView m_CardDetails;
	public CCardCollection m_DefaultAlbum;
	public CCardCollection m_DefaultDeck;
	public UITexture m_CardIcon;
	public Texture2D m_CardBackDefault;
	
	/// <summary>
	/// Set by every fade coroutine while it runs and cleared when it ends; CCardDetailsView.OnClick
	/// reads it to ignore exit clicks mid-fade.
	/// </summary>
	public bool m_bTransitioning;
	
	public CCardCollection[] m_Albums;
	
	public UIPanel m_AlbumView;
	public UIPanel m_CardViewCloseup;
	
	public UIPanel m_BigCardPanel;
	
	/// <summary>
	/// True when the close-up was opened from a deck slot by DeckCardPreview, false when
	/// AlbumCardPreview opened it.
	/// </summary>
	private bool m_bCameFromDeckScreen;
	
	public eDeckFilter m_Filter;
	
	public CBigCardDisplay m_BigCardDisplay;
	public UITexture m_CardFullSizePreview;
	/// <summary>
	/// Card whose art is loaded or being loaded; SetIconTexture overwrites it even during a load,
	/// and AsyncTextureLoad compares it at the end to start a follow-up load.
	/// </summary>
	public CCard m_pCard;
	
	public UITexture m_CardIconCloseUp;		
		
	/// <summary>
	/// Name of the art file now on m_CardIcon; a request for the same name skips loading entirely.
	/// </summary>
	public string m_LastLoadedFilename;
	public bool m_bStillLoading;
	
	/// <summary>
	/// Other code reads these CCardManager fields as the active album and deck until a tab click
	/// replaces them.
	/// </summary>
	void Start () {
		m_bTransitioning = false;
		
		CCardManager.Instance.m_AlbumControl = this;
		CCardManager.Instance.m_ActiveAlbum = m_DefaultAlbum;
		CCardManager.Instance.m_ActiveDeck  = m_DefaultDeck;
	}

	void OnEnable() {
	}
	
	void OnDisable() {
		// Disabling stops the running load, so it no longer blocks the next one.
		m_bStillLoading = false;
		// The loaded texture is created at runtime, so it is destroyed here, but the shared
		// default card back never is. Clearing the filename forces a fresh load after re-enabling,
		// since the same name would otherwise be skipped.
		if(m_CardIcon)
		{
			if(m_CardIcon.mainTexture != m_CardBackDefault)
			{
				DestroyImmediate(m_CardIcon.mainTexture,true);
				m_CardIcon.mainTexture = m_CardBackDefault;
				m_LastLoadedFilename = "";
			}
		}
	}
	
	public void SetSelectedCard(CCard pCard)
	{
		Debug.Log("Album Saved Card Selection:" + pCard);
	}
	
	public void RememberSelection(CCardTabControl pControl, GameObject pContainerObj)
	{
		Debug.Log("CAlbumControl::RememberSelection->" + pControl.gameObject.name);
	}
	
	/// <summary>
	/// pObj must be a UITexture or the cast throws. Art is loaded for CCardManager.m_CurrentCard,
	/// not for pObj, so callers set the current card first, as ClickedAlbumCard does.
	/// </summary>
	public void CardPreview(Object pObj)
	{
		UITexture tex = (UITexture) pObj;
		Debug.Log("CAlbumControl::CardPreview");
		
		SetIconTexture(CCardManager.Instance.m_CurrentCard,tex);
		
		if(m_CardDetails)
		{
			m_CardDetails.UpdateCardDetails();
		}
	}
	
	public void DeckEdit()
	{
		Debug.Log("CAlbumControl::DeckEdit");
	}
	
	/// <summary>
	/// Only albums whose GameObject is active in the hierarchy turn a page; hidden albums keep
	/// theirs.
	/// </summary>
	public void PrevPage()
	{
		foreach(CCardCollection col in m_Albums)
		{
			if(col.gameObject.activeInHierarchy)
					col.PrevPage();			
		}
	}
	
	public void NextPage()
	{
		foreach(CCardCollection col in m_Albums)
		{
			if(col.gameObject.activeInHierarchy)
					col.NextPage();			
		}
	}
	
	/// <summary>
	/// Null entries are skipped; an object listed in both arrays ends up active because pOn is
	/// applied last.
	/// </summary>
	void SwitchObjectsOnOff(GameObject[] pOff, GameObject[] pOn)
	{
		foreach(GameObject pObj in pOff)
		{
			if(pObj)
				NGUITools.SetActive(pObj,false);
		}
		
		foreach(GameObject pObj in pOn)
		{
			if(pObj)
				NGUITools.SetActive(pObj,true);
		}				
	}
	
	public void ContainerTabSelect(CCardTabControl pControl, GameObject pContainerObj)
	{
		Debug.Log("CAlbumControl::ContainerTabSelect");
		
		// Restores full visibility, since DeckCardPreview leaves the previewer at zero alpha.
		m_CardPreviewer.GetComponent<UIWidget>().alpha = 1.0f;
		
		SwitchObjectsOnOff(pControl.m_Off,pControl.m_On);
		
		RememberSelection(pControl,pContainerObj);
	}

	private IEnumerator FadeOutAlbumView()
	{		
		m_bTransitioning = true;
		Debug.Log ("FadeOutAlbumView");		
		float t = 0.0f;
		
		// t grows by four times MenusDeltaTime each frame, so the lerp reaches its end once the
		// summed deltas reach 0.25. The loop stops at alpha 0.05 or below, and the panel then
		// snaps to exactly zero.
		while(m_AlbumView.alpha > 0.05f)
		{			
			m_AlbumView.alpha = Mathf.Lerp(1.0f,0.0f,t);
			 		
			t += CTimerTools.Instance.MenusDeltaTime() * 4.0f;
			yield return new WaitForEndOfFrame();
		} 
		
		m_AlbumView.alpha = 0.0f;
		
		m_bTransitioning = false;
	}
	
	private IEnumerator FadeInAlbumView()
	{
		m_bTransitioning = true;
		Debug.Log ("FadeInAlbumView");
		float t = 0.0f;		
		NGUITools.SetActive(m_AlbumView.gameObject,true);
		
		// Lerp clamps t to 1, so the loop ends on the frame t reaches 1 and alpha hits 1.0. The
		// panel is activated first so the fade can be seen.
		while(m_AlbumView.alpha < 1.0f)
		{			
			m_AlbumView.alpha = Mathf.Lerp(0.0f,1.0f,t);
			
			t += CTimerTools.Instance.MenusDeltaTime() * 4.0f;
			yield return new WaitForEndOfFrame();
		} 
		
		m_AlbumView.alpha = 1.0f;	
		
		m_bTransitioning = false;
	}
	
	private IEnumerator FadeInCardView()
	{
		m_bTransitioning = true;
		Debug.Log ("FadeInCardView");
		float t = 0.0f;		
		NGUITools.SetActive(m_CardViewCloseup.gameObject,true);
		
		while(m_CardViewCloseup.alpha < 1.0f)
		{			
			m_CardViewCloseup.alpha = Mathf.Lerp(0.0f,1.0f,t);
			
			t += CTimerTools.Instance.MenusDeltaTime() * 4.0f;
			yield return new WaitForEndOfFrame();
		} 
		
		m_CardViewCloseup.alpha = 1.0f;					
		m_bTransitioning = false;
	}
	
	private IEnumerator FadeOutCardView()
	{		
		m_bTransitioning = true;
		Debug.Log ("FadeOutCardView");		
		float t = 0.0f;
		
		while(m_CardViewCloseup.alpha > 0.05f)
		{			
			m_CardViewCloseup.alpha = Mathf.Lerp(1.0f,0.0f,t);
			
			t += CTimerTools.Instance.MenusDeltaTime() * 4.0f;
			yield return new WaitForEndOfFrame();
		} 
		
		m_CardViewCloseup.alpha = 0.0f;
		
		// Unlike the album fade-out, the close-up panel is also deactivated once it is
		// transparent.
		NGUITools.SetActive(m_CardViewCloseup.gameObject,false);
		m_bTransitioning = false;
	}
	
	private IEnumerator FadeInDeckView()
	{
		m_bTransitioning = true;
		Debug.Log ("FadeInDeckView");
		float t = 0.0f;		
		NGUITools.SetActive(m_AlbumView.gameObject,true);
		
		while(m_AlbumView.alpha < 1.0f)
		{			
			m_AlbumView.alpha = Mathf.Lerp(0.0f,1.0f,t);
			
			t += CTimerTools.Instance.MenusDeltaTime() * 4.0f;
			yield return new WaitForEndOfFrame();
		} 
		
		m_AlbumView.alpha = 1.0f;	
		
		m_bTransitioning = false;
	}
	
	private IEnumerator FadeOutDeckView()
	{		
		m_bTransitioning = true;
		Debug.Log ("FadeOutDeckView");		
		float t = 0.0f;
		
		while(m_AlbumView.alpha > 0.05f)
		{			
			m_AlbumView.alpha = Mathf.Lerp(1.0f,0.0f,t);
			
			t += CTimerTools.Instance.MenusDeltaTime() * 4.0f;
			yield return new WaitForEndOfFrame();
		} 
		
		m_AlbumView.alpha = 0.0f;
		
		NGUITools.SetActive(m_AlbumView.gameObject,false);
		m_bTransitioning = false;
	}
			
	void SwitchToCardDisplayDetails()
	{
		Debug.Log("SwitchToCardDisplayDetails");
		
		FadeInBigCardNewUI();
	}
	
	/// <summary>
	/// Deck and album returns use the same fade, from the big card panel back to m_AlbumView.
	/// </summary>
	void SwitchToDeckDisplay()
	{
		Debug.Log("SwitchToDeckDisplay");		
		
		FadeOutBigCardNewUI();	
	}
	
	void SwitchToAlbumDisplay()
	{
		Debug.Log("SwitchToAlbumDisplay");		
		
		FadeOutBigCardNewUI();	
	}

	/// <summary>
	/// A card with m_Count above zero is owned: its art is loaded and the unlock widgets are
	/// hidden. At zero it is locked, so a blank sprite and its achievement description are shown
	/// instead. Both paths make it the current card.
	/// </summary>
	public void ClickedAlbumCard(CCardDisplay pCardDisplay)
	{
		if(pCardDisplay.m_pCard.m_Count > 0)
		{
			Debug.Log ("ALBUM CARD:" + pCardDisplay.m_pCard.m_CardName);
			
			CCardManager.Instance.m_CurrentCard = pCardDisplay.m_pCard;			
			SetSelectedCard(pCardDisplay.m_pCard);			
			CardPreview(pCardDisplay.m_CardImage);
			// Selecting an owned card clears its new flag.
			pCardDisplay.m_pCard.m_bIsNew = false;							
			m_CardPreviewer.m_SelectedCardTexture.enabled = true;
			m_CardPreviewer.m_BlankCardSprite.enabled = false;
			m_CardPreviewer.m_UnlockRequirements.enabled = false;
			m_CardPreviewer.m_UnlockDetails.enabled = false;
			m_CardPreviewer.GetComponent<UIWidget>().alpha = 1.0f;
		}
		else
		{
			Debug.Log ("CARD LOCKED: Preview Locked Card Details");
			
			CCardManager.Instance.m_CurrentCard = pCardDisplay.m_pCard;			
			SetSelectedCard(pCardDisplay.m_pCard);			
			m_CardPreviewer.m_SelectedCardTexture.enabled = false;
			m_CardPreviewer.m_BlankCardSprite.enabled = true;
			m_CardPreviewer.m_UnlockRequirements.enabled = true;
			m_CardPreviewer.m_UnlockDetails.enabled = true;
			m_CardPreviewer.m_UnlockDetails.text = pCardDisplay.m_pCard.m_Achievement.m_Description;
			m_CardPreviewer.GetComponent<UIWidget>().alpha = 1.0f;
		}		
	}
	
	/// <summary>
	/// Empty slots return at once. Otherwise the card becomes current and m_pCard, the previewer is
	/// activated at zero alpha, the details refresh and the big card panel fades in.
	/// </summary>
	public void DeckCardPreview(CCardDisplay pCardDisplay)
	{
		Debug.Log ("CAlbumControl::DeckCardPreview");
		
		if(pCardDisplay.m_pCard.m_Type == CCard.eType.EMPTY_SLOT)
		{
			Debug.Log ("Empty Slot - Exiting");
			return;
		}
		
		m_bCameFromDeckScreen = true;
		
		CCardManager.Instance.m_CurrentCard = pCardDisplay.m_pCard;			
		m_CardPreviewer.GetComponent<UIWidget>().alpha = 0.0f;
		m_pCard = CCardManager.Instance.m_CurrentCard;
		NGUITools.SetActive(m_CardPreviewer.gameObject,true);
		
		if(m_CardDetails)
		{
			m_CardDetails.UpdateCardDetails();
		}
		
		SwitchToCardDisplayDetails();
		
	}
	
	/// <summary>
	/// The result depends on the current card and the clicked slot. If the current card is empty,
	/// the clicked card is taken and previewed. If the current card is already in the active deck,
	/// an empty slot reports DeckAssignmentError and a filled slot is previewed. If it is not in
	/// the deck, an empty slot receives it, a different filled card is swapped out at that index,
	/// and the same card does nothing.
	/// </summary>
	public void ClickedDeckCard(CCardDisplay pCardDisplay)
	{
		Debug.Log ("DECK CARD:" + pCardDisplay.m_pCard.m_Type);
		
		if(CCardManager.Instance.m_CurrentCard.m_Type == CCard.eType.EMPTY_SLOT)
		{
			CCardManager.Instance.m_CurrentCard = pCardDisplay.m_pCard;	
		
			Debug.Log ("ASSIGN DECK CARD to CURRENT CARD");
			
			DeckCardPreview(pCardDisplay);
		}
		else if(CCardManager.Instance.m_CurrentCard.m_Type != CCard.eType.EMPTY_SLOT)
		{
			if(CCardManager.Instance.IsCardAssignedToDeck(CCardManager.Instance.m_CurrentCard) == true)
			{
				Debug.Log ("Card Query Mode");
				if(pCardDisplay.m_pCard.m_Type == CCard.eType.EMPTY_SLOT)
				{					
					CCardManager.Instance.DeckAssignmentError(CCardManager.Instance.m_CurrentCard);					
				}
				else
				{
					DeckCardPreview(pCardDisplay);
				}
			}
			else
			{		
				if(pCardDisplay.m_pCard.m_Type == CCard.eType.EMPTY_SLOT)
				{
					Debug.Log ("SET CARD TO DECK EMPTY SLOT:" + pCardDisplay.m_pCard.m_CardName);
					CCardManager.Instance.SetCardToActiveDeck(CCardManager.Instance.m_CurrentCard,pCardDisplay.m_Index);					
				}
				else
				{
					if(CCardManager.Instance.m_CurrentCard != pCardDisplay.m_pCard)
					{
						Debug.Log ("SWAP CARD WITH DECK SLOT:" + pCardDisplay.m_pCard.m_CardName);
						CCardManager.Instance.SetCardToActiveDeck(CCardManager.Instance.m_CurrentCard,pCardDisplay.m_Index);
					}
					else
					{
						Debug.Log ("Card is Same - no assignment");
					}
				}
			}
		}
	}	
	
	//CLOSE UP PREVIEW
	public void ExitCardDetailsView()
	{
		Debug.Log ("ExitCardDetailsView");
		SwitchToAlbumDisplay();
			
	}
	
	public void AlbumCardPreview()
	{
		// Marks the close-up as opened from the album before fading it in.
		m_bCameFromDeckScreen = false;		
		
		SwitchToCardDisplayDetails();
	}

	//EQUIP REPLACE HERE
	
	public void EquipCard()
	{
		// No deck slot changes here. The active deck's tab is re-selected so its grid shows, and a
		// following ClickedDeckCard on a slot places the current card.
		CAnalytics.Instance.RecordEvent("deck","edit","equip");
		Debug.Log ("CAlbumControl::EquipCard");						
		CCardCollection active = CCardManager.Instance.m_ActiveDeck;
		ContainerTabSelect(active.m_TabCtrlLink,active.m_GridContainer);
		
		SwitchToDeckDisplay();
	}
	
	public void ReplaceCard()
	{
		CAnalytics.Instance.RecordEvent("deck","edit","replace");
		Debug.Log ("CAlbumControl::ReplaceCard");		
		CCardCollection active = CCardManager.Instance.m_ActiveDeck;
		CCardManager.Instance.ReplaceDeckCard(CCardManager.Instance.m_CurrentCard,true);
		ContainerTabSelect(active.m_TabCtrlLink,active.m_GridContainer);
		
		SwitchToDeckDisplay();		
	}
	
	public void RemoveCard()
	{
		CAnalytics.Instance.RecordEvent("deck","edit","remove");
		Debug.Log ("CAlbumControl::RemoveCard");		
		CCardCollection active = CCardManager.Instance.m_ActiveDeck;
		CCardManager.Instance.RemoveDeckCard(CCardManager.Instance.m_CurrentCard,true);
		ContainerTabSelect(active.m_TabCtrlLink,active.m_GridContainer);
		// With the empty slot card as current, the next deck click takes the first branch of
		// ClickedDeckCard and previews the clicked card instead of assigning.
		CCardManager.Instance.m_CurrentCard = CCardManager.Instance.m_EmptySlotCard;
		
		SwitchToDeckDisplay();
	}
	
	//DECK FILTERS
	public void DeckFilterScore()
	{
		CAnalytics.Instance.RecordEvent("deck","filter","score");
		
		// UIToggle.current is the toggle firing this callback. The event is recorded on every
		// change, but the filter is set only when that toggle turned on, so another toggle turning
		// off does not overwrite the choice.
		if(UIToggle.current.value == true)
		{
			Debug.Log ("CAlbumControl::DeckFilterScore");
			m_Filter = eDeckFilter.SCORE;
		}
	}
	
	public void DeckFilterLife()
	{
		CAnalytics.Instance.RecordEvent("deck","filter","life");
		
		if(UIToggle.current.value == true)
		{
			Debug.Log ("CAlbumControl::DeckFilterLife");
			m_Filter = eDeckFilter.LIFE;
		}
	}
	
	
	public void DeckFilterCoin()
	{
		CAnalytics.Instance.RecordEvent("deck","filter","coin");
		
		if(UIToggle.current.value == true)
		{
			Debug.Log ("CAlbumControl::DeckFilterCoin");
			m_Filter = eDeckFilter.COIN;
		}
	}
	
	public void DeckFilterMisc()
	{
		CAnalytics.Instance.RecordEvent("deck","filter","misc");
		
		if(UIToggle.current.value == true)
		{
			Debug.Log ("CAlbumControl::DeckFilterMisc");
			m_Filter = eDeckFilter.MISC;
		}
	}
	
	public void DeckRebuildWithFilter()
	{
		Debug.Log ("CAlbumControl::DeckRebuildWithFilter->" + m_Filter);
		// Uses whichever filter was switched on last; the current card is then reset so no earlier
		// selection carries into the new deck.
		CCardManager.Instance.BuildBestDeck(m_Filter);
		CCardManager.Instance.m_CurrentCard = CCardManager.Instance.m_EmptySlotCard;
	}
	
	//songpack purchase
	public void PurchaseSongPack()
	{
		// The album is refreshed only when the purchase call reports success.
		if(IAPManager.Instance.PurchaseSongPack())
		{			
			CCardManager.Instance.m_ActiveAlbum.RefreshAlbum();			
		}
		else
		{
			Debug.Log ("Failed to Purchase Song pack");
		}
	}
	
	public void SetAlbumSelection(CCardCollection pAlbum)
	{
		Debug.Log ("CAlbumControl::SetAlbumSelection" + pAlbum.name);
		CCardManager.Instance.m_ActiveAlbum = pAlbum;
	}
	
	public void SetDeckSelection(CCardCollection pDeck)
	{
		Debug.Log ("CAlbumControl::SetDeckSelection" + pDeck.name);
		CCardManager.Instance.m_ActiveDeck = pDeck;
	}

	
	//new big card
	private IEnumerator FadeOutPanelBigCard(UIPanel pPanel)
	{		
		// Works like the fixed-panel fades but for any panel, and deactivates the panel once it
		// has faded out.
		m_bTransitioning = true;		
		float t = 0.0f;
		
		while(pPanel.alpha > 0.05f)
		{			
			pPanel.alpha = Mathf.Lerp(1.0f,0.0f,t);
			
			t += CTimerTools.Instance.MenusDeltaTime() * 4.0f;
			yield return new WaitForEndOfFrame();
		} 
		
		pPanel.alpha = 0.0f;
		
		NGUITools.SetActive(pPanel.gameObject,false);
		m_bTransitioning = false;
	}
	
	private IEnumerator FadeInPanelBigCard(UIPanel pPanel)
	{
		m_bTransitioning = true;		
		// The big card display's linger timer restarts each time a panel fades in.
		m_BigCardDisplay.m_LingerTime = 0.0f;
		float t = 0.0f;		
		NGUITools.SetActive(pPanel.gameObject,true);
		
		while(pPanel.alpha < 1.0f)
		{			
			pPanel.alpha = Mathf.Lerp(0.0f,1.0f,t);
			
			t += CTimerTools.Instance.MenusDeltaTime() * 4.0f;
			yield return new WaitForEndOfFrame();
		} 
		
		pPanel.alpha = 1.0f;	
		
		m_bTransitioning = false;
	}
	
	public void FadeInBigCard()
	{
		Debug.Log ("FadeInBigCard");
		
		// Clears the display's loading flag and hands it m_pCard as the previous card before the
		// panels cross-fade.
		m_BigCardDisplay.m_bLoadingCard = false;
		m_BigCardDisplay.m_pOldCard = m_pCard;
		
		// Started by name so the panel can be passed as the single argument; both coroutines run
		// together, one fading out as the other fades in.
		StartCoroutine("FadeOutPanelBigCard",m_AlbumView);
		StartCoroutine("FadeInPanelBigCard",m_BigCardPanel);		
	}
	
	public void FadeOutBigCard()
	{
		Debug.Log ("FadeOutBigCard");
		
		StartCoroutine("FadeOutPanelBigCard",m_BigCardPanel);
		StartCoroutine("FadeInPanelBigCard",m_AlbumView);	
	}
	
	
	/// <summary>
	/// Same steps as FadeInBigCard; this is the version that SwitchToCardDisplayDetails calls.
	/// </summary>
	public void FadeInBigCardNewUI()
	{
		Debug.Log ("FadeInBigCard");
		
		m_BigCardDisplay.m_bLoadingCard = false;
		m_BigCardDisplay.m_pOldCard = m_pCard;
		
		StartCoroutine("FadeOutPanelBigCard",m_AlbumView);
		StartCoroutine("FadeInPanelBigCard",m_BigCardPanel);		
	}
	
	public void FadeOutBigCardNewUI()
	{
		Debug.Log ("FadeInBigCard");
			
		StartCoroutine("FadeOutPanelBigCard",m_BigCardPanel);
		StartCoroutine("FadeInPanelBigCard",m_AlbumView);	
	}
	
	IEnumerator AsyncTextureLoad()
	{			
		string thumblessFilename;
		// Captured so that, at the end, a change of m_pCard made during the load can be detected.
		CCard pLoadingCard = m_pCard;
		
		// The file name is m_StreamedFilename without its first six characters, with an IPHONE_
		// prefix on iPhone devices; Substring throws if the name is shorter than six.
		if(CTools.iPhoneDevice())
			thumblessFilename = "IPHONE_" + m_pCard.m_StreamedFilename.Substring(6);
		else
			thumblessFilename = m_pCard.m_StreamedFilename.Substring(6);
		
		// Skips loading when this file is already shown.
		if(thumblessFilename.CompareTo(m_LastLoadedFilename) != 0)
		{
				string fileAndPath = Path.Combine(CTools.GetStreamingAssetsPath(),thumblessFilename) + ".bytes";
				
				Texture2D imgTexture;
				
				// Paths containing a scheme are read through WWW, which yields until the download
				// ends; LoadImageIntoTexture resizes the 16 by 16 texture to the image.
				if(fileAndPath.Contains("://"))
				{									
					Debug.Log ("CSetCardDisplayDetails::AsyncTextureLoad->" + fileAndPath);
					WWW www = new WWW(fileAndPath);
					
					yield return www;
				
					imgTexture = new Texture2D(16,16);
					www.LoadImageIntoTexture(imgTexture);
				}
				else
				{
					imgTexture = new Texture2D(16,16);
					
				}
				
				// All three widgets end up sharing one texture. The previous one is destroyed only
				// through m_CardIcon, and the default card back is never destroyed.
				if(m_CardIcon)
				{
					if(m_CardIcon.mainTexture != m_CardBackDefault)
					{
						DestroyImmediate(m_CardIcon.mainTexture,true);
					}
					m_CardIcon.mainTexture = imgTexture;
				}
				
				if(m_CardIconCloseUp)
				{
					m_CardIconCloseUp.mainTexture = imgTexture;
				}			
				
				if(m_CardFullSizePreview)
				{
					m_CardFullSizePreview.mainTexture = imgTexture;
				}
			
			m_LastLoadedFilename = thumblessFilename;
			}   
			
		// Always cleared at the end, so the next SetIconTexture call can start a load; a card
		// selected while this one loaded is loaded now.
		m_bStillLoading = false;
		if(m_pCard != pLoadingCard)
			SetIconTexture(m_pCard);
		

	}
	
	public void SetIconTexture(CCard pCard, UITexture pTexture = null)
	{
		// A null card is ignored and changes nothing.
		if(pCard)
		{
			m_pCard = pCard;
			
			// Ignores new requests while a load is running, but m_pCard is still updated, so the
			// newest card is loaded once the running load finishes.
			if(m_bStillLoading == false)
			{
				m_bStillLoading = true;
				
				// Stopping by name before starting keeps at most one AsyncTextureLoad running on
				// this component.
				StopCoroutine("AsyncTextureLoad");
				StartCoroutine("AsyncTextureLoad");					
			}
		}	
	}
}
