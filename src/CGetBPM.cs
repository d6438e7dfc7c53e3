/*
 * Each time the object is enabled, shows the track's BPM in the label, truncated by the int cast,
 * so 120.7 shows as 120.
 */
using UnityEngine;


public class CGetBPM : MonoBehaviour 
{
	public UILabel m_UILabel;

	// Use this for initialization
	void Awake () 
	{
		m_UILabel = gameObject.GetComponent<UILabel>();
	}

	void OnEnable()
	{
		int bpm = (int)GameManager.Instance.GetTrackManager().GetBPM();
		Debug.Log("CGetBPM:OnEnable" + bpm);
		m_UILabel.text = bpm.ToString();
		Debug.Log("Value:" + m_UILabel.text);
	}
}
