/*
 * On start, picks the stage button whose GameObject name GameManager remembers, falling back to
 * the Inspector default when it is not found. It selects that button's easy variant and then shows
 * its main level's stats. It stores the button's names back in GameManager, then asks the new UI
 * layout to set up its links.
 */
using UnityEngine;

public class CStageSelectDefaultSettings : MonoBehaviour
{
	public CStageSelectButton m_DefaultLevel;
	public CNewLevelSelectContainer m_NewUILayout;

	void Start ()
	{
		Debug.Log("CStageSelectDefaultSettings::Start");
		CStageSelectButton stageButton = null;
		GameObject buttonObject = GameObject.Find(GameManager.Instance.m_DefaultLevelButtonName);
		if (buttonObject)
		{
			stageButton = buttonObject.GetComponent<CStageSelectButton>();
			m_DefaultLevel = stageButton;
		}
		else
		{
			Debug.Log("CStageSelectDefaultSettings->Unable to find " + GameManager.Instance.m_DefaultLevelButtonName);
		}

		if (stageButton == null)
		{
			stageButton = m_DefaultLevel;
		}

		if (stageButton)
		{
			stageButton.EasyDifficulty();
			stageButton.SetLevelSelectUIStats(stageButton.m_LevelInfo);
			GameManager.Instance.m_DefaultLevelButtonName = stageButton.gameObject.name;
			GameManager.Instance.m_NextLevelButton = stageButton.m_ButtonActivateOnUnlock;
		}

		if (m_NewUILayout)
		{
			m_NewUILayout.NewUILinks();
		}
	}

	void OnEnable()
	{
		Debug.Log("CStageSelectDefaultSettings::OnEnable");
	}
}
