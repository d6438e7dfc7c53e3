/*
 * Builds the palette at start by making one copy of the box prefab for each entry in colors. Each
 * copy is parented under this object, tinted with its colour and stacked vertically from the
 * pivot.
 */
using UnityEngine;

public class ColorPalette : MonoBehaviour {

  public GameObject colorBoxPrefab;
  public GameObject colorPivot;
  public float colorOffset;
  public Color[] colors;

	// Use this for initialization
	void Start () {
    for (int i=0; i<colors.Length; i++) {
      GameObject go = (GameObject)Instantiate( colorBoxPrefab );
      go.name = "ColorItem_" + i.ToString();

      Vector3 pivotPosition = colorPivot.transform.position;
      // The step factor runs from -(Length-1) up to 0, so the last colour sits at the pivot. With
      // 3 colours and a positive colorOffset, i = 0 lands two steps below it.
      pivotPosition.y += (i-colors.Length+1)*(colorOffset*0.002604167f);

      Vector3 orgLocalScale = colorBoxPrefab.transform.localScale;
      go.transform.position = pivotPosition;
      go.transform.localScale = orgLocalScale * 0.002604167f;
      go.transform.parent = transform;

      UISprite comp = go.GetComponent<UISprite>();
      comp.color = colors[i];
    }
  }

	// Update is called once per frame
	void Update () {
	
	}
}
