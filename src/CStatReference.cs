/*
 * Shows a stat in whichever display the object has: a label gets formatted text, a slider gets the
 * raw numeric value, and otherwise sprite digits show the text one character per sprite.
 * GetStringFromStatRefererence formats the stat by its type, using a prefix, rounding, case or the
 * true and false strings, and SetValues pushes the result out. With m_bGetOnlyOnInit set, the
 * values are set once per enable; otherwise Update refreshes them every frame.
 */
using UnityEngine;



public class CStatReference : MonoBehaviour 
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
	public bool m_bSpriteDigits;
	public UISprite[] m_SpriteDigits;
	public string[] m_SpriteNames;
	public bool m_bGetOnlyOnInit;
	

	/// <summary>
	/// m_BaseAlpha is captured once here, before the first OnEnable.
	/// </summary>
	void Awake()
	{
		m_UILabel = this.gameObject.GetComponent<UILabel> ();
		m_UISlider = this.gameObject.GetComponent<UISlider> ();

		if( m_UILabel != null )
		{
			m_BaseAlpha = m_UILabel.alpha;
		}
	}

	void OnEnable()
	{
		if( m_bGetOnlyOnInit )
		{
			SetValues();
		}
	}

	string GetStringFromStatRefererence()
	{
		string sNewText = string.Empty;

		switch (m_Type) 
		{
			case eSTAT_TYPES.INTEGER:
			// When the stat is missing, an integer reads as 100, a real as -1, a string as
			// "-undefined-" and a bool as false.
			int nVal = CStats.GetValue( m_ReferenceStatName, 100);
			if( m_Prefix != string.Empty )
			{
				sNewText = m_Prefix + nVal.ToString();
			}
			else
			{
				sNewText = nVal.ToString();
			}
			break;
			case eSTAT_TYPES.REAL_NUMBER:
			float fVal = CStats.GetValue( m_ReferenceStatName, -1f);
			// For 2.5, UP gives 3, DOWN gives 2, and NEAREST gives 2, because Mathf.Round sends
			// halves to the even integer.
			switch( m_Rounding )
			{
			case eRounding.NONE:	break;
			case eRounding.UP:	fVal = Mathf.Ceil( fVal );	break;
			case eRounding.DOWN:	fVal = Mathf.Floor( fVal ); break;
			case eRounding.NEAREST:	fVal = Mathf.Round( fVal ); break;
			}
			if( m_Prefix != string.Empty )
			{
				sNewText = m_Prefix + fVal.ToString();
			}
			else
			{
				sNewText = fVal.ToString();
			}
			break;
			case eSTAT_TYPES.STRING:
			string sVal = CStats.GetValue( m_ReferenceStatName, "-undefined-");
				if( m_Prefix != string.Empty  )
				{
					if( m_Uppercase )
					{
						sNewText=m_Prefix+sVal.ToUpper();
					}
					else
					{
						sNewText=m_Prefix+sVal;
					}
				}
				else 
				{
					if( m_Uppercase )
					{
						sNewText=sVal.ToUpper();
					}
					else
					{
						sNewText=sVal;
					}
				}
			break;
			case eSTAT_TYPES.BOOL:
			bool bVal = CStats.GetValue( m_ReferenceStatName, false );
			if( bVal )
			{
				sNewText = m_True;
			}
			else
			{
				sNewText = m_False;
			}
			break;
		}

		return sNewText;
	}

	void SetValues()
	{
		if( m_UILabel != null )
		{
			m_UILabel.text = GetStringFromStatRefererence();
		}
		else if( m_UISlider != null )
		{
			switch (m_Type) 
			{
				case eSTAT_TYPES.INTEGER:
				int nVal = CStats.GetValue( m_ReferenceStatName, 100);
				m_UISlider.value = nVal;
				break;
				case eSTAT_TYPES.REAL_NUMBER:
				float fVal = CStats.GetValue( m_ReferenceStatName, -1f);
				m_UISlider.value = fVal;
				break;
			}
		}
		else if( m_bSpriteDigits )
		{
			string sText =  GetStringFromStatRefererence();
			// Digits fill from the right, so sprite 0 shows the last character. For example, text
			// "47" with three sprites shows 7, then 4, then the first name in m_SpriteNames for
			// the unused place.
			int nLast = sText.Length-1;
			for( int i=0; i<m_SpriteDigits.Length; i++ )
			{	
				int nIdx = nLast-i;
				if( nIdx >= 0 )
				{
					int d = int.Parse( sText.Substring( nIdx, 1 ) );
					UISprite s=m_SpriteDigits[i];
					if( s != null )
					{
						// Each digit's value picks its sprite name by index, so m_SpriteNames
						// needs an entry for every digit that can appear.
						s.spriteName = m_SpriteNames[d];
						s.SetDirty();
					}
				}
				else
				{
					UISprite s=m_SpriteDigits[i];
					if( s != null )
					{
						s.spriteName = m_SpriteNames[0];
						s.SetDirty();
					}
				}
			}
		}
	}

	void Update()
	{
		if( m_bGetOnlyOnInit )
	 	{	
			return;	
		}

		SetValues();
	}
}
