using UnityEngine;

/// <summary>
/// A menu button that switches to a scene's panel; CControllerNavigation clicks it from the keys
/// and pad.
/// </summary>
public class CSwitchPanelAdditiveScene : MonoBehaviour
{
	public string	m_SceneName;
	public string	m_PanelName;

	public void OnClick()
	{
		Debug.Log("CSwitchPanelAdditiveScene::OnClick->" + m_SceneName + ":" + m_PanelName);
		MenuManager.Instance.NavigateToSceneAndPanel(m_SceneName, m_PanelName);
	}
}
