/*
 * Animates one histogram bar. The bar jumps to a height proportional to heightValue, then a
 * TweenScale shrinks its y scale toward 0.001 over fallingTime.
 */
using UnityEngine;

public class HistogramItem : MonoBehaviour {

  public float heightValue = 100.0f;
  public float fallingTime = 0.5f;
  
  private float startHeight = 100.0f;
  private bool isDown = false;
  private TweenScale sct;

	// Use this for initialization
	void Start () {
    // The scale at start is taken as the height for a value of 100.
    startHeight = transform.localScale.y;

    Initialize();
  }

	// Update is called once per frame
	void Update () {
	
	}

  void IsFinished(UITweener twn) {
    Debug.Log( "DONE" );
    isDown = false;
  }

  public void Initialize() {
    Vector3 newScale = transform.localScale;
    // For example, startHeight 2 and heightValue 40 give y = 0.8.
    newScale.y = (startHeight / 100.0f) * heightValue;
    transform.localScale = newScale;
    sct = TweenScale.Begin(gameObject, fallingTime, newScale);
    sct.from = newScale;
    sct.to = new Vector3(transform.localScale.x, 0.001f, transform.localScale.z);

    isDown = true;
    sct.Play(true);
  }

  public void SetValue( float val ) {
    heightValue = val;
    Debug.Log( "RESET" );
    // Rewinds the current tween before Initialize restarts it with the new value.
    sct.ResetToBeginning();
    Initialize();
  }
}
