/*
 * Fades one help page in and labels it with its 1-based number. It moves to the next or previous
 * page by asking the help manager for a new popup and then destroying itself.
 */
using UnityEngine;
using System.Collections;

public class CHelpPage : MonoBehaviour
{
	public	bool		m_bShowOnEnable = false;
	public	int			m_PageNum;

	public	UIWidget	m_Widget;
	public	UILabel		m_Label;

	// Use this for initialization
	void Start(){}


	///////////////////////////////////////////////////////////////////////////////////////
	// FadeIn
	///////////////////////////////////////////////////////////////////////////////////////
	IEnumerator FadeIn()
	{
		 do {
			// Lerping toward 1.1 rather than 1 lets alpha cross 1 and end the loop; starting from
			// 0 it takes about 23 frames.
			m_Widget.alpha = Mathf.Lerp(m_Widget.alpha, 1.1f, 0.1f); // Adjust alpha
			yield return new WaitForEndOfFrame();
		} while( m_Widget.alpha < 1);
	}

	void OnDisable()
	{
		// Stopping by name works because OnEnable starts the coroutine with the same string.
		StopCoroutine("FadeIn");
	}

	void OnEnable()
	{
		if(m_Widget)
		{
			m_Widget.alpha = 0.0f;
			StartCoroutine("FadeIn");
		}

		if(m_bShowOnEnable)
		{
			string key = "HELP_" + CHelpManager.Instance.m_HelpPagePrefabs[m_PageNum].name;
			// The key is "HELP_" plus the prefab name; once it is set, later enables skip the
			// popup, so it shows once per device.
			if(PlayerPrefs.HasKey(key)==false)
			{
				PlayerPrefs.SetInt(key,1);
				CHelpManager.Instance.MakeNewHelpPopup(m_PageNum);
			}
		}

		if(m_Label)
		{
			m_Label.text = (m_PageNum+1).ToString();
		}
	}

	void OnClick()
	{
	}
	public void ShowPage()
	{
		Debug.Log ("CHelpPage::OnClick");
		CHelpManager.Instance.MakeNewHelpPopup(m_PageNum);
	}

	public void ExitPage()
	{
		Debug.Log ("CHelpPage::ExitPage");
		Object.Destroy(gameObject);
	}
	
	public void NextPage()
	{
		Debug.Log ("CHelpPage::NextPage");
		CHelpManager.Instance.MakeNewHelpPopup(m_PageNum+1);
		Object.Destroy(gameObject);
	}
	
	public void PrevPage()
	{
		Debug.Log ("CHelpPage::PrevPage");
		CHelpManager.Instance.MakeNewHelpPopup(m_PageNum-1);
		Object.Destroy(gameObject);
	}	
}
