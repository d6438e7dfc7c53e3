/*
 * A data asset that pairs dialog text with the prefab that displays it.
 */
using UnityEngine;

[System.Serializable]
public class CTutorialDialog : ScriptableObject 
{
	public string m_Text;
	public GameObject m_DisplayPrefab;
}
