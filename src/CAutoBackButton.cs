/*
 * Hides its object when MenuManager cannot go back, and otherwise finds the nearest ancestor with
 * a UIPanel to use as its parent panel.
 */
using UnityEngine;

public class CAutoBackButton : MonoBehaviour
{
	public UnityEngine.GameObject m_ParentPanel = null;
	
	// Use this for initialization
	void Start ()
	{
		if( MenuManager.Instance.CanGoBack() == false )
		{
			gameObject.SetActive( false );
		}
		
		if( m_ParentPanel == null )
		{
			m_ParentPanel = GetUIParentPanel( transform.parent );
		}
	}
	
	/// <summary>
	/// Walks up from xParent and returns the first object with a UIPanel, or null when no ancestor
	/// has one.
	/// </summary>
	GameObject GetUIParentPanel( Transform xParent )
	{
		GameObject xRet = null;
		
		if( xParent != null )
		{
			xRet = xParent.gameObject;
			if( xRet )
			{
				UIPanel xComponent = xRet.GetComponent<UIPanel>();
				if( xComponent == false )
				{
					xRet = GetUIParentPanel( xRet.transform.parent );
				}
			}
		}
		
		return xRet;
	}
}
