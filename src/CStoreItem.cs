/*
 * Displays one purchasable item in a store list: price text, description, a value badge, and the
 * buy, bought and remove buttons. CStoreBuilder calls SetDisplayInfo once per entry, which copies
 * the item's data and its ownership count from IAPManager. After that, Update calls
 * SetBoughtButtonState every frame, so owned clothing keeps its buttons in step with the costume
 * choice saved in CStats.
 */
using UnityEngine;

public class CStoreItem : MonoBehaviour 
{
	public eStoreItem m_Type;
	public string m_ItemName;
	public int		m_Own;
	public string	m_Id;
	public UILabel  m_Cost;
	public UILabel	m_Description;
	public UIButton m_Button;
	public UIButton m_Bought;
	public UISprite	m_CurrencyLogo;
	public UISprite m_ItemIcon;
	public UILabel	m_BoughtLabel;
	public UIButton m_Remove;
	public UILabel	m_ExtraInfo;
	
	/// <summary>
	/// Text meant for m_Cost; it reaches the label only at the end of SetDisplayInfo.
	/// </summary>
	string	m_Cash;
	
	void Start()
	{
	}
	
	public void SetDisplayInfo( PurchasableItem pItem )
	{
		m_Cash = pItem.localizedPriceString;
		// This fallback price is used when the store has no localized price for the item.
		if (m_Cash == null ){
			m_Cash = "$1.99";
		}
			
		m_ItemName = pItem.name;
		if( m_Description )
		{
			m_Description.text = pItem.description;
		}
		if( m_ExtraInfo )
		{
			int amount = IAPManager.Instance.GetGameCurrencyAmountFromId( pItem.Id );
			// The badge goes only to items whose credit amount from IAPManager is exactly 50000;
			// non-coin ids yield -1 and never match.
			if( amount == 50000)
            {
				m_ExtraInfo.text="BEST VALUE";
			}
            else
            {
				m_ExtraInfo.text = string.Empty;
			}
		}
		int own = IAPManager.Instance.HowManyDoWeOwn( pItem.Id );
		m_Own = own;
		m_Id = pItem.Id;
			
		if( m_CurrencyLogo )
		{
			m_CurrencyLogo.alpha = 0;
		}
			
		// Owned non-consumables lose their buy button; consumables and unowned items keep it and
		// hide the bought button.
		if( m_Own > 0 && pItem.PurchaseType == PurchaseType.NonConsumable )
		{
			m_Button.gameObject.SetActive(false);
			// Do we own it already?
			if( m_Own > 0 && pItem.PurchaseType == PurchaseType.NonConsumable )
			{
				SetBoughtButtonState();
			}
			
		}
		else
		{
			m_Button.gameObject.SetActive(true);
			if( m_Bought )
			{
				m_Bought.gameObject.SetActive(false);
			}
		}
			
		// In-game-currency items show the number after the last dot as their price, along with the
		// currency logo. For example, an id ending in ".250" shows "250", which replaces the
		// localized price and any "SOLD!" text.
		if( m_Id.Contains(".igc") )
		{
			m_Cash = m_Id.Substring( m_Id.LastIndexOf(".")+1 );
			if( m_CurrencyLogo )
			{
				m_CurrencyLogo.alpha = 1;
			}
		}
			
		if( m_Cost )
		{
			m_Cost.text = m_Cash;
		}
	}
	private void SetBoughtButtonState()
	{
		// Only clothing changes its button state here; other item types keep the buttons
		// SetDisplayInfo chose.
		if( m_Type == eStoreItem.CLOTHING )
		{
			// Compare the clothing type with the current active choice
			// you own it
			if( m_Own > 0 )
			{
				if( m_Bought )
				{
					m_Cash = "SOLD!";
						
					// check to see if this cloth selected
					string current_selected_item_id = CStats.GetValue( eKey.PERSIST_GAME_CostumeChoice, "default");
					// The saved choice is "default" when none is stored; the remove button shows
					// only for the item currently worn.
					if( string.Equals( current_selected_item_id, m_Id) )
					{
						// User has this selected so put the buy location with remove button
						m_Bought.gameObject.SetActive(false);
						m_Remove.gameObject.SetActive(true);
					}
					else
					{
						m_Bought.gameObject.SetActive(true);
						m_Remove.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				m_Button.gameObject.SetActive(true);
				m_Bought.gameObject.SetActive(false);
				m_Remove.gameObject.SetActive(false);
			}
		}
	}
	void Update()
	{
		SetBoughtButtonState();
	}
	
	public void PreviewItem()
	{
		CAnalytics.Instance.RecordEvent<string>( "store", "preview", m_Id);
		Debug.Log( "Item Preview:" + m_Id );
		GameManager.Instance.m_CustomPlayer.PreviewOutfit( m_Id );
	}
}
