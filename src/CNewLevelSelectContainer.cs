using UnityEngine;

/// <summary>
/// The container of the new stage-select layout.
/// </summary>
public class CNewLevelSelectContainer : MonoBehaviour
{
	/// <summary>
	/// Called by CStageSelectDefaultSettings once the default stage is selected. The new layout
	/// has no links to make yet, so this only logs.
	/// </summary>
	public void NewUILinks()
	{
		Debug.Log("CNewLevelSelectContainer::NewUILinks");
	}
}
