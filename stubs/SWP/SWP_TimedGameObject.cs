// Stand-in for the SWP time-control plug-in's SWP_TimedGameObject: gives an object the frame time of
// its time group, which is 0 while the group's SWP_TimeGroupController has it paused.
using UnityEngine;

public class SWP_TimedGameObject : MonoBehaviour
{
	/// <summary>
	/// The controller of this object's group; when unset, the one on the scene object named
	/// "TimeGroupController".
	/// </summary>
	public SWP_TimeGroupController ControllerObject;

	/// <summary>
	/// The frame time of the group: Time.deltaTime, or 0 while the group is paused.
	/// </summary>
	public float TimedDeltaTime()
	{
		if (ControllerObject == null)
		{
			GameObject go = GameObject.Find("TimeGroupController");
			if (go)
				ControllerObject = go.GetComponent<SWP_TimeGroupController>();
		}
		if (ControllerObject && ControllerObject.IsPaused)
			return 0f;
		return Time.deltaTime;
	}
}
