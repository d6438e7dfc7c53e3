/*
 * Handles a click on a store entry's button: owned clothing is equipped through the parent
 * CStoreBuilder, and everything else goes to IAPManager.PurchaseItem. Start finds both links by
 * walking up the transform hierarchy.
 */
using UnityEngine;

public class CStoreItemButton : MonoBehaviour 
{
	public CStoreBuilder	m_StoreBuilder;
	public CStoreItem		m_ItemLink;
	
	void Start () 
	{
		m_StoreBuilder = NGUITools.FindInParents<CStoreBuilder>(transform);
		m_ItemLink = NGUITools.FindInParents<CStoreItem>(transform);
	}
	
	public void OnClick()
	{
		Debug.Log("CStoreItemButton::OnClick");
		if( m_ItemLink )
		{
			if( m_ItemLink.m_Type == eStoreItem.CLOTHING )
			{
				// Check to see if you own it first
				if( IAPManager.Instance.HowManyDoWeOwn( m_ItemLink.m_Id ) > 0 )
				{
				m_StoreBuilder.EquipItem( m_ItemLink );
				Debug.Log ("Equip:" + m_ItemLink.m_Id);
				}
				else
				{
					// Let's buy it!
					Debug.Log("BUY:" + m_ItemLink.m_Id);
					IAPManager.Instance.PurchaseItem( m_ItemLink.m_Id );
				}
			}
			else
			{
				// Let's buy it!
				Debug.Log("BUY:" + m_ItemLink.m_Id);
				IAPManager.Instance.PurchaseItem( m_ItemLink.m_Id );
			}
		}
	}
}
