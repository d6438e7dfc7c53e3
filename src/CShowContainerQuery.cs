/*
 * Each frame, shows the listed objects only when every flag stat equals its paired value in
 * m_bEnabledIf, and hides them all on any mismatch.
 */
using UnityEngine;

public class CShowContainerQuery : MonoBehaviour 
{
	public GameObject[] m_Obj;
	public eKey[] m_OnOffFlagName;
	public bool[] m_bEnabledIf;

	void Update()
	{
		bool bEnableThis=true;
		for( int i=0; i<m_OnOffFlagName.Length; i++ )
		{
			bool bTest = CStats.GetValue( m_OnOffFlagName[i], false );
			if( bTest != m_bEnabledIf[i] )
			{
				bEnableThis=false;
			}
		}

		for( int i=0; i<m_Obj.Length; i++ )
		{
			NGUITools.SetActive( m_Obj[i], bEnableThis );
		}
	}
}
