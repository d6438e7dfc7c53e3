/*
 * At start, finds the object named Label_MenuTitle anywhere in the scene and sets its NGUI label
 * to the screen name with an auto-built suffix. Nothing happens if the object or its label is
 * missing.
 */
using UnityEngine;

public class CMenuScreenBuilder : MonoBehaviour 
{
	public string m_ScreenDisplayName;
	
	public bool m_bHasBackButton;

	//---------------------------------------------------------
	void Start () 
	{
		GameObject pObj = GameObject.Find("Label_MenuTitle");
		if( pObj )
		{
			SetLabel(pObj, m_ScreenDisplayName);
		}
	}
	
	//---------------------------------------------------------
	void SetLabel(GameObject pObj, string text)
	{
		UILabel pLabel = pObj.GetComponent<UILabel>();
		if( pLabel )
		{
			pLabel.text = text+"(Auto Built)";
		}
		
	}	
	

	//---------------------------------------------------------
	void Update () 
	{
	}
}
