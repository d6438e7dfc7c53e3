/*
 * Empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;


public class CNotificationManager : MonoBehaviour
{

	void Start()
	{
	}

	void Update()
	{
	}
}
