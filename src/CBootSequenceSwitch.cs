/*
 * Chooses the start-up screen. OnClick, called by a click or by a timer started in OnEnable,
 * navigates to the same-day or new-day panel according to CSessionManager, and can then clear the
 * menu history.
 */
using UnityEngine;
using System.Collections;

public class CBootSequenceSwitch : MonoBehaviour
{
	public GameObject m_NewDaySessionPanel = null;
	public GameObject m_SameDaySessionPanel = null;
	
	public GameObject m_ParentPanel = null;
	
	public bool m_bClearHistory = false;
	
	public bool m_bSwitchOnTimer = false;
	
	public float m_TimeInSecsToSwitch = 0;
	
	// Use this for initialization
	void Start ()
	{
		if( m_ParentPanel == null )
		{
			// The search starts at this object itself, so a UIPanel here counts as the parent
			// panel.
			m_ParentPanel = GetUIParentPanel( gameObject.transform );
		}
	}
	
	void OnEnable()
	{
		if( m_bSwitchOnTimer == true )
		{
			// Started by name each time the object is enabled; with m_TimeInSecsToSwitch set to 2,
			// OnClick runs about 2 seconds later.
			StartCoroutine( "AutoSwitchTimer" );
		}
	}
	
	IEnumerator AutoSwitchTimer()
	{
		yield return new WaitForSeconds(m_TimeInSecsToSwitch);
		
	    OnClick();
	}
	
	GameObject GetUIParentPanel( Transform xParent )
	{
		GameObject xRet = null;
		
		if( xParent != null )
		{
			xRet = xParent.gameObject;
			if( xRet )
			{
				UIPanel xComponent = xRet.GetComponent<UIPanel>();
				if( xComponent == null )
				{
					xRet = GetUIParentPanel( xRet.transform.parent );
				}
			}
		}
		
		return xRet;
	}
	
	public void OnClick()
	{
		if( CSessionManager.Instance.m_bSameDaySession == true )
		{
			MenuManager.Instance.NavigateTo( m_SameDaySessionPanel, m_ParentPanel);
		}
		else
		{
			MenuManager.Instance.NavigateTo( m_NewDaySessionPanel, m_ParentPanel);
		}
		
		if( m_bClearHistory == true )
		{
			MenuManager.Instance.ClearHistory();
		}
		
		
	}
}
