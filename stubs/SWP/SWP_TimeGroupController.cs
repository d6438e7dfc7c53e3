// Stand-in for the SWP time-control plug-in's SWP_TimeGroupController: pauses and resumes the game
// time of one group of objects, and tells the whole scene with the messages OnGroupPauseBroadcast
// and OnGroupResumeBroadcast, whose argument is an SWP_InternalTimedClass(GroupID, new speed).
using System;
using UnityEngine;

public class SWP_TimeGroupController : MonoBehaviour
{
	public int GroupID = 1;

	/// <summary>
	/// Whether the group's time stands still.
	/// </summary>
	public bool IsPaused { get; private set; }

	public void PauseGroupTime()
	{
		IsPaused = true;
		Broadcast("OnGroupPauseBroadcast", 0f);
	}

	public void ResumeGroupTime()
	{
		IsPaused = false;
		Broadcast("OnGroupResumeBroadcast", 1f);
	}

	/// <summary>
	/// Sends the message to every active object of the scene. SWP_InternalTimedClass is declared
	/// by the game's scripts, so it is made by name from the loaded assemblies.
	/// </summary>
	void Broadcast(string message, float newSpeed)
	{
		object arg = null;
		foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type type = assembly.GetType("SWP_InternalTimedClass");
			if (type != null)
			{
				arg = Activator.CreateInstance(type, GroupID, newSpeed);
				break;
			}
		}
		foreach (GameObject go in FindObjectsOfType<GameObject>())
		{
			if (go)
				go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
