using UnityEngine;

public class CSliderStatReference : MonoBehaviour 
{
	public eKey m_MinStatName;
	public eKey m_CurrentStatName;
	public eKey m_MaxStatName;
	UILabel m_UILabel;
	UISlider m_UISlider;
	UISprite m_UISprite;
	
	
	private float CurrentValue
	{
		get{ return CStats.GetValue( m_CurrentStatName, -1f ); }
	}
	
	private float MinValue
	{
		get{ return CStats.GetValue( m_MinStatName, 0f ); }
	}
	
	private float MaxValue
	{
		get{ return CStats.GetValue(m_MaxStatName, -1f); }
	}
	
	void Start()
	{
		m_UILabel = this.gameObject.GetComponent<UILabel> ();
		m_UISlider = this.gameObject.GetComponent<UISlider> ();
		m_UISprite = this.gameObject.GetComponent<UISprite> ();
		
		if (m_UISlider != null) 
		{
			m_UISlider.value = (CurrentValue - MinValue) / (MaxValue - MinValue);
		}
	}
	
	void Update()
	{
		if( m_UILabel != null )
		{
			m_UILabel.text = CurrentValue+" / "+MaxValue;
		}
		else if( m_UISlider != null )
		{
			// The stat's place in its range gives the factor, so the stat is only held within min..max.
			float fPlace = Mathf.Clamp01( (CurrentValue - MinValue) / (MaxValue - MinValue) );
			float fValue = Mathf.Lerp( MinValue, MaxValue, fPlace );	
			CStats.SetValue( m_CurrentStatName, fValue );

			// Moves 10% of the remaining gap each frame, so the slider eases toward the stat's place
			// in its range instead of jumping.
			m_UISlider.value = Mathf.Lerp( m_UISlider.value, fPlace, 0.1f);
		}
		else if( m_UISprite != null )
		{
			// Example: 50 / 200 fills a quarter of the sprite.
			m_UISprite.fillAmount = CurrentValue/MaxValue;
		}
	}
}
