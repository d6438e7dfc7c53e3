using Parse;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPromotionQuery : MonoBehaviour 
{
	public string m_Url;
	public string m_HeaderText;
	public string m_BodyText;
	public string m_ButtonText;
	public string m_UpdatedAt;
	public Texture m_Texture;
	public UILabel m_Header;
	public UILabel m_Body;
	public UITexture m_UITexture;
	public GameObject m_NewsOverlay;
	public GameObject m_ButtonLink;
	public UILabel m_ButtonLinkLabel;
	private UIWidget m_Widget;
	public bool m_bWaitForNews;
	public bool m_bNoNews;

	/// <summary>
	/// Each enable resets the flags and the alpha and fetches again.
	/// </summary>
	void OnEnable()
	{
		m_bWaitForNews 	= true;
		m_bNoNews 		= false;
		
		m_Widget = gameObject.GetComponent<UIWidget> ();
		// The banner stays invisible until the image has downloaded.
		m_Widget.alpha = 0f;
		
		StopCoroutine ("PullData");
		StartCoroutine( "PullData" );
	}

	void OnDisable()
	{
		Debug.Log ("CPromotionQuery::OnDisable");
	}
	
	public void FetchPromoData()
	{
	}
	
	/// <summary>
	/// Polls the query task once per frame so the main thread never blocks. UpdatedAt, compared as
	/// text, decides whether the promotion is new.
	/// </summary>
	IEnumerator PullData()
	{
		var query = ParseObject.GetQuery("Promotion");
		var queryTask = query.GetAsync("evpGK63Ylf");
		
		while (!queryTask.IsCompleted) {
			yield return null;
		}
		
		// A failed query (offline, no such record) leaves nothing to show.
		if (queryTask.IsFaulted || queryTask.IsCanceled) 
		{
			m_bNoNews 		= true;
			m_bWaitForNews 	= false;
			yield break;
		}
		
		ParseObject promotion = queryTask.Result;
		
		m_UpdatedAt 		= promotion.UpdatedAt.ToString();
		
		// If this timestamp matches the stored one, the promotion counts as already seen. The
		// banner then stays transparent and m_bNoNews tells waiting code there is nothing to show.
		if (string.Compare( CSessionManager.Instance.m_LastNewsArticleUpdate, m_UpdatedAt ) == 0) 
		{
			Debug.Log( "OLD NEWS" );
			m_bNoNews 		= true;
			m_bWaitForNews 	= false;
			yield break;	
		}
		
		m_Url 			= promotion.Get<string>("url");
		m_ButtonText 	= promotion.Get<string>("button");
		ParseFile promoImageFile 		= promotion.Get<ParseFile>("image");
		WWW promoImageRequest   = new WWW(promoImageFile.Url.ToString());
		yield return promoImageRequest;    
		// A failed download shows nothing, and the promotion is not yet seen.
		if( promoImageRequest.error != null )
		{
			m_bNoNews 		= true;
			m_bWaitForNews 	= false;
			yield break;
		}
		// The timestamp is stored once the image has loaded, so a promotion counts as seen only
		// when it is shown.
		CSessionManager.Instance.m_LastNewsArticleUpdate = m_UpdatedAt ;
		m_Texture = promoImageRequest.texture;
		m_Widget.alpha = 1.0f;
		
		if( m_UITexture != null )
		{
			m_UITexture.mainTexture = m_Texture;
		}
		
		if( m_ButtonLinkLabel )
		{
			// An empty button caption hides the whole link button instead of showing a blank one.
			if( m_ButtonText == string.Empty )
			{
				m_ButtonLink.SetActive( false );
			}
			else 
			{
				m_ButtonLinkLabel.text = m_ButtonText;
			}
		}
		
		
		
		// Cleared last, so waiting code sees the texture and the label already set.
		m_bWaitForNews = false;
	}

	void Update()
	{

	}

	public void ShowHTML5Overlay()
	{	
		Debug.Log ("Re-directing to:"+m_Url);
		Application.OpenURL(m_Url);
	}
}
