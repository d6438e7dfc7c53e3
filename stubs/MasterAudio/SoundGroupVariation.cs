// Stand-in for the MasterAudio plug-in's SoundGroupVariation: one voice of a sound group, a
// component beside the AudioSource that plays the group's clip.
using System;
using UnityEngine;

public class SoundGroupVariation : MonoBehaviour
{
	float	m_fFadeFrom;
	float	m_fFadeTo;
	float	m_fFadeTime;
	float	m_fFadeElapsed;
	bool	m_bFading;
	bool	m_bStopAfterFade;
	bool	m_bPaused;
	Action	m_FadeDone;

	/// <summary>The Unity 4 shortcut to the AudioSource on this object.</summary>
	public AudioSource audio
	{
		get { return GetComponent<AudioSource>(); }
	}

	/// <summary>Neither playing nor paused, so MasterAudio may give it a new sound.</summary>
	public bool IsFree
	{
		get { return !m_bPaused && !audio.isPlaying; }
	}

	public void Play( AudioClip clip, float volume )
	{
		AudioSource source = audio;
		m_bFading = false;
		m_bPaused = false;
		source.Stop();
		source.clip = clip;
		source.volume = volume;
		source.time = 0.0f;
		source.Play();
	}

	public void Stop( bool stopEndDetection = false )
	{
		m_bFading = false;
		m_bPaused = false;
		audio.Stop();
	}

	public void Pause()
	{
		m_bPaused = true;
		audio.Pause();
	}

	/// <summary>Moves the play position to TIME seconds, kept within the clip.</summary>
	public void JumpToTime( float time )
	{
		AudioSource source = audio;
		float length = source.clip ? source.clip.length : 0.0f;
		source.time = Mathf.Clamp( time, 0.0f, length );
	}

	public void FadeToVolume( float newVolume, float fadeTime )
	{
		Fade( newVolume, fadeTime, false, null );
	}

	public void Fade( float newVolume, float fadeTime, bool stopAfter, Action done )
	{
		m_fFadeFrom = audio.volume;
		m_fFadeTo = newVolume;
		m_fFadeTime = fadeTime;
		m_fFadeElapsed = 0.0f;
		m_bStopAfterFade = stopAfter;
		m_FadeDone = done;
		m_bFading = true;
		if( fadeTime <= 0.0f )
		{
			StepFade( 0.0f );
		}
	}

	void Update()
	{
		if( m_bPaused && audio.isPlaying )
		{
			m_bPaused = false;		// resumed through audio.Play()
		}
		if( m_bFading )
		{
			StepFade( Time.deltaTime );
		}
	}

	void StepFade( float dt )
	{
		m_fFadeElapsed += dt;
		float t = m_fFadeTime <= 0.0f ? 1.0f : Mathf.Clamp01( m_fFadeElapsed / m_fFadeTime );
		audio.volume = Mathf.Lerp( m_fFadeFrom, m_fFadeTo, t );
		if( t >= 1.0f )
		{
			m_bFading = false;
			if( m_bStopAfterFade )
			{
				Stop();
			}
			Action done = m_FadeDone;
			m_FadeDone = null;
			if( done != null )
			{
				done();
			}
		}
	}
}
