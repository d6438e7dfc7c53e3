// Stand-in for NGUI's UIButton: a clickable widget that tints itself by state and runs its onClick
// delegates when the OnClick message reaches it.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] bool m_bIsEnabled = true;
	[SerializeField] bool m_bDefaultSet;
	[SerializeField] Color m_DefaultColor;

	/// <summary>
	/// The normal tint; at first the tint the widget had.
	/// </summary>
	public Color defaultColor
	{
		get
		{
			InitDefault();
			return m_DefaultColor;
		}
		set
		{
			m_DefaultColor = value;
			m_bDefaultSet = true;
		}
	}

	/// <summary>
	/// Whether the button takes clicks: off while the component is disabled or the button is set
	/// off. Setting it also switches the object's collider and tints the button.
	/// </summary>
	public bool isEnabled
	{
		get { return enabled && m_bIsEnabled; }
		set
		{
			m_bIsEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col)
				col.enabled = value;
			UpdateColor(value, false);
		}
	}

	/// <summary>
	/// Tints the widget with the normal or the disabled color. Tints are applied at once, so
	/// immediate makes no difference.
	/// </summary>
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		SetTint(shouldBeEnabled ? defaultColor : disabledColor);
	}

	UIWidget GetWidget()
	{
		return GetComponentInChildren<UIWidget>();
	}

	void InitDefault()
	{
		if (!m_bDefaultSet)
		{
			UIWidget widget = GetWidget();
			m_DefaultColor = widget ? widget.color : Color.white;
			m_bDefaultSet = true;
		}
	}

	void SetTint(Color c)
	{
		InitDefault();
		UIWidget widget = GetWidget();
		if (widget)
			widget.color = c;
	}

	public void OnClick()
	{
		if (isEnabled)
			EventDelegate.Execute(onClick);
	}

	public void OnHover(bool isOver)
	{
		if (isEnabled)
			SetTint(isOver ? hover : defaultColor);
	}
}
