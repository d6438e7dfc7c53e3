/*
 * Fills the card close-up from CCardManager.m_CurrentCard: one type icon, labels for name, type,
 * rarity and ability, and a five-slot meter of owned copies and achievement state. Clicking the
 * view asks CAlbumControl to fade back out, unless a fade is running.
 */
using UnityEngine;

public class CCardDetailsView : MonoBehaviour {
	
	public UIPanel m_AlbumView;
	public UIPanel m_CardViewCloseup;
	
	public CAlbumControl m_AlbumControl;
	
	public UISprite[] m_TypeIcons;
	
	public UILabel m_CardName;
	public UILabel m_CardType;
	public UILabel m_CardRarity;
	public UILabel m_CardBehaviour;
	
	public UISprite[] m_CardCountMeter;
	
	public string m_NormalEmpty;
	public string m_NormalFull;
	
	public string m_AchievementEmpty;
	public string m_AchievementFull;
	
	public GameObject m_ButtonEquip;
	public GameObject m_ButtonReplace;
	public GameObject m_ButtonRemove;
	
	//set information for visible card, update meter, text info etc
	public void UpdateCardDetails()
	{		
		Debug.Log ("CCardDetailsView::UpdateCardDetails()");
		
		//deactivate all icons
		for(int i = 0; i < m_TypeIcons.Length; i++)
		{
			NGUITools.SetActive(m_TypeIcons[i].gameObject,false);
		}
		
		CCard pCard = CCardManager.Instance.m_CurrentCard;
		
		//activate current type
		int iAbilityType = (int)pCard.m_Ability;
		
		NGUITools.SetActive(m_TypeIcons[iAbilityType].gameObject,true);
		
		Debug.Log ("CARD TYPE:" + pCard.m_Ability + " ->" + iAbilityType);
		
		//update text
		SetCardNameLabel(pCard);
		SetCardTypeLabel(pCard);
		SetCardRarityLabel(pCard);
		SetCardBehaviourLabel(pCard);
		FillMeter(pCard);
	}
	
	private void ShowButton(GameObject pObj,bool bShow)
	{
		if(pObj)
		{
			NGUITools.SetActive(pObj,bShow);
		}
	}
	
	/// <summary>
	/// Slots 0 to 3 show copies and slot 4 shows the achievement, so m_CardCountMeter needs five
	/// sprites. With the achievement completed and m_Count 3, iCount is 2, so slots 0, 1 and 4 are
	/// full. When it is not completed and m_Count is 6, all four count slots are full, because the
	/// count is capped at four. When it is completed and m_Count is 1, only slot 4 is full.
	/// </summary>
	private void FillMeter(CCard pCard)
	{
		bool bCompleted = false;
		
		if(pCard.m_Achievement)
		{
			bCompleted = pCard.m_Achievement.IsCompleted();
		}
		
		for(int i = 0; i < 4; i++)
		{					
			m_CardCountMeter[i].spriteName = m_NormalEmpty;			
		}
		
		if((bCompleted == true && pCard.m_Count > 1) || (bCompleted == false && pCard.m_Count > 0))//This is a resource card
		{
			//standard count starting with har BEFORE its completed...
			
			int iCount = pCard.m_Count;
			
			//when resource is completed, its counting the complete flag as an extra count... so we need to remove it
			if(bCompleted == true)
			{
				iCount--;
			}
			
			for(int i = 0; i < 4; i++)
			{
				if(iCount > i)
				{
					m_CardCountMeter[i].spriteName = m_NormalFull;			
				}
			}
		}
		
		if(bCompleted == true)//update is a HAR
		{
			m_CardCountMeter[4].spriteName = m_AchievementFull;			
		}
		else
		{
			m_CardCountMeter[4].spriteName = m_AchievementEmpty;			
		}
		
		// SetDirty makes NGUI redraw each slot after its sprite name changed.
		for(int i = 0; i < 5; i++)
		{					
			m_CardCountMeter[i].SetDirty();
		}
	}
	
	private void SetCardNameLabel(CCard pCard)
	{		
		if(m_CardName)
			m_CardName.text = pCard.m_CardName;
	}
	
	private void SetCardTypeLabel(CCard pCard)
	{
		if(m_CardType)
			m_CardType.text = GetDisplayTypeString(pCard);
	}

	private void SetCardRarityLabel(CCard pCard)
	{
		if(m_CardRarity)
			m_CardRarity.text = GetDisplayRarityString(pCard);
	}
	
	private void SetCardBehaviourLabel(CCard pCard)
	{
		if(m_CardBehaviour)
			m_CardBehaviour.text = CCardManager.Instance.FormatCardAbility(pCard);		
	}
	
	/// <summary>
	/// Types and rarities without a case, such as EMPTY_SLOT, produce an empty label.
	/// </summary>
	private string GetDisplayTypeString(CCard pCard)
	{
		string pText = string.Empty;
		
		switch(pCard.m_Type)
		{
		case CCard.eType.HEALTH :
			pText = "HEALTH";
			break;
		case CCard.eType.SCORE :
			pText = "SCORE";
			break;
		case CCard.eType.COIN :
			pText = "COIN";
			break;
		
		
		case CCard.eType.DARK :
			pText = "DARK";			
			break;
		}
		
		return pText;		
	}
	
	private string GetDisplayRarityString(CCard pCard)
	{
		string pText = string.Empty;
		
		switch(pCard.m_Rarity)
		{
		case CCard.eRarity.COMMON :
			pText = "COMMON";
			break;
		case CCard.eRarity.UNCOMMON :
			pText = "UNCOMMON";
			break;
		case CCard.eRarity.RARE :
			pText = "RARE";
			break;
		case CCard.eRarity.VERY_RARE :
			pText = "VERY RARE";
			break;
		case CCard.eRarity.LEGENDARY :
			pText = "LEGENDARY";
			break;
		}
		
		return pText;		
	}	
	
	public void OnClick()
	{
		Debug.Log ("CCardDetailsView::OnClick:");
		
		// Ignored while CAlbumControl is fading, so an exit cannot start on top of a running
		// transition.
		if(m_AlbumControl.m_bTransitioning == false)
		{
			m_AlbumControl.ExitCardDetailsView();
		}
	}
}
