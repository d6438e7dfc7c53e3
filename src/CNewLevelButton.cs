using UnityEngine;

/// <summary>
/// A stage button of the new stage-select layout, fed by CStageSelectButton.DisplayNewUIData.
/// It shows nothing of its own yet, so both calls only log.
/// </summary>
public class CNewLevelButton : MonoBehaviour
{
	public void SetDisplayProperties()
	{
		Debug.Log("CNewLevelButton::SetDisplayProperties");
	}

	public void OnClick()
	{
		Debug.Log("CNewLevelButton::OnClick");
	}
}
