/*
 * Remembers which deck tab is selected and the container object that holds its card collection. On
 * enable it reselects the last tab, falling back to m_DefaultDeck. DeckSelect and
 * RememberSelection update the remembered tab and container, and AddCardToDeck forwards cards to
 * the CCardCollection on that container.
 */
using UnityEngine;

public class CDeckControl : MonoBehaviour
{
	private CCardTabControl	m_LastDeck		= null;
	public CCardTabControl	m_DefaultDeck	= null;
	private GameObject		m_ContainerObj	= null;
	
	//-------------------------------------------------------------------------
	private void Start ()
	{
	}

	//------------------------------------------------------------------------------------
	void OnEnable()
	{
		// m_LastDeck survives disable and enable, so returning to this screen keeps the previous
		// tab rather than the default.
		if(m_LastDeck==null)
		{	m_LastDeck = m_DefaultDeck;
		}
		
		if(m_LastDeck)
		{	DeckSelect(m_LastDeck);
		}
	}
		
    //------------------------------------------------------------------------------------
    public void AddCardToDeck(CCard pCard)
    {
    	Debug.Log("CDeckControl::AddCardToDeck->" + pCard);
		// Nothing is added until a tab has supplied a container, and nothing is added if that
		// container has no CCardCollection.
		if(m_ContainerObj)
		{	CCardCollection pCollection = m_ContainerObj.GetComponent<CCardCollection>();
        	if(pCollection)
        	{	pCollection.AddToDeckAndUpdate(pCard);
        	}
		}
    }

	//-------------------------------------------------------------------------
	public void RememberSelection(CCardTabControl pControl,GameObject pContainerObj)
	{	m_ContainerObj=pContainerObj;
		Debug.Log("CDeckControl::RememberSelection->" + pControl.gameObject.name);
		m_LastDeck=pControl;
	}

	//-------------------------------------------------------------------------
	public void DeckSelect(CCardTabControl pTabControl)
	{	m_ContainerObj=pTabControl.m_ContainerObj;
		m_LastDeck = pTabControl;
		pTabControl.Select();
	}
	
}
