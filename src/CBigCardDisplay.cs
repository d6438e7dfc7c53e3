/*
 * Drives the enlarged single-card view. While it is enabled it listens for EasyTouch swipes and
 * double taps. A down or up swipe steps to the next or previous unlocked card through
 * CCardManager, and a double tap hands control back to the album control. Each card switch runs as
 * a coroutine that fades the panel out, sets the icon texture, pauses and fades back in;
 * m_bLoadingCard and the album control's m_bTransitioning flag block further gestures until it
 * ends. Every card shown is marked in a static table of examined achievement ids, the total goes
 * to CStats, and Update sets the lingered stat after 60 seconds at full opacity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CBigCardDisplay : MonoBehaviour
{
	/// <summary>
	/// Indexed by achievement id and holding only 0 or 1, so its sum is the number of distinct
	/// cards viewed up close. Being static, it is shared by all instances and kept across
	/// disabling. Achievement ids must lie in 0..1023.
	/// </summary>
	public static int[] m_IsExamined = new int[1024];
	
	public UIPanel			m_BigCardPanel;
	public UIPanel			m_CardDetailsPanel;
	/// <summary>
	/// Seconds summed over the frames in which the big card panel is fully opaque.
	/// </summary>
	public float			m_LingerTime	=0.0f;
	public CAlbumControl    m_AlbumControl;
	
	public CCard			m_pOldCard;
	public CCard			m_pNextCard;
	public bool				m_bLoadingCard	=false;
	
	//----------------------------------------------------------------------------
	protected void OnDisable()
	{
		// Mirrors OnEnable so the handlers stop firing while the view is hidden and are not added
		// twice on the next enable.
		EasyTouch.On_DoubleTap	-= HandleOn_DoubleTap;
		EasyTouch.On_SwipeEnd 	-= HandleOn_SwipeEnd;		
	}
	
    //----------------------------------------------------------------------------
    protected void OnEnable()
    {
		EasyTouch.On_DoubleTap	+= HandleOn_DoubleTap;
		EasyTouch.On_SwipeEnd	+= HandleOn_SwipeEnd;
		// Records the card that was showing when the view opened.
		CountupCardViews();
    }

	//----------------------------------------------------------------------------
	private void CountupCardViews()
	{	CCard pCard=m_AlbumControl.m_pCard;
		if(pCard)
		{	int id=pCard.m_Achievement.m_Id;
			m_IsExamined[id]=1;
		}
		int total=0;
		// The whole table is summed each time, so viewing the same card again adds nothing. For
		// example, ids 3 and 7 viewed twice each give a total of 2.
		for(int i=0;i<m_IsExamined.Length;i++)
		{	total+=m_IsExamined[i];
		}

		CStats.SetValue(eKey.COUNT_CloseUpViews,total);
	}
	
	//----------------------------------------------------------------------------
	void HandleOn_SwipeEnd (Gesture gesture){
		
		Debug.Log("CBigCardDisplay::HandleOn_SwipeEnd");
		
		// NOTE: Swipe breaks rendering (visual) when performed while a card is still being loaded
		// (during Coroutine SwipeCard())
		if(m_AlbumControl.m_bTransitioning)
		{	return;
		}
		// m_bLoadingCard stays set through the whole SwitchCard sequence, so swipes that arrive
		// mid-switch are only logged.
		if(!m_bLoadingCard)
		{	// Card Animation Sweep
			// Down gives +1 (next unlocked card) and up gives -1 (previous). Any other swipe type
			// leaves 0, and nothing happens.
			int direction=0;
			if(gesture.swipe == EasyTouch.SwipeType.Down)
			{	direction=1;
				MasterAudio.PlaySound("SFXSwipeZoomedCard");
			}
			else if(gesture.swipe == EasyTouch.SwipeType.Up)
			{	direction=-1;
				MasterAudio.PlaySound("SFXSwipeZoomedCard");
			}
			
			if(direction!=0)
			{	CCard pCard=m_AlbumControl.m_pCard;
				Debug.Log("Card:" + pCard.m_Achievement.m_Id);
				
				CCard pNextCard=null;
				if(direction==1)
				{	pNextCard = CCardManager.Instance.GetNextUnlockedCard(pCard);
				}
				else
				{	pNextCard = CCardManager.Instance.GetPrevUnlockedCard(pCard);
				}
				
				// A null result means there is no unlocked card in that direction, so the current
				// card stays.
				if(pNextCard!=null)
				{	Debug.Log("Switching to Card:" + pNextCard.m_Achievement.m_Id);
					m_pNextCard=pNextCard;
					
					// SwitchCard is started by name so that it can be stopped by name; this
					// restarts it from the beginning rather than running two at once.
					StopCoroutine("SwitchCard");
					StartCoroutine("SwitchCard");
				}
			}
		}
		else
		{	Debug.Log("Loading Card");			
		}
	}

	//----------------------------------------------------------------------------
	void HandleOn_DoubleTap (Gesture gesture){
		
		if(m_AlbumControl.m_bTransitioning)
		{	return;
		}
		
		Debug.Log("HandleOn_DoubleTap");
		// Acts only once the panel has fully faded in. It restores the icon to m_pOldCard before
		// fading the big card out.
		if(m_BigCardPanel.alpha>=1.0f)
		{
			m_AlbumControl.SetIconTexture(m_pOldCard);
			m_AlbumControl.FadeOutBigCard();
		}			
	}

	//----------------------------------------------------------------------------
	private IEnumerator FadeOutPanel(UIPanel pPanel)
	{
		m_AlbumControl.m_bTransitioning=true;
			float t = 0.0f;
			// t grows by 4 × the menu delta time per frame, so the fade takes about a quarter
			// second. At 60 fps, alpha = 1 − t drops below 0.05 after about 58 frames' worth of t
			// (t > 0.95), roughly 15 frames, and is then snapped to 0.
			while (pPanel.alpha > 0.05f)
			{	pPanel.alpha = Mathf.Lerp(1.0f, 0.0f, t);
				t+=CTimerTools.Instance.MenusDeltaTime()*4.0f;
				yield return new WaitForEndOfFrame();
			}		

			pPanel.alpha = 0.0f;
		m_AlbumControl.m_bTransitioning=false;
	}
	
	//----------------------------------------------------------------------------
	private IEnumerator FadeInPanel(UIPanel pPanel)
	{
		m_AlbumControl.m_bTransitioning=true;
			float t = 0.0f;
			// Mathf.Lerp clamps t to 1, so alpha reaches exactly 1.0 once t ≥ 1, and that ends the
			// loop.
			while (pPanel.alpha < 1.0f)
			{	pPanel.alpha = Mathf.Lerp(0.0f, 1.0f, t);
				t+=CTimerTools.Instance.MenusDeltaTime()*4.0f;
				yield return new WaitForEndOfFrame();
			}		
			
			pPanel.alpha = 1.0f;
		m_AlbumControl.m_bTransitioning=false;
	}

	//----------------------------------------------------------------------------
	private IEnumerator SwitchCard()
	{
		// Each fade also sets m_bTransitioning for its own duration, which covers gestures handled
		// through the album control as well.
		m_bLoadingCard=true;
		yield return StartCoroutine("FadeOutPanel",m_BigCardPanel);
		m_AlbumControl.SetIconTexture(m_pNextCard);
		// Brief pause to let texture load in
		yield return new WaitForSeconds(0.15f);
		yield return StartCoroutine("FadeInPanel",m_BigCardPanel);
		m_bLoadingCard=false;
		// Counted only after the new card is fully visible.
		CountupCardViews();
	}
	
	//----------------------------------------------------------------------------
	void Update()
	{	if(m_BigCardPanel.alpha>=1.0f)
		{	m_LingerTime+=CTimerTools.Instance.MenusDeltaTime();
			// Once the 60-second mark is reached, the stat is written again on every later frame
			// while the panel stays opaque.
			if(m_LingerTime>=60.0f)
			{
				CStats.SetValue(eKey.BOOL_Lingered,true);
			}
					
		}
	}
}
