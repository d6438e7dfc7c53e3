/*
 * Lets the player control track playback from a timeline slider. A double-click toggles the track
 * manager between paused and playing. Dragging stores the slider value in a stat and scrubs the
 * track to it. While the slider is not pressed, Update copies that stat back into the slider.
 */
using UnityEngine;

public class CScrubTimeline : MonoBehaviour
{
	public CTimelineSlider m_Timeline;
	bool m_bIsDown;

	void Start ()
	{
	}

	void OnPress(bool bIsDown)
	{
		m_bIsDown = bIsDown;
	}

	void OnDoubleClick()
	{
		Debug.Log("CScrubTimeline::OnDoubleClick()");
		if (GameManager.Instance.GetTrackManager().IsTrackPlaying())
		{
			GameManager.Instance.GetTrackManager().PauseTrack(true);
		}
		else
		{
			GameManager.Instance.GetTrackManager().PauseTrack(false);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (m_Timeline)
		{
			float sliderValue = m_Timeline.m_UISlider.value;
			m_Timeline.m_UISlider.value = sliderValue;
			CStats.SetValue(m_Timeline.m_CurrentStatName, sliderValue);
			GameManager.Instance.GetTrackManager().ScrubTime(sliderValue);
		}
	}

	void Update ()
	{
		if (m_Timeline.m_UISlider && !m_bIsDown)
		{
			m_Timeline.m_UISlider.value = CStats.GetValue(m_Timeline.m_CurrentStatName, 0.0f);
		}
	}
}
