using UnityEngine;

/// <summary>
/// Singleton holding the AudioSource taken from its own GameObject.
/// </summary>
public class CAudioManager : MonoBehaviour
{
				private static CAudioManager m_Instance;
				public AudioSource m_AudioSource;
	
				void Awake ()
				{
								m_Instance = this;
				}
	
				// Use this for initialization
				void Start ()
				{
								// Taken in Start, so GetTrackDuration returns 0 if called before
								// Start has run.
								m_AudioSource = (AudioSource)GetComponent (typeof(AudioSource));
				}
	
				public float GetTrackDuration ()// retreieve the duration of the clip being player.
				{
								float duration = 0;
								if (m_AudioSource) {
												// The source must have a clip assigned, otherwise
												// this throws.
												duration = m_AudioSource.clip.length;
								}
				
								return duration;
				}
	
				public static CAudioManager Instance {
								get {
												if (m_Instance == null) {
																Debug.LogError ("You must attach this script to a Monobehaviour. Also, don't call it from Awake");
												}
												return m_Instance;
								}
				}
	
				// Update is called once per frame
				void Update ()
				{
				}
}
