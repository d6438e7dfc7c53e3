// Stand-in for NGUI's UISlider: a bar holding a value from 0 to 1. Dragging it moves the value by
// the drag's share of the bar's width; each change is sent to eventReceiver as functionName(value).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	[SerializeField] float m_fValue;

	/// <summary>
	/// The slider position, from 0 to 1.
	/// </summary>
	public float value
	{
		get { return m_fValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == m_fValue)
				return;
			m_fValue = v;
			if (eventReceiver && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, m_fValue, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The older name of value.
	/// </summary>
	public float sliderValue
	{
		get { return value; }
		set { this.value = value; }
	}

	/// <summary>
	/// A drag moves the thumb along the bar, whose length is the width of the widget on this
	/// object (100 pixels without one).
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		UIWidget widget = GetComponent<UIWidget>();
		float length = (widget && widget.width > 0) ? widget.width : 100f;
		value += delta.x / length;
	}
}
