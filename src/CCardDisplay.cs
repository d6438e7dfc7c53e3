/*
 * Shows one card slot in an album, deck or pack view. Setup assigns the card and index and paints
 * it at once, and Update repaints every frame from the card's type and count. A slot shows the
 * empty-slot look when its card is EMPTY_SLOT or has a count of zero; otherwise it shows the
 * unlocked image, newness frame and new label. On the first Update with an owned card that has a
 * streamed filename, AsyncTextureLoad reads the image file and swaps it into m_CardImage. Clicks
 * are routed to the album control according to the view type.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CCardDisplay : MonoBehaviour 
{
//-------------------------------------------------------------------------------------
public		enum eCardViewType {ALBUM,DECK,PACK};

public	eCardViewType	m_CardViewType;
	
public	int				m_Index = 0;
public  CCard   		m_pCard;			// Card instance
//--------------------------------------
public	UITexture		m_CardImage;		// Card Sticker
public	UISprite		m_CardImageLocked;	// Flesh Tone
public	UISprite		m_CardImageEmptySlot;// Ghost Image
public	UISprite		m_Padlock;
public	UILabel			m_NewCard;
public	UISprite[]		m_Meter;
public	UISprite[]		m_AchievementFrame;
public 	Color			m_CardCountColor;
public bool				m_bStreamAsset;
public	UISprite[] 	m_CardCountMeter;	// 5-Stars
/// <summary>
/// Must never be destroyed, because the inspector texture is shared by the other displays;
/// AsyncTextureLoad compares against it before destroying.
/// </summary>
private	Texture			m_Placeholder;		// Inspector texture, a shared asset

public				string				m_NormalEmpty;
public				string				m_NormalFull;
public				string				m_AchievementEmpty;
public				string				m_AchievementFull;



//-------------------------------------------------------------------------------------
	void Start () 
	{	// Streamed Asset
		// One-shot flag. Update clears it once the texture load has started or the filename is
		// found to be empty.
		m_bStreamAsset=true;
		m_Placeholder = m_CardImage ? m_CardImage.mainTexture : null;
	}
	
	//-------------------------------------------------------------------------------------
	public void SelectCard()
	{
		OnClick();
	}
	
	//-------------------------------------------------------------------------------------
    void OnClick()
    {
		Debug.Log ("CCardDisplay::OnClick()");

		if (m_pCard)
		{	switch(m_CardViewType)
        	{	case eCardViewType.ALBUM:
        				CCardManager.Instance.m_AlbumControl.ClickedAlbumCard(this);
        				// Clearing newness here makes the next Update hide the new label.
        				m_pCard.m_bIsNew=false;
						break;
				case eCardViewType.DECK:
        				CCardManager.Instance.m_AlbumControl.ClickedDeckCard(this);
						break;
				case eCardViewType.PACK:
						Debug.Log ("PACK CARD");
						// No-op - currently nothing to do
						break;
				default:
        				Debug.Log ("Unknown - eCardViewType:" + m_CardViewType);
						break;
			}
		}
		else
		{	Debug.Log("NO CARD ASSIGNED:");
		}


    }
	
	//-------------------------------------------------------------------------------------
	void OnDoubleClick()
    {	Debug.Log ("OnDoubleClick()");
    }
    
    //-------------------------------------------------------------------------------------
    public void Setup(CCard pCard,int index)
    {	
    	m_Index=index;
		m_pCard = pCard;
    	
    	// Painted at once so the slot is correct before its first Update.
    	if(m_pCard)
    	{	DisplayLockedState();
    		DisplayAchievementState();
    		DisplayMeterState();
    	}
    }
    
 	//-------------------------------------------------------------------------------------
    private void DisplayMeterState()
    {
    	if(m_CardCountMeter == null)
    	{	return;
    	}
    
    	// Meter sprites are only hidden here; this class never turns one on.
    	for (int i = 0; i < m_CardCountMeter.Length; i++)
    	{	m_CardCountMeter[i].enabled=false;
    	}
    }
    
 	//-------------------------------------------------------------------------------------
    private void ShowCard(bool bEnabled)
    {
		if(m_CardImage)
	    {
			// The tint is applied whether the card is shown or locked.
			m_CardImage.color=m_pCard.m_UnlockedColor;
		}
				
		if(m_CardImage)
		{	m_CardImage.enabled     = bEnabled;
		}
		if(m_CardImageLocked)
		{	m_CardImageLocked.enabled = (!bEnabled);
		}
		if(m_CardImageEmptySlot)
		{	m_CardImageEmptySlot.enabled = (!bEnabled);
		}
		if(m_Padlock)
		{	m_Padlock.enabled=(!bEnabled);
		}
			
		// The new label appears only for an owned card (count > 0) that is flagged new.
		if(m_NewCard)
		{	if(m_pCard.m_Count==0)
			{	m_NewCard.enabled=false;
			}
			else
			{	m_NewCard.enabled=m_pCard.m_bIsNew;
			}
		}
    }
    
 	//-------------------------------------------------------------------------------------
    private void DisplayLockedState()
    {	// Card picture
    	if(m_pCard.m_Count>0)
		{	ShowCard(true);
    	}
    	else
    	{	ShowCard(false);
    	}
    }
    
	//-------------------------------------------------------------------------------------
    private void DisplayNewnessState()
    {
    		// Needs at least three frames: index 2 marks a new card and index 0 the normal state.
    		if(m_pCard && m_pCard.m_bIsNew)
    		{	m_AchievementFrame[0].enabled=false;
    			m_AchievementFrame[1].enabled=false;
    			m_AchievementFrame[2].enabled=true;
    		}
    		else
    		{	m_AchievementFrame[0].enabled=true;
    			m_AchievementFrame[1].enabled=false;
    			m_AchievementFrame[2].enabled=false;
    		}
    }
    
 	//-------------------------------------------------------------------------------------
    private void DisplayAchievementState()
    {	DisplayNewnessState();
    }
	
	//-------------------------------------------------------------------------------------
	private void DisplayEmptySlot()
    {	// Exclude card from UI
    	if(m_CardImage)
    	{	m_CardImage			.enabled=false;
    	}
    	if(m_CardImageLocked)
    	{	m_CardImageLocked	.enabled=false;
    	}
    	if(m_CardImageEmptySlot)
    	{	m_CardImageEmptySlot.enabled=true;
    	}
    	if(m_Padlock)
    	{	m_Padlock			.enabled=false;
    	}
    	if(m_NewCard)
    	{	m_NewCard			.enabled=false;
    	}

    	// m_Meter must be assigned, since foreach over null throws.
    	foreach(UISprite pMeter in m_Meter)
    	{	pMeter.enabled=false;
    	}
    }
    
 	//-------------------------------------------------------------------------------------
    void OnEnable()
    {
    }
    
 	//-------------------------------------------------------------------------------------
	void OnDisable()
	{	StopAllCoroutines();
	}
	
	//-------------------------------------------------------------------------------------
	public void PrepForRemoval()
	{	StopAllCoroutines();
	}

    
	//-------------------------------------------------------------------------------------
    private void Update()
    {
    	// All frames are hidden first. DisplayNewnessState then turns one back on for owned cards,
    	// so empty slots show none.
    	foreach(UISprite pSprite in m_AchievementFrame)
    	{	pSprite.enabled=false;
    	}
    	
    	if(m_pCard)
    	{	if(m_pCard.m_Type==CCard.eType.EMPTY_SLOT || m_pCard.m_Count==0)
    		{	DisplayEmptySlot();
    		}
    		else
    		{
    			// A null filename keeps the flag set, so this check repeats each frame. An empty
    			// filename clears the flag without loading anything.
    			if(m_bStreamAsset && m_pCard.m_StreamedFilename!=null)
    			{	if(m_pCard.m_StreamedFilename!="")
    				{	StopCoroutine("AsyncTextureLoad");
    					StartCoroutine("AsyncTextureLoad");
    				}
    				m_bStreamAsset=false;
    			}

		    	DisplayLockedState();
		    	DisplayAchievementState();
		    	DisplayMeterState();
		    	
		    	// added to do check again for say if you buy a pack it will show now
		    	if(m_NewCard)
		    	{	if(m_pCard.m_Count==0)
		    		{	m_NewCard.enabled=false;
		    		}
		    		else
		    		{	m_NewCard.enabled=m_pCard.m_bIsNew;
		    		}    		   			
		    	}    		
			}
		}
    }

	//------------------------------------------------------------------------------------------------------
   	private IEnumerator AsyncTextureLoad()
    {
		string fileAndPath ="";

		// Both branches build the same path: the streaming assets folder plus the filename with
		// ".bytes".
		if(CTools.iPhoneDevice())
		{	fileAndPath = Path.Combine(CTools.GetStreamingAssetsPath(),m_pCard.m_StreamedFilename + ".bytes");		// IOS
		}
		else
		{
			fileAndPath = Path.Combine(CTools.GetStreamingAssetsPath(),m_pCard.m_StreamedFilename + ".bytes");	// ANDROID 4.4.1-
		}

        Texture2D imgTexture=null;

		if(fileAndPath.Contains("://"))
		{	// Read and decode
			WWW www = new WWW(fileAndPath);
			yield return www;
			
			// LoadImageIntoTexture resizes this 16×16 texture to the image's real size.
			// ScaleTexture then copies it at that same width and height, so the temporary can be
			// destroyed.
			Texture2D placeholder = new Texture2D(16,16);
			www.LoadImageIntoTexture(placeholder);
			int w = placeholder.width;
			int h = placeholder.height;
			imgTexture = CTools.ScaleTexture(placeholder,w,h);
			Object.Destroy(placeholder);
			placeholder=null;
		}
		else
		{	imgTexture = new Texture2D(16,16);
		}
					
		// The old texture is released only after the new one has finished loading, so the slot
		// never goes blank while waiting.
		if(m_CardImage)
		{
			// The old texture is destroyed so repeated loads do not pile up in memory; the
			// placeholder is kept for the other displays.
			if(m_CardImage.mainTexture != m_Placeholder)
			{	Object.DestroyImmediate(m_CardImage.mainTexture,true);
			}
			m_CardImage.mainTexture = null;
		}
		
		// Assigned outside the null check, so m_CardImage must be set on any slot that streams a
		// texture.
		m_CardImage.mainTexture = imgTexture;
    }
	
	
//----------------------------------------------------------------------------
}
