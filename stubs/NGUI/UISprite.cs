// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas, optionally filled
// only in part.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	[SerializeField] float m_fFillAmount = 1f;

	/// <summary>
	/// The filled part, from 0 to 1.
	/// </summary>
	public float fillAmount
	{
		get { return m_fFillAmount; }
		set { m_fFillAmount = Mathf.Clamp01(value); MarkAsChanged(); }
	}

	public void SetDirty()
	{
		MarkAsChanged();
	}

	/// <summary>
	/// The atlas keeps no sprite sizes, so only the placement is made pixel-exact: the position is
	/// rounded to whole pixels and the scale set to one, keeping flips.
	/// </summary>
	public void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(scale.x < 0f ? -1f : 1f, scale.y < 0f ? -1f : 1f, 1f);
		MarkAsChanged();
	}
}
