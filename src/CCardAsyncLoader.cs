/*
 * Shows one card image at a time from a list of file names in streaming assets. It loads the
 * current entry when enabled and the next entry on NextCard, and it destroys the shown texture
 * when disabled.
 */
using UnityEngine;
using System.Collections;

using System;
using System.IO;

public class CCardAsyncLoader : MonoBehaviour {
	
	public UITexture m_Texture;
	public string[] m_Cards;
	public string m_StreamingPath;
	
	private int m_Index;
	
	// Use this for initialization
	void Start () {		
		m_StreamingPath = Application.streamingAssetsPath;
	}
	
	void OnEnable()
	{
		LoadCard();
	}
	
	void OnDisable()
	{	
		if(m_Texture)
		{
			DestroyImmediate(m_Texture.mainTexture,true);			
			m_Texture.mainTexture = null;
		}
	}
	
	void LoadCard()
	{	
		StartCoroutine("AsyncTextureLoad");
    }
	
	public void NextCard()
	{
		// Wraps around: with three cards, index 2 becomes 0.
		m_Index++;
		m_Index %= m_Cards.Length;
		
		StartCoroutine("AsyncTextureLoad");
	}
		
	IEnumerator AsyncTextureLoad()
	{				
		string fileAndPath = Path.Combine(CTools.GetStreamingAssetsPath(),m_Cards[m_Index]) + ".bytes";
		
		Texture2D imgTexture = new Texture2D(250,333);
		if(fileAndPath.Contains("://"))
		{
			Debug.Log ("WWW AsyncTextureLoad->" + fileAndPath);
			WWW www = new WWW(fileAndPath);
			
			yield return www;
			
			
			www.LoadImageIntoTexture(imgTexture);
		}
		else
		{
			Debug.Log ("System.IO.File.Read AsyncTextureLoad->" + fileAndPath);
		}
		
		// The old texture is destroyed only after the new one has loaded, so the widget keeps
		// showing it while WWW is waiting.
		if(m_Texture)
		{
			DestroyImmediate(m_Texture.mainTexture,true);			
			m_Texture.mainTexture = null;
		}
		m_Texture.mainTexture = imgTexture;
	}
}
