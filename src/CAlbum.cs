/*
 * Album data asset: its cards, description, lock and coming-soon flags, and purchase tag.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CAlbum : ScriptableObject 
{	public bool			m_bLocked	=false;
	public bool			m_bComingSoon=false;
	public string		m_Description;
	public List<CCard>	m_Cards;
	
	public CInAppPurchase	m_IAPTag	= null;

}
