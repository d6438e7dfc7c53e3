/*
 * Fills the card details panel for the album control's current card: name, description, icon
 * visibility, unlock requirements, boost text and count meter. Awake clears the album control's
 * last loaded filename, sets the icon to the default card back and then requests the current
 * card's icon texture. Start finds the object named "Widget_CardDetails" and calls SetInfoFromCard
 * on its component, which stores the card back into the album control and runs each display step.
 * A click opens the album preview unless CCardManager's current card is an empty slot.
 */
using UnityEngine;

public class CSetCardDisplayDetails : MonoBehaviour 
{
	public CAlbumControl   m_AlbumControl;
	//--------------------------------------
    public UILabel		m_CardName;
	public UILabel    	m_pDescription;
    public UISprite		m_CardBG;

	public UITexture	m_CardIconCloseUp;
    public UITexture 				m_CardFullSizePreview;
	public UIWidget					m_UnlockRequirements;
	public UILabel					m_UnlockDetails;

	public UIWidget					m_BoostDetailsContainer;
	public UILabel					m_BoostDetails;
	public UISprite[]				m_Meter;
	public UITexture				m_SelectedCardTexture;
	public UISprite					m_BlankCardSprite;

	 //-------------------------------------------------------------------------------------------
	void Awake ()
	{
		// Cleared here and again in OnDisable, so each showing of the panel starts with no
		// remembered filename.
		m_AlbumControl.m_LastLoadedFilename="";
		if(m_AlbumControl.m_CardIcon)		
		{	m_AlbumControl.m_CardIcon.mainTexture=m_AlbumControl.m_CardBackDefault;
			m_AlbumControl.SetIconTexture(m_AlbumControl.m_pCard);
		}
	}

    //-------------------------------------------------------------------------------------------
    void OnEnable () 
	{	m_AlbumControl.m_bStillLoading=false;
    }

	//-------------------------------------------------------------------------------------------
	private void OnDisable()
	{	m_AlbumControl.m_LastLoadedFilename="";
	}

	//-------------------------------------------------------------------------------------------
	public void OnClick()
    {
		Debug.Log("CSetCardDisplayDetails::OnClick");
		// Tests CCardManager's current card, not the album control's m_pCard.
		if(CCardManager.Instance.m_CurrentCard.m_Type==CCard.eType.EMPTY_SLOT)
		{	Debug.Log("EMPTY CARD: Select one to preview");
			return;
		}
		
		m_AlbumControl.AlbumCardPreview();
    }

	//-------------------------------------------------------------------------------------------
	private void SetCardProperties()
	{
		Debug.Log("CSetCardDisplayDetails::SetCardProperties");
		// Found by name, so the component populated may belong to another object rather than this
		// one.
		GameObject detailsObj = GameObject.Find("Widget_CardDetails");
		if(detailsObj)
		{	CSetCardDisplayDetails pDetailDisplay = detailsObj.GetComponent<CSetCardDisplayDetails>();
			if(pDetailDisplay)
			{	pDetailDisplay.SetInfoFromCard(m_AlbumControl.m_pCard);
			}
		}
	}
		
	//-------------------------------------------------------------------------------------------
	private void DisplayIconImage()
	{	if(m_AlbumControl.m_pCard.m_Count>0)
		{	if(m_AlbumControl.m_CardIcon)
			{	m_AlbumControl.m_CardIcon.enabled=true;
			}
		}
		else
		{	if(m_AlbumControl.m_CardIcon)
			{	m_AlbumControl.m_CardIcon.enabled=false;	
			}
		}
	}

	//-------------------------------------------------------------------------------------------
	private void DisplayCardDescription()
	{
		if(m_CardName)
		{	m_CardName.text=m_AlbumControl.m_pCard.m_CardName;
		}
		if(m_pDescription)
		{	m_pDescription.text = m_AlbumControl.m_pCard.m_Description;
		}
    }

	//-------------------------------------------------------------------------------------------
	private void DisplayAchievementDetails()
	{		
		// Requirements are hidden when the card has no achievement or has completed it. They are
		// shown at full alpha with fixed text only while the achievement is incomplete.
		if(m_AlbumControl.m_pCard.m_Achievement)
		{	if(m_AlbumControl.m_pCard.m_Achievement.IsCompleted())
			{	
				if(m_UnlockRequirements)
				{	m_UnlockRequirements.alpha=0.0f;
				}
			}
			else
			{	
				if(m_UnlockRequirements)
				{	m_UnlockRequirements.alpha=1.0f;
				}
				if(m_UnlockDetails)
				{	m_UnlockDetails.text="HELLO WORLD!";
				}					
			}
		}
		else
		{	if(m_UnlockRequirements)
			{	m_UnlockRequirements.alpha=0.0f;
			}
		}
	}

	//-------------------------------------------------------------------------------------------	
	private void DisplayBoostDetails()
	{  
	   // The boost container is always made visible, even if the boost description is empty.
	   if(m_BoostDetailsContainer)
        {   m_BoostDetailsContainer.alpha = 1.0f;
        }
        if(m_BoostDetails)
        {   m_BoostDetails.text = m_AlbumControl.m_pCard.m_BoostDescription;
        }		
    }

	//-------------------------------------------------------------------------------------------
	private void DisplayMeterState()
    {	int index=0;
    	
    	// Segment i is cyan when the count exceeds i. A count of 3 over five sprites lights the
    	// first three and dims the last two to black at 0.5 alpha; with no card, every segment is
    	// drawn at 0.25 alpha.
    	foreach(UISprite pMeter in m_Meter)
    	{
    		if(m_AlbumControl.m_pCard)
    		{	if(m_AlbumControl.m_pCard.m_Count>index)
    			{	pMeter.color = new Color(0,1,1,1);
    			}
    			else
    			{	pMeter.color = new Color(0,0,0,0.5f);
    			}
    		}
    		else
    		{	pMeter.color = new Color(0,0,0,0.25f);
    		}
    		index++;
    	
    	}
    }

	//-------------------------------------------------------------------------------------------
	private void SetInfoFromCard(CCard pCard)
	{	if(pCard!=null)
		{	
			// Stored before the display steps because each of them reads the card from the album
			// control.
			m_AlbumControl.m_pCard=pCard;
			DisplayCardDescription();
			DisplayIconImage();
			DisplayAchievementDetails();
			DisplayBoostDetails();
			DisplayMeterState();
		}
	}		
	
	//-------------------------------------------------------------------------------------------
	private void Start () 
    {
		SetCardProperties();
    }
   
    
}
