/*
 * A kiss target that can be collected only during a window set by animation events: CanCollectKiss
 * opens it and CannotCollectKiss closes it. While the window is open, a touch start or touch down
 * on this object closes the window, adds a collected heart and starts a short coroutine that
 * destroys the object. A touch start also plays a kiss sound through Master Audio.
 */
using UnityEngine;
using System.Collections;

public class CLipSmackMarker : MonoBehaviour 
{
	Animation m_Animation;
	/// <summary>
	/// Stays false from Start until the first animation event opens the window.
	/// </summary>
	bool m_bCanTap;


	// Use this for initialization
	void Start () 
	{
		m_Animation = GetComponent<Animation>();
		m_bCanTap = false;
	}

	void OnEnable()
	{
		EasyTouch.On_TouchStart += HandleOn_TouchStart;
		EasyTouch.On_TouchDown += HandleOn_TouchDown;
		EasyTouch.On_TouchUp += HandleOn_TouchUp;
	}

	void OnDisable()
	{
		EasyTouch.On_TouchStart -= HandleOn_TouchStart;
		EasyTouch.On_TouchDown -= HandleOn_TouchDown;
		EasyTouch.On_TouchUp -= HandleOn_TouchUp;
	}

	// An animation event will call this when animation is at correct time
	public void CanCollectKiss()
	{
		m_bCanTap = true;
	}

	// Another animation event will call this when animation has passed the required timing
	public void CannotCollectKiss()
	{
		m_bCanTap = false;
	}

	void HandleOn_TouchUp (Gesture gesture)
	{
		if (gesture.pickObject == gameObject)
		{
		}
	}

	void HandleOn_TouchStart (Gesture gesture)
	{
		if (gesture.pickObject == gameObject)
		{
			Debug.Log ("SMACK ZONE:" + gameObject.name);
			if (m_bCanTap)
			{
				m_bCanTap = false;
				// A kiss counts toward the same hearts-collected stat as the heart markers.
				CStats.Add(eKey.PERSIST_GAME_HeartsCollected, 1);
				StartCoroutine("CollectedHeart");

				// SFX
				MasterAudio.PlaySound("BETTYkiss");
			}
		}
	}

	void HandleOn_TouchDown (Gesture gesture)
	{
		if (gesture.pickObject == gameObject)
		{
			Debug.Log ("HOLD HEART:" + gameObject.name);
			if (m_bCanTap)
			{
				m_bCanTap = false;
				CStats.Add(eKey.PERSIST_GAME_HeartsCollected, 1);
				StartCoroutine("CollectedHeart");
			}
		}		
	}

	public void DestroyHeart()
	{
		Destroy(gameObject);
	}

	IEnumerator CollectedHeart()
	{
		yield return new WaitForSeconds(0.1f); // time to play destruction animation
		DestroyHeart();
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
