/*
 * Flickers a sprite, or a texture when the object has no sprite, by toggling its enabled flag at
 * random short intervals while the object is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CFlickeringSprite : MonoBehaviour 
{
	private UISprite m_pSprite;
	private UITexture m_pTexture;

	public CFlickeringSprite() 
	{}

	void Start()
	{
	}

	void OnEnable()
	{
		m_pSprite = this.gameObject.GetComponent<UISprite> ();
		m_pTexture = this.gameObject.GetComponent<UITexture> ();

		// A sprite takes precedence, so the texture only flickers when no UISprite is present, and
		// OnDisable stops the matching coroutine by the same rule.
		if (m_pSprite != null) 
		{
			StartCoroutine( "FlickerSprite" );
		} 
		else if (m_pTexture != null) 
		{
			StartCoroutine( "FlickerTexture" );
		}
	}

	void OnDisable()
	{
		if (m_pSprite != null) 
		{
			StopCoroutine( "FlickerSprite" );
		} 
		else if (m_pTexture != null) 
		{
			StopCoroutine( "FlickerTexture" );
		}
	}

	IEnumerator FlickerSprite()
	{
		while (true) 
		{
			m_pSprite.enabled = true;
			// Each on or off phase lasts between 1/60 and 5/60 of a second, about one to five
			// frames at 60 fps.
			yield return new WaitForSeconds( Random.Range(1/60.0f, 5/60.0f) );

			m_pSprite.enabled = false;
			yield return new WaitForSeconds( Random.Range(1/60.0f, 5/60.0f) );
		}
	}

	IEnumerator FlickerTexture()
	{
		while (true) 
		{
			m_pTexture.enabled = true;
			yield return new WaitForSeconds( Random.Range(1/60.0f, 5/60.0f) );
			
			m_pTexture.enabled = false;
			yield return new WaitForSeconds( Random.Range(1/60.0f, 5/60.0f) );
		}
	}

}
