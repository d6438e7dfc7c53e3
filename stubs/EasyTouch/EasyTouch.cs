// Stand-in for EasyTouch: the touch-gesture plug-in. Scripts subscribe to its static events; the
// host reports the player's touches through Raise, which keeps each finger's picked object and
// fills in the swipe.
using System.Collections.Generic;
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	public delegate void GestureHandler(Gesture gesture);

	public enum SwipeType { None, Left, Right, Up, Down, Other }

	/// <summary>
	/// The events the host can raise.
	/// </summary>
	public enum eEvent { TouchStart, TouchDown, TouchUp, Drag, DragEnd, SwipeEnd, DoubleTap }

	/// <summary>A finger touches the screen.</summary>
	public static event GestureHandler On_TouchStart;
	/// <summary>Every frame while a finger stays down.</summary>
	public static event GestureHandler On_TouchDown;
	/// <summary>A finger leaves the screen.</summary>
	public static event GestureHandler On_TouchUp;
	/// <summary>A finger that began on an object moves.</summary>
	public static event GestureHandler On_Drag;
	/// <summary>A finger that began on an object and moved is lifted.</summary>
	public static event GestureHandler On_DragEnd;
	/// <summary>A finger that began over empty space and moved is lifted.</summary>
	public static event GestureHandler On_SwipeEnd;
	public static event GestureHandler On_DoubleTap;

	/// <summary>
	/// Share of a swipe that must lie along an axis for it to count as that direction.
	/// </summary>
	const float kSwipeTolerance = 0.85f;

	static Dictionary<int, GameObject> s_Picked = new Dictionary<int, GameObject>();

	/// <summary>
	/// The camera touches are cast from: the main camera; there is no second one.
	/// </summary>
	public static Camera GetCamera(int index)
	{
		return index == 0 ? Camera.main : null;
	}

	/// <summary>
	/// The layers touches can pick: all of them.
	/// </summary>
	public static LayerMask GetPickableLayer()
	{
		LayerMask everything = -1;
		return everything;
	}

	/// <summary>
	/// Makes obj the picked object of the finger for the rest of its touch.
	/// </summary>
	public static void SetCurrentPickedObject(int fingerIndex, GameObject obj)
	{
		s_Picked[fingerIndex] = obj;
	}

	/// <summary>
	/// Host side: fires event e with gesture g. TouchStart takes g.pickObject as the finger's picked
	/// object; the later events of the touch carry that object, and TouchUp ends the touch. Drags
	/// and swipes get swipeLength and swipe from g.swipeVector.
	/// </summary>
	public static void Raise(eEvent e, Gesture g)
	{
		if (e == eEvent.TouchStart)
			s_Picked[g.fingerIndex] = g.pickObject;
		else if (e != eEvent.DoubleTap && s_Picked.ContainsKey(g.fingerIndex))
			g.pickObject = s_Picked[g.fingerIndex];

		if (e == eEvent.Drag || e == eEvent.DragEnd || e == eEvent.SwipeEnd)
		{
			g.swipeLength = g.swipeVector.magnitude;
			g.swipe = GetSwipe(g.swipeVector);
		}

		GestureHandler handler = null;
		switch (e)
		{
			case eEvent.TouchStart: handler = On_TouchStart; break;
			case eEvent.TouchDown: handler = On_TouchDown; break;
			case eEvent.TouchUp: handler = On_TouchUp; break;
			case eEvent.Drag: handler = On_Drag; break;
			case eEvent.DragEnd: handler = On_DragEnd; break;
			case eEvent.SwipeEnd: handler = On_SwipeEnd; break;
			case eEvent.DoubleTap: handler = On_DoubleTap; break;
		}
		if (e == eEvent.TouchUp)
			s_Picked.Remove(g.fingerIndex);
		if (handler != null)
			handler(g);
	}

	static SwipeType GetSwipe(Vector2 v)
	{
		float length = v.magnitude;
		if (length <= 0f)
			return SwipeType.None;
		Vector2 dir = v / length;
		if (dir.x >= kSwipeTolerance)
			return SwipeType.Right;
		if (dir.x <= -kSwipeTolerance)
			return SwipeType.Left;
		if (dir.y >= kSwipeTolerance)
			return SwipeType.Up;
		if (dir.y <= -kSwipeTolerance)
			return SwipeType.Down;
		return SwipeType.Other;
	}
}
