/*
 * Logs a message when the close button is clicked, and does nothing else.
 */
using UnityEngine;

public class FilePicker_ButtonClose:MonoBehaviour {
  public GameObject target;
  void OnClick() {
    Debug.Log( "CLOSE File picker ..." );
  }
}
