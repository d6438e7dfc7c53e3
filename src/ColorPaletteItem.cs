/*
 * Tells a short tap on a palette box from a long press. OnPress records the press time and sets
 * inUse. A release within 0.25 s counts as a click, which stores the box colour in
 * Globals.SelectedPaletteColor and can message a target. Update fires the hold action once inUse
 * has lasted longer than holdTime.
 */
using UnityEngine;

public class ColorPaletteItem : MonoBehaviour {
  public GameObject targetOnClick;
  public GameObject targetOnHold;
  public bool useEventOnClick = true;
  public bool useEventOnHold = false;
  public float holdTime = 0.5f;
  public string functionClick = "OnColorSetPress";
  public string functionHold = "OnColorSetHold";
  public float time_press;
  public float time_release;

  bool inUse = false;
  float delta_time;

  void OnPress (bool isPressed){

    if (isPressed == true) {
      time_press = Time.realtimeSinceStartup;
      inUse = true;
    } else {
      time_release = Time.realtimeSinceStartup;

      // The click limit is fixed at 0.25 s and does not depend on holdTime. With holdTime 0.5, a
      // release at 0.3 s fires neither a click nor a hold.
      if (time_release - time_press < 0.25f) {
        MyOnClick();
      }

      inUse = false;
    }
  }

  void OnDrag() {
      // Dragging clears inUse so the drag never becomes a hold, but a quick release still counts
      // as a click.
      inUse = false;
  }
	
  void MyOnClick() {
    if (useEventOnClick && targetOnClick != null) {
      targetOnClick.SendMessage( functionClick, SendMessageOptions.DontRequireReceiver );
    }
    Debug.Log ("CLICK on color " + GetComponent<UISprite>().color.ToString());
    Globals.SelectedPaletteColor = GetComponent<UISprite>().color;
  }

  void MyOnHold() {
    if (useEventOnHold && targetOnHold != null) {
      targetOnHold.SendMessage( functionHold, SendMessageOptions.DontRequireReceiver );
    }
    Debug.Log ("HOLD on color " + GetComponent<UISprite>().color.ToString());
    // Clearing inUse makes the hold fire only once per press.
    inUse = false;
  }

	// Update is called once per frame
	void Update () {
    if (inUse) {
      delta_time = Time.realtimeSinceStartup-time_press;

      if (delta_time > holdTime) {
        // No hold fires while two or more touches are down.
        if (Input.touchCount<2) {
          MyOnHold();
        }
      }
    }
	}
}
