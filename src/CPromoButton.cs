/*
 * At start, plays the configured intro movie full screen, and any input cancels it. On each
 * enable, hides the continue and main menu buttons and asks the menu manager for the demo main
 * panel in the level select scene.
 */
using UnityEngine;

public class CPromoButton : MonoBehaviour 
{
	public GameObject m_PromoPrefab;
	public GameObject m_Container;
	public GameObject m_ButtonContinue;
	public GameObject m_ButtonMainMenu;
	public GameObject m_NoNewsLinkScratchCard;
	public GameObject m_NoNewsLinkMainMenu;
	public bool m_bNoInternet;
	public string m_IntroMovieFilename;
	private bool m_bMakeWidget;
	private GameObject m_Widget;

	void Start()
	{
		Handheld.PlayFullScreenMovie( m_IntroMovieFilename,  Color.black, FullScreenMovieControlMode.CancelOnInput);
	}

	void Update()
	{

	}

	void OnEnable()
	{
		NGUITools.SetActive( m_ButtonContinue, false );
		NGUITools.SetActive (m_ButtonMainMenu, false);
		MenuManager.Instance.NavigateToSceneAndPanel ("MenusLevelSelect","SCREEN_DemoMain");
	}

	void OnDisable()
	{
	}

	void MakeWidget()
	{
	}
}
