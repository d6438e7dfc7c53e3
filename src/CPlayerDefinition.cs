using UnityEngine;

/// <summary>
/// One character on a stage: the id GameManager keys its animator by, the stage position it
/// stands at, and the Resources paths of its prefabs (CPlayerConfig spawns the first).
/// </summary>
[System.Serializable]
public class CPlayerDefinition : ScriptableObject
{
	public int			m_Id;
	public int			m_PositionOccupied;
	public string[]		m_PlayerPrefabsNames;
}
