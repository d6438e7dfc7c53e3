// Stand-in for NGUI's UIWidget: the base of every drawn NGUI element. It keeps the tint, size and
// draw depth that scripts read and write; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color m_Color = Color.white;

	public int width = 100;
	public int height = 100;
	public int depth = 0;

	public Color color
	{
		get { return m_Color; }
		set { m_Color = value; MarkAsChanged(); }
	}

	/// <summary>
	/// The alpha of the tint.
	/// </summary>
	public float alpha
	{
		get { return m_Color.a; }
		set { Color c = m_Color; c.a = value; color = c; }
	}

	/// <summary>
	/// Asks for a redraw; with nothing to draw there is nothing to rebuild.
	/// </summary>
	public virtual void MarkAsChanged()
	{
	}
}
