/*
 * Each frame, sets the sprite's name from a string stat and marks the sprite dirty so that it
 * redraws.
 */
using UnityEngine;

public class CSpriteStatReference : MonoBehaviour 
{
	UISprite m_UISprite;
	public eKey m_ReferenceSpriteName;


	void Start()
	{
		m_UISprite 	= this.gameObject.GetComponent<UISprite>();
	}

	void Update()
	{

		string sSprite = CStats.GetValue( m_ReferenceSpriteName,"-undefined-");
		if( sSprite != string.Empty && m_UISprite != null )
		{
			m_UISprite.spriteName = sSprite;
			m_UISprite.SetDirty();
		}
	}
}
