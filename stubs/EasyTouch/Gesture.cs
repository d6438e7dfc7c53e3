// Stand-in for EasyTouch's Gesture: what one finger did, handed to every EasyTouch event.
using UnityEngine;

public class Gesture
{
	public int fingerIndex;
	/// <summary>
	/// Screen position of the finger, in pixels.
	/// </summary>
	public Vector2 position;
	/// <summary>
	/// The object under the finger when the touch began (or the one set since with
	/// EasyTouch.SetCurrentPickedObject); null over empty space.
	/// </summary>
	public GameObject pickObject;
	/// <summary>
	/// Movement from where the touch began, in pixels.
	/// </summary>
	public Vector2 swipeVector;
	public float swipeLength;
	public EasyTouch.SwipeType swipe;

	/// <summary>
	/// Direction of swipeVector in degrees: 0 right, 90 up, 180 left, 270 down.
	/// </summary>
	public float GetSwipeOrDragAngle()
	{
		float angle = Mathf.Atan2(swipeVector.y, swipeVector.x) * Mathf.Rad2Deg;
		return angle < 0f ? angle + 360f : angle;
	}
}
