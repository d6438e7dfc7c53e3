/*
 * Builds a scrollable NGUI grid of store entries, one for each catalog item in
 * Unibiller.AllPurchasableItems whose id passes m_IAPFilter. MakeInventory copies m_ItemPrefab
 * under m_ParentContainer, gives each copy its PurchasableItem through CStoreItem.SetDisplayInfo,
 * and keeps the copy in m_StoreItems so that RemoveInventory and Refresh can destroy it later. The
 * list is rebuilt on enable (when the linked tab toggle is on, or when there is no toggle), when
 * the toggle changes, and when another component calls Refresh. It is torn down on disable.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CStoreBuilder : MonoBehaviour 
{
	public enum eFilter
	{
		ALL,
		GAME_CARD_PACKS,
		GAME_CLOTHING,
		GAME_BOOP_COINS,
	}
	
	public GameObject	m_ItemPrefab;
	public Transform	m_ParentContainer;
	private UIGrid		m_Grid;
	private UIScrollView m_ScrollView;
	/// <summary>
	/// Holds every entry this builder has created. It is null until the first MakeInventory, and a
	/// teardown clears it rather than setting it to null.
	/// </summary>
	private List<GameObject> m_StoreItems;
	public eFilter		m_IAPFilter;
	/// <summary>
	/// Runs parallel to m_SpriteNames: the name at index i picks the sprite at the same index, so
	/// m_SpriteNames must be at least as long as this array.
	/// </summary>
	public string[]		m_IAPNames;
	public string[]		m_SpriteNames;
	public UIToggle		m_TabCtrlLink; 
	
	void Start()
	{
	}
	
	void Awake()
	{
		if( m_TabCtrlLink )
		{
			// Subscribed in Awake, so Refresh runs whenever the toggle's onChange fires,
			// separately from this object's enable callbacks.
			EventDelegate.Add(m_TabCtrlLink.onChange, Refresh);
		}
	}
	
	void OnEnable()
	{
		Debug.Log("CStoreBuilder::OnEnable");
		// With a tab toggle, only the active tab builds its list on enable; without a toggle the
		// list is always built.
		if( m_TabCtrlLink != null )
		{
			if( m_TabCtrlLink.value )
			{
				MakeInventory();
			}
		}
		else
		{
			MakeInventory();
		}
	}
	
	void OnDisable()
	{
		RemoveInventory();
	}
	
	public void EquipItem( CStoreItem pStoreItem )
	{
		GameManager.Instance.m_CustomPlayer.EquipOutfit( pStoreItem );
	}
	
	string GetSpriteNameFromIAP( string iap )
	{
		// The match is exact and case-sensitive on the full id; when no name matches, string.Empty
		// is returned.
		for( int i = 0; i < m_IAPNames.Length; i++ )
		{
			if( m_IAPNames[i].CompareTo( iap ) == 0 )
			{
				return m_SpriteNames[i];
			}
		}
		return string.Empty;
	}
	
	void RemoveInventory()
	{
		if( m_StoreItems != null )
		{
			for( int i = 0; i < m_StoreItems.Count; i++ )
			{
				GameObject.Destroy( m_StoreItems[i] );
			}
			m_StoreItems.Clear();
		}
	}
	
	void MakeInventory()
	{
		Debug.Log("CStoreBuilder::MakeInventory");
		// Previous entries are destroyed first, so repeated calls never stack duplicate entries.
		RemoveInventory();
		m_StoreItems = new List<GameObject>();
		
		m_Grid = GetComponentInChildren(typeof(UIGrid)) as UIGrid;
		// The grid may sit on any child, but the scroll view is read from this object only;
		// without a UIScrollView here, each entry's UIDragScrollView is given null.
		m_ScrollView = GetComponent(typeof(UIScrollView)) as UIScrollView;
		// Create new inventory.
		if( m_ItemPrefab != null && m_ParentContainer != null )
		{
			foreach( PurchasableItem start_pItem in Unibiller.AllPurchasableItems )
			{
				// Filter
				bool bAddItem = false;
				// ALL adds every item; unknown filters add nothing.
				switch( m_IAPFilter )
				{
				
				// Ids are matched by substring. For example, an owned id that contains both
				// ".cardpack" and "starterpack" is dropped, while one not yet owned stays listed.
				case eFilter.GAME_CARD_PACKS:
					// Search for card packs.
					if( start_pItem.Id.Contains( ".cardpack" ) )
					{
						bAddItem = true;
						// Starter pack?
						if( start_pItem.Id.Contains( "starterpack" ) && IAPManager.Instance.DoWeOwnThisItem( start_pItem.Id ) )
						{
							// If we already bought this then don't add it to the store anymore.
							bAddItem = false;
						}
					}
					break;
				case eFilter.GAME_CLOTHING:
					// Search for clothing.
					if( start_pItem.Id.Contains( ".clothing" ) )
					{
						bAddItem = true;
					}
					break;
				case eFilter.GAME_BOOP_COINS:
					if( start_pItem.Id.Contains( "BoopCoins" ))
					{
						bAddItem = true;
					}
					break;
				case eFilter.ALL:
					bAddItem = true;
					break;
				default:
					break;
				}
				
				if( bAddItem == false )
				{
					continue;
				}
				
				GameObject item = Instantiate(m_ItemPrefab) as GameObject;
				if( item != null )
				{
					m_StoreItems.Add( item );
					
					// Parent
					// if sliding ScrollView: Take control over scroll!
					UIDragScrollView pDragController = item.GetComponent(typeof(UIDragScrollView)) as UIDragScrollView;
					if( pDragController )
					{
						pDragController.scrollView = m_ScrollView;
					}
					// Reparenting keeps the world scale, so the local scale is reset to one
					// afterwards to fit the container.
					item.transform.parent = m_ParentContainer;
					item.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					
					CStoreItem storeItem = item.GetComponent(typeof(CStoreItem)) as CStoreItem;
					if( storeItem != null )
					{
						storeItem.SetDisplayInfo( start_pItem );
						// The prefab's icon is replaced only when a sprite table is configured; an
						// id missing from m_IAPNames then gets string.Empty as its sprite name.
						if( m_IAPNames != null && m_IAPNames.Length > 0 )
						{
							// default is unknown and then if it's in the list of custom names use that sprite.
							storeItem.m_ItemIcon.spriteName = GetSpriteNameFromIAP( start_pItem.Id );
							storeItem.m_ItemIcon.SetDirty();
						}
					}
				}
			}
			
			// Reorder
			if( m_Grid != null )
			{
				// Asks the grid to lay out its children again on its next update, after every new
				// entry has been parented.
				m_Grid.repositionNow = true;
			}
		}
	}
	
	public void Refresh()
	{
		if( m_StoreItems != null )
		{
			foreach( GameObject item in m_StoreItems )
			{
				Destroy( item );
			}
			m_StoreItems.Clear();
		}
		
		MakeInventory();
	}
	
	public void OnClick()
	{
		Debug.Log( "Attempt to Buy Item" );
	}
}
