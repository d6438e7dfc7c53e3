/*
 * When tracking game time, copies a stat into the slider's position each frame, using 0 when the
 * stat is missing.
 */
using UnityEngine;

public class CTimelineSlider : MonoBehaviour 
{
	UILabel m_UILabel;
	public UISlider m_UISlider;
	UISprite m_UISprite;
	public eKey m_CurrentStatName;
	public bool m_bTrackGameTime;

	void Start()
	{
		m_UILabel = this.gameObject.GetComponent<UILabel> ();
		// This replaces any slider assigned in the inspector with the one on this object.
		m_UISlider = this.gameObject.GetComponent<UISlider> ();
		m_UISprite = this.gameObject.GetComponent<UISprite> ();
	}

	void Update()
	{
		if( m_bTrackGameTime )
		{
			if (m_UISlider != null) 
			{
				m_UISlider.sliderValue = CStats.GetValue( m_CurrentStatName, 0f );
			}
		}
	}
}
