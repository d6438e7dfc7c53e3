/*
 * Switches menu panels on and off and keeps a back history as a stack of panels. NavigateTo shows
 * the target, then pushes the current panel and hides it. GoBack hides the current panel without
 * pushing it and shows the popped one. Panel changes run through short coroutines that set the
 * transition flag around them, and a separate path loads a whole scene and looks up a panel by
 * name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour {
	public 	GameObject		m_MenuTitlePrefab;
	public 	GameObject		m_BackButtonPrefab;
	public	GameObject[] 	m_AllGameScreens;
	private Stack<GameObject>	m_NavigationStack = new Stack<GameObject>();
	
	///////////////////////////////////////////////////////////////////////////////////////
	// Singleton Accessor
	///////////////////////////////////////////////////////////////////////////////////////
	private static MenuManager m_Instance;
	public static MenuManager Instance
	{
		get
		{
			if( m_Instance == null )
				Debug.LogError( "You must attach this script to a Monobehaviour. Also, don't call it from Awake" );

			return m_Instance;
		}
	}
	///////////////////////////////////////////////////////////////////////////////////////

	bool 		m_bTransitioning = false;

	private static Dictionary<string,int> m_ScreenIndices;  
	
	void Awake()
	{
		m_Instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		m_bTransitioning = false;
	}
	
	//////////////////////////////////////////////////
	// Switch All Off Except
	//////////////////////////////////////////////////
	public void SwitchAllOffExcept(GameObject[] gameScreensOn)
	{
		// Every listed screen is turned off first, so the given screens end up as the only active
		// ones; null entries in either array are skipped.
		foreach(GameObject panel in m_AllGameScreens)
		{
			if(panel == null)
				continue;
			NGUITools.SetActive(panel, false);
		}
		
		if(gameScreensOn != null)
		{
			foreach(GameObject panel in gameScreensOn)
			{
				if(panel != null)
				{
					// Children are switched on as well as the panel, so nested objects that were
					// off come back too.
					NGUITools.SetActiveChildren(panel, true); 
					NGUITools.SetActive(panel, true);
				}
			}
		}
	}
	
	IEnumerator AnimateOff(GameObject pPanel)
	{
		if(pPanel)
		{
			m_bTransitioning = true;
			// Waits 0.1 s before deactivating, so the panel stays visible briefly while another
			// one turns on.
			yield return new WaitForSeconds(0.1f); 
			NGUITools.SetActive(pPanel, false);
			m_bTransitioning = false;
		}
	}
	IEnumerator AnimateOn(GameObject pPanel)
	{
		if(pPanel)
		{
			Debug.Log("AnimateOn:"+pPanel.name);
			m_bTransitioning = true;
			NGUITools.SetActiveChildren(pPanel, true);
			NGUITools.SetActive(pPanel, true);
			yield return new WaitForSeconds(0.1f);
			m_bTransitioning = false;
		}
		
	}

	public bool CanGoBack()
	{
		if(m_NavigationStack.Count>0)
			return true;
		
		return false;
	}

    public void GoBack(GameObject pCurrentPanel)
    {
        // Example: going from A to B pushes A, and B to C pushes B; GoBack(C) shows B, GoBack(B)
        // shows A, and CanGoBack is then false.
        if (m_NavigationStack.Count > 0)
        {
			SwitchOffCurrentPanelNoNavigationHistory(pCurrentPanel);

			GameObject panel = m_NavigationStack.Pop();
			if(panel)
			{
				StartCoroutine("AnimateOn", panel);
			}
		}
    }

	private void SwitchOffCurrentPanelNoNavigationHistory(GameObject pCurrentPanel)
	{
			if(pCurrentPanel)
			{
				StartCoroutine("AnimateOff", pCurrentPanel);
			}
			else
			{
				// With no current panel given, the parent of this manager's object is hidden
				// instead.
				StartCoroutine("AnimateOff", transform.parent.gameObject);
			}
	}
	private void SwitchOffCurrentPanel(GameObject pCurrentPanel)
	{
			if(pCurrentPanel)
			{
				// Only a non-null current panel is recorded, so navigating with null leaves no way
				// back to it.
				m_NavigationStack.Push(pCurrentPanel);
				StartCoroutine("AnimateOff", pCurrentPanel);
			}
	}
	public void Overlay(GameObject pPanel)
	{
		if(pPanel)
		{
			NGUITools.SetActive(pPanel, true);
			m_bTransitioning = false;
		}
	}
	public void RemoveOverlay(GameObject pPanel)
	{
		if(pPanel)
		{
			NGUITools.SetActive(pPanel, false);
			m_bTransitioning = false;
		}
	}
	
	public void ClearHistory()
	{
		m_NavigationStack.Clear();
	}
	
	public void NavigateTo(GameObject pPanel, GameObject pCurrentPanel)
	{
        if (pPanel)
        {
			StartCoroutine("AnimateOn", pPanel);
		}
		
		SwitchOffCurrentPanel(pCurrentPanel);
	}
	

	///////////////////////////////////////////////////
	// Navigate To Scene
	///////////////////////////////////////////////////
	public GameObject NavigateToSceneAndPanel(string scene, string panel)
	{
        // Only "MenusMinimalSet" is redirected, to "MenusLevelSelect"; any other name loads
        // unchanged.
        switch( scene )
        {
            case "MenusMinimalSet":// Scene 0
                scene = "MenusLevelSelect";
                break;
            default:
                break;
        }
        
		Debug.Log("Loading:"+scene);
		Application.LoadLevel(scene);
		Resources.UnloadUnusedAssets();
		Debug.Log("Loading complete");
		Debug.Log("Looking for:"+panel);
		// Returns null, after logging, when no active object has the given name.
		GameObject screen = GameObject.Find(panel);
		if(screen==null)
		{
			Debug.Log ("ERROR: Cannot find SCREEN in Scene");
		}
		else
		{
			Debug.Log ("Found it!");
		}
		
		return screen;
	}
}
