/*
 * Deactivates its GameObject and children, after their Awake and OnEnable have already run.
 */
using UnityEngine;

public class CAndroidDisable : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Start runs only once, so re-enabling the object later keeps it active.
		gameObject.SetActive(false);
	}
}
