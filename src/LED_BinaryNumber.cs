/*
 * Mirrors an eight-entry bool array onto the children LED_bit_0 through LED_bit_7. The array is
 * reapplied every frame, so a change made through SetBit_0 to SetBit_7 or the inspector appears on
 * the next frame.
 */
using UnityEngine;

public class LED_BinaryNumber : MonoBehaviour {

  public bool[] state = new bool[8];

  GameObject[] LED = new GameObject[8];

	// Use this for initialization
	void Start () {
	  for (int i=0; i<8; i++) {
      LED[i] = transform.FindChild( "LED_bit_" + i.ToString() ).gameObject;
    }
	}
	
	// Update is called once per frame
	void Update () {
      for (int i=0; i<8; i++) {
        // Each LED is shown when its bit is true and hidden when it is false.
        NGUITools.SetActive(LED[i], this.state[i]);
      }
	}

  /// <summary>
  /// Each setter takes one bool and writes only its own index.
  /// </summary>
  public void SetBit_0( bool _state ) {
    state[0] = _state;
  }
  public void SetBit_1( bool _state ) {
    state[1] = _state;
  }
  public void SetBit_2( bool _state ) {
    state[2] = _state;
  }
  public void SetBit_3( bool _state ) {
    state[3] = _state;
  }
  public void SetBit_4( bool _state ) {
    state[4] = _state;
  }
  public void SetBit_5( bool _state ) {
    state[5] = _state;
  }
  public void SetBit_6( bool _state ) {
    state[6] = _state;
  }
  public void SetBit_7( bool _state ) {
    state[7] = _state;
  }


}
