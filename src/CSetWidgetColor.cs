/*
 * On each enable, resets the sprite's color to the start color and restarts any tween on the
 * object from its beginning.
 */
using UnityEngine;

public class CSetWidgetColor : MonoBehaviour 
{
	public Color m_StartColor;

	void OnEnable()
	{
		Debug.Log ("CSetWidgetColor");
		
		UISprite pSprite = GetComponent<UISprite> ();
		if (pSprite != null) 
		{
			pSprite.color = m_StartColor;
		}

		UITweener pTweener = GetComponent<UITweener> ();
		if (pTweener != null) 
		{
			Debug.Log ("pTweener.ResetToBeginning();");
			pTweener.ResetToBeginning();
			pTweener.PlayForward();
		}

	}
}
