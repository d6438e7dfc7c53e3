// Stand-in for NGUI's UIPanel: the container of a group of widgets; it keeps the alpha that scripts fade.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float m_fAlpha = 1f;

	/// <summary>
	/// The panel's opacity, from 0 to 1.
	/// </summary>
	public float alpha
	{
		get { return m_fAlpha; }
		set { m_fAlpha = Mathf.Clamp01(value); }
	}
}
