/*
 * On click, adds a fixed adjustment to an integer or real stat; string and bool stats are left as
 * they are.
 */
using UnityEngine;

public class CStatAdjust : MonoBehaviour 
{
	public eSTAT_TYPES m_Type;
	public eKey m_ReferenceStatName;
	public float m_Adjustment;

	void Start()
	{	
	}

	public void OnClick()
	{
		switch( m_Type )
		{
		case eSTAT_TYPES.INTEGER:
			int nVal = CStats.GetValue( m_ReferenceStatName, -1);
			// The cast truncates toward zero, so an adjustment of 2.7 adds 2 and one of -2.7 adds
			// -2.
			nVal += (int)m_Adjustment;
			CStats.SetValue( m_ReferenceStatName, nVal);				
			break;
		case eSTAT_TYPES.REAL_NUMBER:
			float fVal = CStats.GetValue( m_ReferenceStatName, -1f);
			fVal += m_Adjustment;
			CStats.SetValue( m_ReferenceStatName, fVal);				
			break;
		case eSTAT_TYPES.STRING:
			break;
		case eSTAT_TYPES.BOOL:
			break;
		}
	}

}
