using UnityEngine;

/// <summary>
/// Sits on the root of the tutorial overlay prefab and shows one of its pages at a time.
/// </summary>
public class CTutorialOverlay : MonoBehaviour
{
	public GameObject[]	m_Pages = new GameObject[0];

	/// <summary>
	/// Shows page index and hides the others; an index with no page hides them all.
	/// </summary>
	public void ShowPanel(int index)
	{
		Debug.Log("CTutorialOverlay::ShowPanel->" + index);
		for( int i = 0; i < m_Pages.Length; i++ )
		{
			if( m_Pages[i] )
			{
				NGUITools.SetActive(m_Pages[i], i == index);
			}
		}
	}
}
