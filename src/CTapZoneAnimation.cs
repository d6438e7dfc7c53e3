/*
 * Destroys its own game object m_TimeToLive seconds after Start, using a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CTapZoneAnimation : MonoBehaviour
{
	public float m_TimeToLive;
	
	void Start ()
	{
		StartCoroutine("WaitAndDie");
	}
	
	
	private IEnumerator WaitAndDie()
	{
		yield return new WaitForSeconds(m_TimeToLive);
		GameObject.Destroy(this.gameObject);
	}
	
	void Update ()
	{
		
	}

}
