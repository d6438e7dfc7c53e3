/*
 * Keeps one scene-wide instance that builds help popups from an array of page prefabs. A requested
 * page index is wrapped into range and stored, and the chosen prefab is cloned under the overlay
 * panel; the pages then call back here to move between pages.
 */
using UnityEngine;

public class CHelpManager : MonoBehaviour
{
	///////////////////////////////////////////////////////////////////////////////////////
	// Singleton Accessor
	///////////////////////////////////////////////////////////////////////////////////////
	private static CHelpManager m_Instance;
	/// <summary>
	/// Returns null and logs an error if no instance has run Awake yet, so callers must wait until
	/// after Awake.
	/// </summary>
	public static CHelpManager Instance
	{
		get
		{
			if( m_Instance == null )
				Debug.LogError( "You must attach this script to a Monobehaviour. Also, don't call it from Awake" );

			return m_Instance;
		}
	}
	///////////////////////////////////////////////////////////////////////////////////////

	void Awake()
	{
		Debug.Log("CHelpManager has awoken...");
		m_Instance = this;
	}
	
	///////////////////////////////////////////////////////////////////////////////////////
	// Help Message Variables
	///////////////////////////////////////////////////////////////////////////////////////
	
	public GameObject[] m_HelpPagePrefabs;	
	GameObject m_ScreenParent;
	GameObject m_ActiveOverlay;
	int m_PageNum;
	
	public void MakeNewHelpPopup(GameObject pOverlay)
	{
		// Find Screen Parent
		m_ScreenParent = GameObject.Find("Panel_Overlay");
		m_ActiveOverlay = Instantiate(pOverlay) as GameObject;

        // Setting the parent keeps world scale, so the next line resets local scale to match the
        // overlay panel.
        m_ActiveOverlay.transform.parent = m_ScreenParent.transform;
		m_ActiveOverlay.transform.localScale = Vector3.one;
		NGUITools.SetActive (m_ActiveOverlay, true);
	}
	
	public void MakeNewHelpPopup(int pageNum)
	{
		// Wraps one step past either end: with three prefabs, -1 becomes 2 and 3 becomes 0.
		if(pageNum<0)
			pageNum = m_HelpPagePrefabs.Length-1;
		else if (pageNum>=m_HelpPagePrefabs.Length)
			pageNum = 0;
		
		m_PageNum = pageNum;
		
		MakeNewHelpPopup(m_HelpPagePrefabs[pageNum]);
	}
}
