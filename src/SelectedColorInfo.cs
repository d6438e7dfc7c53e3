/*
 * Rewrites its label every frame with the red, green and blue channels of
 * Globals.SelectedPaletteColor, each to two decimals. Palette clicks therefore show up without any
 * event wiring.
 */
using UnityEngine;

public class SelectedColorInfo : MonoBehaviour {

  private UILabel label;

	// Use this for initialization
	void Start () {
	  label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
    label.text = string.Format("R:{0:0.00} G:{1:0.00} B:{2:0.00}",  
                                Globals.SelectedPaletteColor.r, 
                                Globals.SelectedPaletteColor.g, 
                                Globals.SelectedPaletteColor.b);
	}
}
