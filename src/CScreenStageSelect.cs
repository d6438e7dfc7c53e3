using UnityEngine;

/// <summary>
/// The stage-select screen. It remembers the stage button picked last.
/// </summary>
public class CScreenStageSelect : MonoBehaviour
{
	public CStageSelectButton	m_LastSongPackSelected;
}
