// Stand-in for NGUI's EventDelegate: a callback kept in a widget's event list (UIButton.onClick,
// UIToggle.onChange, UIPopupList.onChange, ...) and run when the widget fires.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback m_Callback;

	/// <summary>
	/// Removed from its list after it has run once.
	/// </summary>
	public bool oneShot;

	public EventDelegate(Callback call)
	{
		m_Callback = call;
	}

	/// <summary>
	/// Runs the callback, unless its target object has been destroyed; an exception it throws is
	/// logged, as Unity logs one thrown in a script.
	/// </summary>
	public void Execute()
	{
		if (m_Callback == null)
			return;
		UnityEngine.Object target = m_Callback.Target as UnityEngine.Object;
		if (!ReferenceEquals(target, null) && target == null)
			return;
		try
		{
			m_Callback();
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}

	/// <summary>
	/// Runs every delegate of the list in order, dropping the one-shot ones.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del.oneShot)
				list.Remove(del);
			del.Execute();
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	/// <summary>
	/// Adds the callback unless the list already holds it.
	/// </summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null)
			return null;
		foreach (EventDelegate del in list)
		{
			if (del.m_Callback == callback)
				return del;
		}
		EventDelegate added = new EventDelegate(callback);
		added.oneShot = oneShot;
		list.Add(added);
		return added;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
			return false;
		return list.RemoveAll(del => del.m_Callback == callback) > 0;
	}
}
