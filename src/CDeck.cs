//
// CDeck.cs
// Manages a deck - i.e. a selection of 
// cards.
//
using UnityEngine;
using System.Collections.Generic;



public class CDeck : ScriptableObject {

	public bool				m_bLocked;
	public bool				m_bIsActive;
	public CCard			m_Blank;
	public List<CCard>		m_CardPrefabs;
	public List<CCard>		m_CardsInPlay;
	public string			m_IAPTag;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void Reset()
	{
		for (int i = 0; i < m_CardPrefabs.Count; i++)
		{
			m_CardPrefabs[i] = m_Blank;	
		}
		
	}
}
