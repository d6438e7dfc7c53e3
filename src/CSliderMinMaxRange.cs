/*
 * Binds one widget on the object to a stat whose range comes from two other stats. A label shows
 * current over max, a slider writes its position back into the stat, and a sprite fills by current
 * over max.
 */
using UnityEngine;

public class CSliderMinMaxRange : MonoBehaviour 
{
	public eKey m_MinStatName;
	public eKey m_CurrentStatName;
	public eKey m_MaxStatName;
	private UILabel m_UILabel;
	private UISlider m_UISlider;
	private UISprite m_UISprite;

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
			// Example: current 30, min 10, max 110 gives (30 - 10) / 100 = 0.2, read back as 30.
			m_UISlider.value = (CurrentValue - MinValue) / (MaxValue - MinValue);
		}
	}

	void Update()
	{
		// Only the first widget found is driven: a label is preferred over a slider, and a slider
		// over a sprite.
		if( m_UILabel != null )
		{
			m_UILabel.text = CurrentValue+" / "+MaxValue;
		}
		else if( m_UISlider != null )
		{
			float fValue = Mathf.Lerp( MinValue, MaxValue, m_UISlider.value );	
			CStats.SetValue( m_CurrentStatName, fValue );
		}
		else if( m_UISprite != null )
		{
			// The fill is current divided by max, without subtracting min.
			m_UISprite.fillAmount = CurrentValue/MaxValue;
		}
	}
}
