/*
 * Stores the current popup list's value into a string stat when UserChangedSelection is called on
 * a selection change; the integer, real and bool types do nothing. Start only caches the label,
 * the slider and the label's alpha.
 */
using UnityEngine;

public class CStatSetValue : MonoBehaviour 
{
	public eSTAT_TYPES m_Type;
	private UILabel m_UILabel;
	private UISlider m_UISlider;
	private float m_BaseAlpha;
	public eKey m_ReferenceStatName;
	public bool m_Uppercase = true;
	public string m_True;
	public string m_False;
	public string m_Prefix;
	public eRounding m_Rounding;

	void Start()
	{
		m_UILabel = this.gameObject.GetComponent<UILabel> ();
		m_UISlider = this.gameObject.GetComponent<UISlider> ();
		
		if( m_UILabel != null )
		{
			m_BaseAlpha = m_UILabel.alpha;
		}
	}

	public void UserChangedSelection()
	{
		switch (m_Type) 
		{
			case eSTAT_TYPES.INTEGER:
			break;
			case eSTAT_TYPES.REAL_NUMBER:
			break;
			case eSTAT_TYPES.STRING:
			string sValue = UIPopupList.current.value;
			CStats.SetValue(m_ReferenceStatName, sValue);
			break;
			case eSTAT_TYPES.BOOL:
			break;
		}
	}



}
