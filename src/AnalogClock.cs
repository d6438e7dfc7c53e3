/*
 * Drives three clock hands from an hour, minute and second counter that Update advances about once
 * per second. UpdateSeconds carries any overflow upward, then rotates each hand about z. The
 * angles are negated so that increasing time turns the hands clockwise.
 */
using UnityEngine;

public class AnalogClock: MonoBehaviour {

  public UISprite bigHand;
  public UISprite smallHand;
  public UISprite secondsHand;

  public int hours = 0;
  public int minutes = 0;
  public int seconds = 0;

  private float t = 0.0f;

	// Use this for initialization
	void Start () {
	  
	}
	
	// Update is called once per frame
	void Update () {
	  t += Time.deltaTime;
    // t sums frame times, and once it passes one second a tick fires and t keeps the excess.
    if (t>1.0f) {
      UpdateSeconds();
      t -= 1.0f;
    }
	}

  public void UpdateSeconds() {
    seconds++;
    if (seconds>=60) {
      minutes++;
      seconds = 0;
    }
    if (minutes>=60) {
      hours++;
      minutes = 0;
    }
    if (hours>=12) {
      hours = 0;
    }

    // Each second or minute is 6 degrees (360/60) and each hour is 30 degrees (360/12), so hours =
    // 3 gives -90.
    secondsHand.transform.rotation = Quaternion.Euler( new Vector3(0,0,-(seconds*6f)) );
    bigHand.transform.rotation = Quaternion.Euler( new Vector3(0,0,-(minutes*6f)) );
    smallHand.transform.rotation = Quaternion.Euler( new Vector3(0,0,-(hours*30f)) );


  }
}
