/*
 * Runs a tappable heart's life as a timed state machine. The HeartPopout coroutine moves
 * m_HeartState through a hidden wait, a grow-in, a run of alternating beat frames and a shrink.
 * Update applies the fill scale for the current state every frame. A touch during a beat state
 * stops that coroutine, counts a collected heart and starts CollectedHeart. If no tap comes, the
 * heart is counted as missed after the shrink. Both paths end in DEAD, where Update disables and
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

public class CHeartMarker : MonoBehaviour 
{
	enum eState
	{
		INIT_AND_WAIT = -1,
		ZOOM_OUT,
		BEAT,
		BEAT_LOOP,
		POP,
		TAPPED,
		DEAD
	}; 

	/// <summary>
	/// Only this child is scaled; the widget's alpha controls whether the heart is visible.
	/// </summary>
	public Transform m_FillHeart;
	int m_State;
	float m_RandomDelay;

	UIWidget m_Widget;
	UISpriteAnimation m_pSprAnimation;

	eState m_HeartState;
	
	/// <summary>
	/// The start scale is near zero, so the heart grows from almost nothing during ZOOM_OUT and
	/// shrinks back toward it during POP.
	/// </summary>
	Vector3 m_StartScale = new Vector3(0.01f, 0.01f, 0.01f);
	Vector3 m_DestScale  = new Vector3(1.0f, 1.0f, 1.0f);
	Vector3 m_BeatScale  = new Vector3(1.1f, 1.1f, 1.1f);
	Vector3 m_PoppedScale  = new Vector3(1.2f, 1.2f, 1.2f);
	Vector3 m_CollectedScale = new Vector3(1.6f, 1.6f, 1.6f);

	// Use this for initialization
	void Start () 
	{
		SetWidgetAlpha(0f);
	}

	void SetWidgetAlpha(float alpha)
	{
		if (m_Widget == null)
		{
			m_Widget = GetComponent<UIWidget>();
		}

		if (m_Widget)
		{
			m_Widget.alpha = alpha;
		}

		if (m_pSprAnimation == null)
		{
			m_pSprAnimation = GetComponentInChildren<UISpriteAnimation>();
		}

	}

	void OnEnable()
	{
		EasyTouch.On_TouchStart += HandleOn_TouchStart;
		EasyTouch.On_TouchDown += HandleOn_TouchDown;
		EasyTouch.On_TouchUp += HandleOn_TouchUp;

		m_RandomDelay = 0.1f;
		m_FillHeart.localScale = m_StartScale;

		StartCoroutine("HeartPopout");
	}

	void OnDisable()
	{
		EasyTouch.On_TouchStart -= HandleOn_TouchStart;
		EasyTouch.On_TouchDown -= HandleOn_TouchDown;
		EasyTouch.On_TouchUp -= HandleOn_TouchUp;
	}

	void HandleOn_TouchUp (Gesture gesture)
	{
		if (gesture.pickObject == gameObject)
		{
			Debug.Log ("HEART ZONE RELEASED");
		}		
	}

	void HandleOn_TouchStart (Gesture gesture)
	{
		if (gesture.pickObject == gameObject)
		{
			Debug.Log ("HEART ZONE:" + gameObject.name);
			// Taps count only during BEAT and BEAT_LOOP; taps during the wait, the grow-in, the
			// pop or after collection are ignored.
			if (m_HeartState == eState.BEAT || m_HeartState == eState.BEAT_LOOP)
			{
				StopCoroutine("HeartPopout");
				m_HeartState = eState.TAPPED;
				CStats.Add(eKey.PERSIST_GAME_HeartsCollected, 1);
				StartCoroutine("CollectedHeart");
			}
		}
	}

	void HandleOn_TouchDown (Gesture gesture)
	{
		if (gesture.pickObject == gameObject)
		{
			Debug.Log ("HOLD HEART:" + gameObject.name);
		}		
	}

	IEnumerator HeartPopout()
	{
		SetWidgetAlpha(0f);
		m_HeartState = eState.INIT_AND_WAIT;
		yield return new WaitForSeconds(m_RandomDelay);
		
		SetWidgetAlpha(1f);
		m_HeartState = eState.ZOOM_OUT;
		yield return new WaitForSeconds(4f);
		
		// 30 rounds of two 0.1 second waits give about 6 seconds of beating after the 4 second
		// grow-in.
		for (int i=0; i<30; i++)
		{
			if (m_HeartState == eState.TAPPED)
			{
				break;
			}

			m_HeartState = eState.BEAT;
			yield return new WaitForSeconds(0.1f);

			if (m_HeartState == eState.TAPPED)
			{
				break;
			}
			
			m_HeartState = eState.BEAT_LOOP;
			yield return new WaitForSeconds(0.1f);
		}

		if (m_HeartState != eState.TAPPED)
		{
			m_HeartState = eState.POP;
			yield return new WaitForSeconds(2.8f);

			CStats.Add (eKey.PERSIST_GAME_HeartsMissed, 1);
			m_HeartState = eState.DEAD;
		}
	}

	IEnumerator CollectedHeart()
	{
		if (m_pSprAnimation != null)
		{	
			m_pSprAnimation.enabled = true;
		}

		yield return new WaitForSeconds(0.4f);
		
		m_HeartState = eState.DEAD;
	}

	// Update is called once per frame
	void Update () 
	{
		switch (m_HeartState)
		{
			case eState.INIT_AND_WAIT:
				break;

			case eState.ZOOM_OUT:
				// A lerp factor of 0.01 moves 1% of the remaining gap each frame, so the speed
				// depends on frame rate. For example, from 0.01 one frame gives 0.01 + 0.99 × 0.01
				// = 0.0199.
				m_FillHeart.localScale = Vector3.Lerp(m_FillHeart.localScale, m_DestScale, 0.01f);
				break;

			case eState.BEAT:
				m_FillHeart.localScale = m_BeatScale;
				break;

			case eState.BEAT_LOOP:
				m_FillHeart.localScale = m_DestScale;
				break;

			case eState.POP:
				m_FillHeart.localScale = Vector3.Lerp(m_FillHeart.localScale , m_StartScale, 0.01f);
				break;

			case eState.DEAD:
				gameObject.SetActive(false);
				Destroy(gameObject);
				break;

			case eState.TAPPED:
				m_FillHeart.localScale = m_CollectedScale;
				break;

		}

	}
}
