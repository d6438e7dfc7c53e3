// Stand-in for NGUI's NGUITools: static helpers for showing objects, random numbers, parent lookups
// and widget depths.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Shows or hides go; a null object is ignored.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go)
			go.SetActive(state);
	}

	/// <summary>
	/// Shows or hides every direct child of go.
	/// </summary>
	public static void SetActiveChildren(GameObject go, bool state)
	{
		if (!go)
			return;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++)
			t.GetChild(i).gameObject.SetActive(state);
	}

	/// <summary>
	/// A random whole number from min to max, both included.
	/// </summary>
	public static int RandomRange(int min, int max)
	{
		if (min >= max)
			return min;
		return Random.Range(min, max + 1);
	}

	/// <summary>
	/// The first T on trans or one of its parents, or null.
	/// </summary>
	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp)
				return comp;
		}
		return null;
	}

	/// <summary>
	/// One more than the highest widget depth under go, or 0 without widgets.
	/// </summary>
	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
			depth = Mathf.Max(depth, widget.depth);
		return depth + 1;
	}

	/// <summary>
	/// Adds adjustment to the depth of every widget under go.
	/// </summary>
	public static void AdjustDepth(GameObject go, int adjustment)
	{
		if (!go)
			return;
		foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
		{
			widget.depth += adjustment;
			widget.MarkAsChanged();
		}
	}
}
