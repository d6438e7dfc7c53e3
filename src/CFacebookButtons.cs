/*
 * Drives a Facebook panel: the connect button toggles a popup of three like buttons and its
 * background, each like button forwards to CSocialManager, and a separate handler opens an
 * external video link and records a stat in CStats. Whenever the popup is shown or hidden, each
 * like button whose liked flag is already set in CStats has its UIButton disabled.
 */
using UnityEngine;

public class CFacebookButtons : MonoBehaviour
{
	public GameObject m_FacebookConnect;
	public GameObject m_LikeMelvaRel;
	public GameObject m_LikeBettyBoop;
	public GameObject m_LikeBBDC;
	public GameObject m_PopupBG;

	void Start()
	{
	}

	private void OnEnable()
	{
		ShowPopup(false);
		NGUITools.SetActive(m_FacebookConnect, true);
	}

	void Update()
	{
	}

	void ShowPopup(bool bFlag)
	{
		NGUITools.SetActive(m_LikeMelvaRel, bFlag);
		NGUITools.SetActive(m_LikeBettyBoop, bFlag);
		NGUITools.SetActive(m_LikeBBDC, bFlag);
		NGUITools.SetActive(m_PopupBG, bFlag);

		if(CStats.GetValue(eKey.BOOL_FacebookLikedBBDC, false) == true)
			DisableButton(m_LikeBBDC);

		if(CStats.GetValue(eKey.BOOL_FacebookLikedBettyBoop, false) == true)
			DisableButton(m_LikeBettyBoop);

		if(CStats.GetValue(eKey.BOOL_FacebookLikedFowlMoon, false) == true)
			DisableButton(m_LikeMelvaRel);
	}

	void DisableButton(GameObject button)
	{
		UIButton uiButton = button.GetComponent<UIButton>();

		if(uiButton)
		{
			uiButton.enabled = false;
		}
	}

	public void ClickFacebook()
	{
		// A visible background means the popup is open, so a second click closes it instead of
		// reopening it.
		if(m_PopupBG.activeSelf)
		{
			ShowPopup(false);
			return;
		}

		if(FB.IsLoggedIn == true)
		{
			ShowPopup(true);
		}
		else
		{
			CSocialManager.Instance.FBConnect();
			ShowPopup(true);
		}
	}

	public void LikeMelvaRel()
	{
		CSocialManager.Instance.FBLikeFowlMoon();
	}

	public void LikeBettyBoop()
	{
		CSocialManager.Instance.FBLikeBettyBoop();
	}

	public void LikeBBDC()
	{
		CSocialManager.Instance.FBLikeBBDC();
	}

	public void YouTube()
	{
		Debug.Log("YouTube");
		Application.OpenURL("https://www.youtube.com/watch?v=5ZFFcqYJ8OY");
		CStats.SetValue(eKey.BOOL_WatchTrailerOnYouTube, true);
	}
}
