/*
 * Shows card images one at a time on an NGUI texture, advancing on each click.
 */
using UnityEngine;

public class CJPEGLoader : MonoBehaviour 
{
	public	UITexture	m_Texture;
	public	string[]		m_Cards;
	int					m_Index;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	
	void OnEnable()
	{
		LoadCard(m_Index);
	}
	
	void OnDisable()
	{
		if(m_Texture)
		{
			// Textures created in code are not freed automatically, so each is destroyed when it
			// is replaced or hidden.
			Destroy( m_Texture.mainTexture );
			m_Texture.mainTexture = null;
		}	
	}
	
	///////////////////////////////////////////////////////
	// Load Card
	///////////////////////////////////////////////////////
	void LoadCard(int index)
	{
		TextAsset text = Resources.Load( m_Cards[index], typeof( TextAsset ) ) as TextAsset;
		// LoadImage resizes the texture to the decoded image, so this starting size gets replaced.
		Texture2D cardTex = new Texture2D (2048, 1536);
		cardTex.LoadImage(text.bytes);
		m_Texture.mainTexture = cardTex;
		
		text = null;
	}

	public void OnClick()
	{
		m_Index ++;
		// With three cards, index 2 becomes 0.
		m_Index%= m_Cards.Length;
		if(m_Texture)
		{
			Destroy( m_Texture.mainTexture );
			m_Texture.mainTexture = null;
		}
		LoadCard(m_Index);
	}
}
