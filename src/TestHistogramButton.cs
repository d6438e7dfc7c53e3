/*
 * On click, sends SetValue with a random integer from 0 to 99 to each listed histogram object.
 */
using UnityEngine;

public class TestHistogramButton : MonoBehaviour {

  public GameObject[] histograms;

  void OnClick() {
    foreach (GameObject go in histograms) {
      go.SendMessage( "SetValue", UnityEngine.Random.Range(0,100), SendMessageOptions.DontRequireReceiver );  
    }
  }
}
