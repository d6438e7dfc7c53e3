// Stand-in for NGUI's UILabel: a widget showing a line of text.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string m_Text = "";

	/// <summary>
	/// The text shown; null is kept as an empty string.
	/// </summary>
	public string text
	{
		get { return m_Text; }
		set { m_Text = value ?? ""; MarkAsChanged(); }
	}
}
