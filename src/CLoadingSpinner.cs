/*
 * Turns the object around z by a fixed angle every frame.
 */
using UnityEngine;

public class CLoadingSpinner : MonoBehaviour 
{
	public float m_AngleDegDelta;
	
	void Start () 
	{
	}
	
	void Update () 
	{
		transform.Rotate(0.0f, 0.0f, m_AngleDegDelta);
	}
}
