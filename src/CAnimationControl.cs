/*
 * Empty component: its constructor, Start and Update do nothing.
 */
using UnityEngine;

public class CAnimationControl : MonoBehaviour 
{
	public CAnimationControl ()
	{
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
