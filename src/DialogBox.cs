/*
 * Fills a dialog prefab from inspector fields at start. It looks up children by fixed names under
 * this transform and copies the button texts, caption, message and icon sprite name into their
 * UILabel or UISprite.
 */
using UnityEngine;

public class DialogBox : MonoBehaviour {

  public string caption = "Caption";
  public string messageText = "Do you realy want to Exit from application.";
  public string leftButtonText = "No";
  public string rightButtonText = "Yes";
  public string iconSpriteName = "cubes_black";

	// Use this for initialization
	void Start () {
    // Button text sits one level deeper, under a "Label" child of each button.
    GameObject button_left = transform.FindChild("Button_LEFT").transform.FindChild("Label").gameObject;
    button_left.gameObject.GetComponent<UILabel>().text = leftButtonText;

    GameObject button_right = transform.FindChild("Button_RIGHT").transform.FindChild("Label").gameObject;
    button_right.GetComponent<UILabel>().text = rightButtonText;

    // Each child name must match the prefab hierarchy exactly, because every lookup result is used
    // directly.
    GameObject captionText = transform.FindChild("Window-Caption").gameObject;
    captionText.GetComponent<UILabel>().text = caption;

    GameObject messageTextLabel = transform.FindChild("Window-MessageText").gameObject;
    messageTextLabel.GetComponent<UILabel>().text = messageText;

    GameObject windowIcon = transform.FindChild("Window-Icon").gameObject;
    windowIcon.GetComponent<UISprite>().spriteName = iconSpriteName;

  }
	
	// Update is called once per frame
	void Update () {
	
	}
}
