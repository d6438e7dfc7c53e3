using UnityEngine;

/// <summary>
/// Holds the player's experience points. IAPManager adds one XP for each coin credited,
/// GameManager.Save keeps the total in PlayerPrefs, and Awake reads it back.
/// </summary>
public class CXPManager : MonoBehaviour
{
	static CXPManager	m_Instance;

	public float		m_XP;

	public static CXPManager Instance
	{
		get
		{
			if( m_Instance == null )
			{
				Debug.LogError("You must attach this script to a Monobehaviour. Also, don't call it from Awake");
			}
			return m_Instance;
		}
	}

	void Awake()
	{
		Debug.Log("CXPManager has awoken...");
		m_Instance = this;
		m_XP = PlayerPrefs.GetFloat("XP_Total", 0.0f);
	}

	public void AddXP(float amount)
	{
		m_XP += amount;
	}

	/// <summary>
	/// Only sets the PlayerPrefs value; GameManager.Save writes PlayerPrefs to disk afterwards.
	/// </summary>
	public void Save()
	{
		PlayerPrefs.SetFloat("XP_Total", m_XP);
	}
}
