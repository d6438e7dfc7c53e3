/*
 * Tints this object's UISprite from three slider callbacks, each of which replaces one colour
 * channel.
 */
using UnityEngine;

public class RGBColorSlider : MonoBehaviour {
  UISprite sprite;

	// Use this for initialization
	void Start () {
	  sprite = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  public void OnSliderChange_R( float _R ) {
    // Color is a struct, so the channel is changed on a copy and the whole copy is written back,
    // keeping the other channels and alpha.
    Color tempColor = sprite.color;
    tempColor.r = _R;
    sprite.color = tempColor;
  }

  public void OnSliderChange_G( float _G ) {
    Color tempColor = sprite.color;
    tempColor.g = _G;
    sprite.color = tempColor;
  }

  public void OnSliderChange_B( float _B ) {
    Color tempColor = sprite.color;
    tempColor.b = _B;
    sprite.color = tempColor;
  }
}
