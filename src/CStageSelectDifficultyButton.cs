/*
 * Forwards each click, by message, as the method named in m_Function to the wired stage button.
 */
using UnityEngine;

public class CStageSelectDifficultyButton : MonoBehaviour
{
	public CStageSelectButton m_3DSceneButton;
	public string m_Function;

	void Start ()
	{
		m_3DSceneButton = null;
	}

	void OnClick()
	{
		if (m_3DSceneButton)
		{
			m_3DSceneButton.SendMessage(m_Function);
		}
	}
}
