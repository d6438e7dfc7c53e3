// Stand-in for NGUI's UITweener: the base of the tweens. While enabled, each frame moves its factor
// from 0 to 1 (or back) over duration seconds and applies it; it disables itself at the end. Like
// NGUI's tweens by default, it runs on real time, so Time.timeScale does not hold it.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float m_fFactor;
	bool m_bForward = true;

	/// <summary>
	/// Applies the tween at factor 0 (from) to 1 (to).
	/// </summary>
	protected abstract void OnUpdate(float factor);

	protected void Update()
	{
		float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
		m_fFactor = Mathf.Clamp01(m_fFactor + (m_bForward ? step : -step));
		OnUpdate(m_fFactor);
		if (m_fFactor == (m_bForward ? 1f : 0f))
			enabled = false;
	}

	/// <summary>
	/// Runs the tween toward to (forward) or back toward from, from where it stands.
	/// </summary>
	public void Play(bool forward)
	{
		m_bForward = forward;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	/// <summary>
	/// Puts the tween back at the start of its direction and applies it.
	/// </summary>
	public void ResetToBeginning()
	{
		m_fFactor = m_bForward ? 0f : 1f;
		OnUpdate(m_fFactor);
	}

	/// <summary>
	/// Adds the tween to go if it has none, and starts it forward over duration.
	/// </summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.m_bForward = true;
		comp.m_fFactor = 0f;
		comp.enabled = true;
		return comp;
	}
}
