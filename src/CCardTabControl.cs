/*
 * Turns a UI object into a tab. A click switches the m_Off objects off and the m_On objects on. It
 * then has the CAlbumControl found on m_NotifyMeWhenClicked select this tab and make
 * m_CardCollection the active deck or album.
 */
using UnityEngine;


public class CCardTabControl : MonoBehaviour {
	
	public GameObject[] m_On;
	public GameObject[] m_Off;
	
	private UISprite m_TabSprite;
	
	public GameObject m_NotifyMeWhenClicked;
	private CAlbumControl m_AlbumControl;
	
	public GameObject m_ContainerObj;
	
	public bool m_bIsDeckTab;
	public CCardCollection m_CardCollection;
	
	void Awake () {
	}
	
	void GetTabSprite()
	{
	}
	
	void SwitchObjectsOnOff()
	{
		foreach(GameObject pObj in m_Off)
		{
			if(pObj)
				NGUITools.SetActive(pObj,false);
		}
		
		foreach(GameObject pObj in m_On )
		{
			if(pObj)
				NGUITools.SetActive(pObj,true);
		}				
	}
	
	public void SelectDeckPage()
	{
		SwitchObjectsOnOff();
	}
	
	public void SelectDeckPageForEdit()
	{
		SwitchObjectsOnOff();
	}
	
	public void Select()
	{
		SwitchObjectsOnOff();
	}
	
	void OnEnable()
	{
		UIToggle toggle = this.gameObject.GetComponent<UIToggle>();
		
		// Only toggles that start active get ToggleTabChanged on onChange; OnDisable removes it
		// under the same test, so adding and removing stay paired.
		if(toggle)
		{
			if(toggle.startsActive)
			{
				EventDelegate.Add(toggle.onChange, new EventDelegate.Callback(ToggleTabChanged), false);
			}
		}
		
		if(m_NotifyMeWhenClicked)
		{
			m_AlbumControl = m_NotifyMeWhenClicked.GetComponent<CAlbumControl>();
		}
	}
	
	void OnDisable()
	{
		UIToggle toggle = this.gameObject.GetComponent<UIToggle>();
		
		if(toggle)
		{				
			if(toggle.startsActive)
			{
				EventDelegate.Remove(toggle.onChange, new EventDelegate.Callback(ToggleTabChanged));
			}
		}
	}
	
	public void ToggleTabChanged()
	{
		Debug.Log("ToggleTabChanged:" + UIToggle.current);
	}
	
	void OnClick()
	{
		Debug.Log("Clicked:" + this.gameObject.name);
		
		SwitchObjectsOnOff();
		
		// Without an album control, a click only switches the objects.
		if(m_AlbumControl)
		{
			m_AlbumControl.ContainerTabSelect(this,m_ContainerObj);
			
			if(m_bIsDeckTab == true)
			{
				m_AlbumControl.SetDeckSelection(m_CardCollection);
				// A deck tab also sets the deck that gameplay uses.
				CCardManager.Instance.m_GamePlayDeck = m_CardCollection.m_Deck;
			}
			else
			{
				m_AlbumControl.SetAlbumSelection(m_CardCollection);
			}
		}
	}
}
