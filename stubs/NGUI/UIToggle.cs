// Stand-in for NGUI's UIToggle: a check box or, with a group number, one tab of a radio group.
// A click flips it; each change runs onChange with UIToggle.current set to the toggle.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	/// <summary>
	/// The toggle whose onChange is running.
	/// </summary>
	public static UIToggle current;

	static List<UIToggle> s_Enabled = new List<UIToggle>();

	/// <summary>
	/// Toggles sharing a non-zero group are a radio group: checking one unchecks the others.
	/// </summary>
	public int group = 0;
	public bool startsActive = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool m_bValue;
	bool m_bValueSet;

	/// <summary>
	/// Whether it is checked; it starts as startsActive. A change runs onChange.
	/// </summary>
	public bool value
	{
		get
		{
			if (!m_bValueSet)
			{
				m_bValue = startsActive;
				m_bValueSet = true;
			}
			return m_bValue;
		}
		set
		{
			if (value == this.value)
				return;
			if (value && group != 0)
			{
				foreach (UIToggle other in s_Enabled.ToArray())
				{
					if (other != this && other.group == group)
						other.value = false;
				}
			}
			m_bValue = value;
			UIToggle previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}

	void OnEnable()
	{
		s_Enabled.Add(this);
	}

	void OnDisable()
	{
		s_Enabled.Remove(this);
	}

	/// <summary>
	/// Flips the toggle; a checked tab of a group stays checked.
	/// </summary>
	public void OnClick()
	{
		if (!enabled || (group != 0 && value))
			return;
		value = !value;
	}
}
