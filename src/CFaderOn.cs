/*
 * Makes the panel fully opaque on each enable, then deactivates the object once its alpha reaches
 * zero.
 */
using UnityEngine;

public class CFaderOn : MonoBehaviour 
{
	public UIPanel m_Panel;
	public CFaderOn() {}

	void Start() 
	{
	}

	void OnEnable()
	{

		m_Panel = this.GetComponent<UIPanel> ();
		if (m_Panel != null) 
		{
			m_Panel.alpha = 1f;
		}

	}
	
	void Update() 
	{
		if (m_Panel != null && m_Panel.alpha <= 0 ) 
		{
			this.gameObject.SetActive(false);
		}
	}
}
