/*
 * Each frame, makes this camera's local rotation, position and scale match those of the reference
 * camera; nothing is copied while m_ReferenceCamera is unset.
 */
using UnityEngine;

public class CCopyCameraDetails : MonoBehaviour 
{
	public Camera m_ReferenceCamera = null;
	
	private Camera m_ThisCamera = null;
	
	public CCopyCameraDetails()
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		// Cached here, so Update needs a Camera on this same object.
		m_ThisCamera = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( m_ReferenceCamera )
		{
			m_ThisCamera.transform.localRotation = m_ReferenceCamera.transform.localRotation;
			m_ThisCamera.transform.localPosition = m_ReferenceCamera.transform.localPosition;
			m_ThisCamera.transform.localScale = m_ReferenceCamera.transform.localScale;
		}
	}
}
