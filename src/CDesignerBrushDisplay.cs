/*
 * Mirrors the chosen brush in the designer UI: SelectBrush copies the caption into the label, and
 * the source sprite's atlas, name, tint and rotation into the display sprite.
 */
using UnityEngine;

public class CDesignerBrushDisplay : MonoBehaviour 
{
	public UILabel m_Label;
	public UISprite m_Sprite;

	// Use this for initialization
	void Start () 
	{
	
	}

	public void SelectBrush(string text, UISprite spr)
	{
		Debug.Log("SelectBrush()");
		if (m_Label)
		{
			m_Label.text = text;
		}

		if (m_Sprite)
		{
			m_Sprite.atlas = spr.atlas;
			m_Sprite.spriteName = spr.spriteName;
			m_Sprite.color = spr.color;
			m_Sprite.transform.localRotation = spr.transform.localRotation;
			m_Sprite.MakePixelPerfect();
		}
	}
}
