/*
 * A designer brush button: on click it stores its note type as GameManager's paint note type and
 * shows its description and sprite on the linked display. With no display linked, a click changes
 * nothing.
 */
using UnityEngine;

public class CDesignerBrushSelect : MonoBehaviour 
{
	public CDesignerBrushDisplay m_BrushDisplay;
	public CTrackSeqData.CNote.eNote m_PaintNoteType;
	public string m_Description;
	public UISprite m_Sprite;
	
	void OnClick()
	{
		Debug.Log("Brush->OnClick");
		if (m_BrushDisplay)
		{
			GameManager.Instance.m_PaintNoteType = m_PaintNoteType;
			m_BrushDisplay.SelectBrush(m_Description, m_Sprite);
		}
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
