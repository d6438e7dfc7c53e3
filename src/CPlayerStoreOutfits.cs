using UnityEngine;

/// <summary>
/// Sits on the GameManager's object. Stores which costume is chosen, shows a costume as a
/// preview, and maps a costume id to its prefab.
/// </summary>
public class CPlayerStoreOutfits : MonoBehaviour
{
	// Ids of the costumes bought with coins; IAPManager.Restore rebuilds their counts from
	// PlayerPrefs.
	public string[]		m_PlayerCostumeIds = new string[0];
	// The previewed costume is placed under this object, or at the scene root when it is unset.
	public GameObject	m_PreviewAnchor;

	GameObject			m_PreviewObj;

	/// <summary>
	/// The chosen costume is the store row's id, read back by CStoreItem and CPlayerConfig.
	/// </summary>
	public void EquipOutfit(CStoreItem pStoreItem)
	{
		Debug.Log("CPlayerStoreOutfits::EquipOutfit->" + pStoreItem.m_Id);
		CStats.SetValue(eKey.PERSIST_GAME_CostumeChoice, pStoreItem.m_Id);
	}

	/// <summary>
	/// Spawns the costume the way CPlayerConfig does, replacing the last preview. The chosen
	/// costume is left as it was.
	/// </summary>
	public void PreviewOutfit(string id)
	{
		Debug.Log("CPlayerStoreOutfits::PreviewOutfit->" + id);
		if( m_PreviewObj )
		{
			Destroy(m_PreviewObj);
		}

		GameObject fab = Resources.Load<GameObject>(GetCostumePrefab(id));
		if( fab )
		{
			m_PreviewObj = Instantiate(fab) as GameObject;
			if( m_PreviewAnchor )
			{
				m_PreviewObj.transform.parent = m_PreviewAnchor.transform;
				m_PreviewObj.transform.localPosition = Vector3.zero;
				m_PreviewObj.transform.localRotation = Quaternion.identity;
			}
		}
	}

	/// <summary>
	/// Costume prefabs live in Resources/Costumes, each named after its costume id.
	/// </summary>
	public string GetCostumePrefab(string costumeId)
	{
		return "Costumes/" + costumeId;
	}
}
