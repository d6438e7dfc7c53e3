// Stand-in for NGUI's UIInput: a text field. Typing sets value, which runs onChange; Submit (the
// return key) runs onSubmit. Both run with UIInput.current set to the field.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>
	/// The field whose onChange or onSubmit is running.
	/// </summary>
	public static UIInput current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] string m_Value = "";

	public string value
	{
		get { return m_Value; }
		set
		{
			string text = value ?? "";
			if (m_Value == text)
				return;
			m_Value = text;
			Fire(onChange);
		}
	}

	/// <summary>
	/// Submits the text, as the return key does.
	/// </summary>
	public void Submit()
	{
		Fire(onSubmit);
	}

	void Fire(List<EventDelegate> list)
	{
		UIInput previous = current;
		current = this;
		EventDelegate.Execute(list);
		current = previous;
	}
}
