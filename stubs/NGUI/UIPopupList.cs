// Stand-in for NGUI's UIPopupList: a drop-down of text items. Choosing an item sets value, which
// runs onChange with UIPopupList.current set to the list.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	/// <summary>
	/// The list whose onChange is running.
	/// </summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string m_Value;

	/// <summary>
	/// The chosen item. Setting a different one runs onChange.
	/// </summary>
	public string value
	{
		get { return m_Value; }
		set
		{
			if (m_Value == value)
				return;
			m_Value = value;
			UIPopupList previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}
}
