/*
 * Handles one 3D stage button on the level-select screen. A touch is raycast from m_Shell3DCam. A
 * hit calls Selected, which sets the level to load, plays a sound, logs analytics and fills the
 * shared UI through SetLevelSelectUIStats. That method shows either lock details or score details,
 * then shows or hides the four difficulty buttons. It hands each difficulty button this object as
 * the target for its click message. Each frame, Update eases scale and position and tints the
 * mesh. A button whose difficulty variants include the level to load is highlighted. The others
 * snap back home.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CStageSelectButton : MonoBehaviour
{
	public GameObject m_ParentScreen;
	/// <summary>
	/// Update eases toward this target scale. Selection sets it to m_OnClickScale, and deselection
	/// sets it back to one.
	/// </summary>
	Vector3 m_LocalScale;
	public Vector3 m_OriginalPosition;
	/// <summary>
	/// Update eases toward this target position while the button is highlighted. Selection sets it
	/// 0.25 units forward of the original position.
	/// </summary>
	Vector3 m_ClickedPosition;
	Quaternion m_OriginalRotation;
	public CLevelElement m_LevelInfo;
	public CLevelElement[] m_LevelInfoDifficulty;
	public UILabel m_StageName;
	public UILabel m_StageDescription;
	public UIButton m_PlayButton;
	public UISprite m_LockedIcon;
	public UILabel m_UnlockedDetails;
	public UILabel m_YourScore;
	public UILabel m_HighScore;
	public UILabel m_YourBestRank;
	public UIButton[] m_DifficultyButtons;
	bool m_bOneTimeInit;
	public CInAppPurchase m_IAPTag;
	public UIWidget m_LevelAvailableWidget;
	public UIWidget m_LevelNeedsPurchashingWidget;
	public string m_ButtonActivateOnUnlock;
	public Color m_OrigColor;
	public Color m_LockedColor;
	public Color m_SelectedColor;
	public Camera m_Shell3DCam;
	public bool m_bIsTutorialStage;
	public CNewLevelButton m_NewLevelButtonLink;
	public Vector3 m_OnClickScale = new Vector3(1.2f, 1.2f, 1.2f);

	void Active()
	{
		OneTimeInit();
	}

	void OnEnable()
	{
		EasyTouch.On_TouchStart += HandleOn_TouchStart;
		Init();
	}

	public void Init()
	{
		m_LocalScale = new Vector3(1.0f, 1.0f, 1.0f);
		OneTimeInit();
		SetLockState();
	}

	void SetPanelStatus()
	{
		if (m_IAPTag)
		{
			if (m_IAPTag.IsPurchased())
			{
				NGUITools.SetActive(m_LevelAvailableWidget.gameObject, true);
				m_LevelAvailableWidget.alpha = 1.0f;
			}
			else
			{
				NGUITools.SetActive(m_LevelAvailableWidget.gameObject, false);
				m_LevelAvailableWidget.alpha = 0.0f;
			}
			// IAPManager's song pack tag takes the value from whichever tagged button last showed
			// its stats.
			IAPManager.Instance.m_IAPTagSongPack01 = m_IAPTag;
		}
		else
		{
			NGUITools.SetActive(m_LevelAvailableWidget.gameObject, true);
			m_LevelAvailableWidget.alpha = 1.0f;
		}
	}

	/// <summary>
	/// The first call records the resting rotation and position. Later calls, such as each
	/// re-enable, snap the button back to that position and undo any click offset.
	/// </summary>
	void OneTimeInit()
	{
		if (!m_bOneTimeInit)
		{
			m_bOneTimeInit = true;
			m_OriginalRotation = gameObject.transform.localRotation;
			m_OriginalPosition = gameObject.transform.localPosition;
		}
		else
		{
			gameObject.transform.localPosition = m_OriginalPosition;
		}
	}

	void CleanUpDelegateHandlers()
	{
		EasyTouch.On_TouchStart -= HandleOn_TouchStart;
	}

	void OnDisable()
	{
		CleanUpDelegateHandlers();
	}

	CLevelElement.eLocked IsLevelLocked()
	{
		// Missing level data counts as locked, so the button shows the locked color.
		if (m_LevelInfo == null)
		{
			return CLevelElement.eLocked.LOCKED;
		}
		return m_LevelInfo.m_Locked;
	}

	void SetLockState()
	{
		MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
		if (meshRenderer)
		{
			Color color = m_OrigColor;
			if (IsLevelLocked() == CLevelElement.eLocked.LOCKED)
			{
				color = m_LockedColor;
			}
			meshRenderer.material.color = color;
		}
	}

	void Update ()
	{
		SetLockState();
		// Each frame the value moves halfway to its target, so the gap halves every frame. A scale
		// of 1.2 heading to 1 goes 1.1, 1.05, 1.025.
		gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, m_LocalScale, 0.5f);
		gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, m_ClickedPosition, 0.5f);
		CLevelElement levelToLoad = GameManager.Instance.m_LevelToLoad;
		// This needs at least four entries in m_LevelInfoDifficulty. A match overrides the lock
		// tint set above. Without a match, the position is snapped home, which overrides the eased
		// position.
		if (m_LevelInfoDifficulty[0] == levelToLoad || m_LevelInfoDifficulty[1] == levelToLoad || m_LevelInfoDifficulty[2] == levelToLoad || m_LevelInfoDifficulty[3] == levelToLoad)
		{
			MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
			meshRenderer.material.color = m_SelectedColor;
		}
		else
		{
			gameObject.transform.localPosition = m_OriginalPosition;
			m_LocalScale.Set(1.0f, 1.0f, 1.0f);
		}
	}

	/// <summary>
	/// The target scale returns to one after 0.2 s, so a locked level's button enlarges briefly
	/// instead of staying large.
	/// </summary>
	IEnumerator SwitchPanels()
	{
		yield return new WaitForSeconds(0.2f);
		m_LocalScale.Set(1.0f, 1.0f, 1.0f);
		yield return new WaitForSeconds(0.2f);
	}

	public void SetLevelSelectUIStats(CLevelElement pLevelInfo)
	{
		Debug.Log("CStageSelectButton::SetLevelSelectUIStats");
		SetPanelStatus();
		CStats.SetValue(eKey.PERSIST_GAME_ACT, pLevelInfo.m_Act);
		CStats.SetValue(eKey.PERSIST_GAME_SCENE, pLevelInfo.m_Scene);
		m_LocalScale = m_OnClickScale;
		gameObject.transform.localPosition = m_OriginalPosition;
		m_ClickedPosition = m_OriginalPosition + Vector3.forward * 0.25f;

		if (m_StageName)
		{
			m_StageName.text = pLevelInfo.m_StageName;
		}
		if (m_StageDescription)
		{
			m_StageDescription.text = pLevelInfo.m_Description;
		}

		if (pLevelInfo.m_Locked == CLevelElement.eLocked.LOCKED)
		{
			// Stopping first means repeated clicks restart the timer rather than run two copies.
			StopCoroutine("SwitchPanels");
			StartCoroutine("SwitchPanels");
			if (m_PlayButton)
			{
				m_PlayButton.gameObject.SetActive(false);
			}
			if (m_LockedIcon)
			{
				m_LockedIcon.gameObject.SetActive(true);
			}
			if (m_UnlockedDetails)
			{
				m_UnlockedDetails.text = pLevelInfo.m_HowToUnlock;
				m_UnlockedDetails.gameObject.SetActive(true);
			}
			if (m_HighScore)
			{
				m_HighScore.enabled = false;
			}
		}
		else
		{
			Debug.Log("CStageSelectButton::SetScoreStats");
			// Only an unlocked level becomes the level being played. For a locked one, the
			// previous level being played is kept.
			GameManager.Instance.m_LevelBeingPlayed = pLevelInfo;
			GameManager.Instance.m_LevelToLoad = pLevelInfo;
			if (m_PlayButton)
			{
				m_PlayButton.gameObject.SetActive(true);
			}
			if (m_LockedIcon)
			{
				m_LockedIcon.gameObject.SetActive(false);
			}
			if (m_UnlockedDetails)
			{
				m_UnlockedDetails.text = string.Empty;
				m_UnlockedDetails.gameObject.SetActive(false);
			}
			if (m_YourScore)
			{
				m_YourScore.text = pLevelInfo.m_CurrentScore.ToString();
			}
			if (m_HighScore)
			{
				Debug.Log("HighScore:" + pLevelInfo.GetBestScore().ToString());
				m_HighScore.text = pLevelInfo.GetBestScore().ToString();
				m_HighScore.enabled = true;
			}
			if (m_YourBestRank)
			{
				m_YourBestRank.text = pLevelInfo.BestRankAsString();
			}
		}

		if (m_bIsTutorialStage)
		{
			HideDifficultyButton(CLevelElement.eDifficulty.EASY);
			HideDifficultyButton(CLevelElement.eDifficulty.NORMAL);
			HideDifficultyButton(CLevelElement.eDifficulty.HARD);
			HideDifficultyButton(CLevelElement.eDifficulty.INSANE);
		}
		else
		{
			ShowDifficultyButton(CLevelElement.eDifficulty.EASY);
			ShowDifficultyButton(CLevelElement.eDifficulty.NORMAL);
			ShowDifficultyButton(CLevelElement.eDifficulty.HARD);
			ShowDifficultyButton(CLevelElement.eDifficulty.INSANE);
			// Button colors are refreshed only for stages that are not tutorials. Tutorial stages
			// hide all four difficulty buttons above.
			SetButtonStates();
		}
	}

	void ShowDifficultyButton(CLevelElement.eDifficulty gameSettingType)
	{
		// The enum value indexes both m_LevelInfoDifficulty and m_DifficultyButtons, so the two
		// arrays must follow the enum's order. A null variant leaves its button untouched.
		int index = (int)gameSettingType;
		if (m_LevelInfoDifficulty[index])
		{
			// The button is switched on before the lock check, so a locked variant is turned on
			// and then straight off again by HideDifficultyButton.
			m_DifficultyButtons[index].gameObject.SetActive(true);
			CStageSelectDifficultyButton difficultyButton = m_DifficultyButtons[index].GetComponent<CStageSelectDifficultyButton>();
			if (difficultyButton)
			{
				difficultyButton.m_3DSceneButton = this;
			}
			if (m_LevelInfoDifficulty[index].m_Locked == CLevelElement.eLocked.LOCKED)
			{
				Debug.Log("Level Is Locked - Hide Difficulty Selection Button:" + gameSettingType);
				HideDifficultyButton(gameSettingType);
			}
			else
			{
				Debug.Log("Show Difficulty Selection Button:" + gameSettingType);
				m_DifficultyButtons[index].isEnabled = true;
				m_DifficultyButtons[index].disabledColor.a = 1.0f;
			}
		}
	}

	void HideDifficultyButton(CLevelElement.eDifficulty gameSettingType)
	{
		int index = (int)gameSettingType;
		if (m_LevelInfoDifficulty[index])
		{
			CStageSelectDifficultyButton difficultyButton = m_DifficultyButtons[index].GetComponent<CStageSelectDifficultyButton>();
			if (difficultyButton)
			{
				// The target is wired even for hidden buttons, so they still forward clicks here
				// if they are shown again.
				difficultyButton.m_3DSceneButton = this;
			}
			m_DifficultyButtons[index].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// CStageSelectDifficultyButton reaches these handlers by name through SendMessage. The variant
	/// at that index must be assigned, because SetLevelSelectUIStats reads its fields.
	/// </summary>
	public void EasyDifficulty()
	{
		Debug.Log("SELECTED:EasyDifficulty");
		SetLevelSelectUIStats(m_LevelInfoDifficulty[0]);
		SetButtonStates();
	}

	public void MediumDifficulty()
	{
		Debug.Log("SELECTED:MediumDifficulty");
		SetLevelSelectUIStats(m_LevelInfoDifficulty[1]);
		SetButtonStates();
	}

	public void HardDifficulty()
	{
		Debug.Log("SELECTED:HardDifficulty");
		SetLevelSelectUIStats(m_LevelInfoDifficulty[2]);
		SetButtonStates();
	}

	public void InsaneDifficulty()
	{
		Debug.Log("SELECTED:InsaneDifficulty");
		SetLevelSelectUIStats(m_LevelInfoDifficulty[3]);
		SetButtonStates();
	}

	/// <summary>
	/// Only the variant that is the level to load gets a white default color. The others use their
	/// disabled color. The variant's own difficulty field picks the button, not its position in the
	/// array.
	/// </summary>
	void SetButtonStates()
	{
		foreach (CLevelElement levelInfo in m_LevelInfoDifficulty)
		{
			if (levelInfo == null)
			{
				continue;
			}
			int difficulty = (int)levelInfo.m_Difficulty;
			if (levelInfo == GameManager.Instance.m_LevelToLoad)
			{
				Color selectedColor = Color.white;
				m_DifficultyButtons[difficulty].defaultColor = selectedColor;
				m_DifficultyButtons[difficulty].UpdateColor(true, true);
			}
			else
			{
				m_DifficultyButtons[difficulty].defaultColor = m_DifficultyButtons[difficulty].disabledColor;
				m_DifficultyButtons[difficulty].UpdateColor(false, true);
			}
		}
	}

	public void ShowLevelStats()
	{
		// CStageSelectDefaultSettings looks this name up to pick the button when the screen next
		// starts.
		GameManager.Instance.m_DefaultLevelButtonName = gameObject.name;
		GameManager.Instance.m_NextLevelButton = m_ButtonActivateOnUnlock;
		SetLevelSelectUIStats(m_LevelInfo);
	}

	void HandleOn_TouchStart(Gesture gesture)
	{
		Vector2 touchPosition = gesture.position;
		Ray ray = m_Shell3DCam.ScreenPointToRay(touchPosition);
		RaycastHit hit = new RaycastHit();
		// Every enabled button handles the same touch event and casts its own ray out to 1000
		// units. Only the one whose collider was hit reacts.
		if (Physics.Raycast(ray, out hit, 1000.0f) && hit.collider.gameObject == gameObject)
		{
			Selected();
		}
	}

	public void Selected()
	{
		if (m_LevelInfo == null)
		{
			Debug.Log("Missing CLevelElement assigned to m_LevelInfo in Inspector!");
			return;
		}

		Debug.Log("StageSelect->OnClick() = Scene Selected For Loading: " + m_LevelInfo.m_Act + "-" + m_LevelInfo.m_Scene);
		// This is set before the lock check, so a locked level is also recorded as the level to
		// load.
		GameManager.Instance.m_LevelToLoad = m_LevelInfo;

		if (m_LevelInfo.m_Locked == CLevelElement.eLocked.LOCKED)
		{
			MasterAudio.PlaySound("SFXLevelLocked");
		}
		else
		{
			MasterAudio.PlaySound("SFXLevelSelect");
		}

		// m_ParentScreen must carry a CScreenStageSelect component.
		m_ParentScreen.GetComponent<CScreenStageSelect>().m_LastSongPackSelected = this;
		ShowLevelStats();

		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("name", m_LevelInfo.m_StageName);
		eventData.Add("status", m_LevelInfo.m_Locked.ToString());
		eventData.Add("best_score", m_LevelInfo.GetBestScore().ToString());
		CAnalytics.Instance.RecordEvent("select_level", eventData);
	}

	public void DisplayNewUIData()
	{
		Debug.Log("CStageSelectButton::DisplayNewUIData()");
		if (m_NewLevelButtonLink)
		{
			m_NewLevelButtonLink.SetDisplayProperties();
			// This fires the linked button's OnClick handler by message, just as a click would.
			m_NewLevelButtonLink.gameObject.SendMessage("OnClick");
		}
	}
}
