// Stand-in for the MasterAudio plug-in's static MasterAudio class: named sound groups that play
// through SoundGroupVariation objects. The host registers each group with the length of its clip.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MasterAudio
{
	class SoundGroup
	{
		public string				m_Name;
		public AudioClip			m_Clip;
		public float				m_fVolume = 1.0f;
		public GameObject			m_Object;
		public List<SoundGroupVariation>	m_Variations = new List<SoundGroupVariation>();
	}

	static Dictionary<string, SoundGroup> s_Groups = new Dictionary<string, SoundGroup>();
	static GameObject s_Root;

	/// <summary>
	/// Host-facing: registers (or replaces) the sound group NAME whose clip lasts CLIPLENGTH seconds.
	/// </summary>
	public static void HostAddGroup( string name, float clipLength )
	{
		const int frequency = 44100;
		SoundGroup group;
		if( !s_Groups.TryGetValue( name, out group ) )
		{
			group = new SoundGroup();
			group.m_Name = name;
			s_Groups[name] = group;
		}
		group.m_Clip = AudioClip.Create( name, Mathf.Max( 1, Mathf.RoundToInt( clipLength * frequency ) ), 1, frequency, false );
		foreach( SoundGroupVariation v in group.m_Variations )
		{
			if( v )
			{
				v.audio.clip = group.m_Clip;
			}
		}
	}

	/// <summary>
	/// Plays the group on a free variation (a new one when all are busy). The pitch, the delay (callers
	/// pass 0), the variation name and the chaining flags are accepted and not used.
	/// </summary>
	public static PlaySoundResult PlaySound( string sType, float volumePercentage = 1.0f, float? pitch = null, float delaySoundTime = 0.0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false )
	{
		PlaySoundResult result = new PlaySoundResult();
		SoundGroup group = FindGroup( sType );
		if( group == null )
		{
			Debug.LogWarning( "MasterAudio: no sound group '" + sType + "', nothing played" );
			return result;
		}

		group.m_Variations.RemoveAll( v => !v );
		SoundGroupVariation variation = group.m_Variations.Find( v => v.IsFree );
		if( variation == null )
		{
			if( !s_Root )
			{
				s_Root = new GameObject( "_MasterAudio" );
			}
			if( !group.m_Object )
			{
				group.m_Object = new GameObject( group.m_Name );
				group.m_Object.transform.parent = s_Root.transform;
			}
			GameObject obj = new GameObject( group.m_Name + "_" + group.m_Variations.Count );
			obj.transform.parent = group.m_Object.transform;
			obj.AddComponent<AudioSource>();
			variation = obj.AddComponent<SoundGroupVariation>();
			group.m_Variations.Add( variation );
		}

		variation.Play( group.m_Clip, volumePercentage * group.m_fVolume );
		result.SoundPlayed = true;
		result.ActingVariation = variation;
		return result;
	}

	/// <summary>
	/// Fades every variation of the group to NEWVOLUME over FADETIME seconds; later plays of the group
	/// start at that volume. The callback runs when the fade ends.
	/// </summary>
	public static void FadeSoundGroupToVolume( string sType, float newVolume, float fadeTime, Action completionCallback = null )
	{
		SoundGroup group = FindGroup( sType );
		if( group == null )
		{
			Debug.LogWarning( "MasterAudio: no sound group '" + sType + "' to fade" );
			return;
		}
		group.m_fVolume = newVolume;
		Action callback = completionCallback;
		foreach( SoundGroupVariation v in group.m_Variations )
		{
			if( v )
			{
				v.Fade( newVolume, fadeTime, false, callback );
				callback = null;
			}
		}
		if( callback != null )
		{
			callback();
		}
	}

	/// <summary>
	/// Fades out every playing variation of the group over FADETIME seconds, then stops it.
	/// </summary>
	public static void FadeOutAllOfSound( string sType, float fadeTime )
	{
		SoundGroup group = FindGroup( sType );
		if( group == null )
		{
			Debug.LogWarning( "MasterAudio: no sound group '" + sType + "' to fade out" );
			return;
		}
		foreach( SoundGroupVariation v in group.m_Variations )
		{
			if( v && v.audio.isPlaying )
			{
				v.Fade( 0.0f, fadeTime, true, null );
			}
		}
	}

	static SoundGroup FindGroup( string name )
	{
		SoundGroup group;
		if( name == null || !s_Groups.TryGetValue( name, out group ) )
		{
			return null;
		}
		return group;
	}
}
