using UnityEngine;
using System.Collections;

/// <summary>
/// Removes its own GameObject after m_Lifetime seconds. Zero or less removes it after about one
/// frame.
/// </summary>
public class CNotification : MonoBehaviour
{
	public float m_Lifetime;
	// Use this for initialization
	void Start ()
	{
		StartCoroutine("WaitAndDie");
	}

	IEnumerator WaitAndDie()
    {
        yield return new WaitForSeconds(m_Lifetime);
		
		Destroy(gameObject);
    }
	// Update is called once per frame
	void Update ()
	{
	
	}
}
