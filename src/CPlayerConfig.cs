/*
 * Spawns the character prefabs for GameManager's level being played and places each one at a stage
 * position. It also keeps them in step with game events. Enabling subscribes to the new-game and
 * level-retry events and builds the characters. A new game destroys and rebuilds them. A retry
 * only moves each spawned character back to its slot's origin. Disabling unsubscribes and destroys
 * them. Every spawned object is kept in m_SceneListToDestroy, which the reset and destroy paths
 * walk.
 */
using UnityEngine;
using System.Collections.Generic;

public class CPlayerConfig : MonoBehaviour
{
	List<GameObject> m_SceneListToDestroy;
	int m_PositionOccupied;
	
	public GameObject[] m_StagePositions;
	
	void Awake()
	{
		Debug.Log("CPlayerConfig::Awake");
	}
	
	void OnEnable()
	{
		Debug.Log("CPlayerConfig::OnEnable");
		// The list is created before CreateLevelCharacters fills it, so the handlers and
		// DestroyLevelCharacters always find it.
		m_SceneListToDestroy = new List<GameObject>();
		GameManager.On_NewGame += HandleOn_NewGame;
		GameManager.On_LevelRetry += HandleOn_LevelRetry;
		
		CreateLevelCharacters();
	}

	void OnDisable()
	{
		Debug.Log("CPlayerConfig::OnDisable");
		GameManager.On_NewGame -= HandleOn_NewGame;
		GameManager.On_LevelRetry -= HandleOn_LevelRetry;
		DestroyLevelCharacters();
	}
	
	void HandleOn_NewGame ()
	{
		Debug.Log("On_NewGame->CPlayerConfig:InitLevelCharacters");
		DestroyLevelCharacters();
		CreateLevelCharacters();
	}

	void Start()
    {
    }
	
	
	void HandleOn_LevelRetry ()
	{
		Debug.Log("CPlayerConfig::HandleOn_LevelRetry");
		ResetPlayerPositions();
	}


	public void ResetPlayerPositions()
	{
		Debug.Log("CPlayerConfig::ResetPlayerPositions");
		
		foreach(GameObject loopObject in m_SceneListToDestroy)
		{
			loopObject.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// The achievement is granted only when the chosen costume string equals the level's custom
	/// clothing id exactly.
	/// </summary>
	void CustomClothingAchievementTests(string costume, CLevelElement pLevelInfo)
	{
		Debug.Log("CustomClothingAchievementTests");
		
		if (string.Equals(pLevelInfo.m_CustomClothingId, costume))
		{
			CStats.SetValue(pLevelInfo.m_CustomClothingAchievementId, true);
		}
	}

	void AddPlayerToScene(CLevelElement pLevelInfo, CPlayerDefinition pDef)
	{
		Debug.Log("CPlayerConfig::AddPlayerToScene");
		GameObject fab = null;
		
		// A costume is used only for the definition with id 0, and only once the level has a best
		// rank other than none or failed.
		if ((pLevelInfo.m_BestRank != CLevelElement.eRanking.RANK_NONE) &&  (pLevelInfo.m_BestRank != CLevelElement.eRanking.RANK_FAILED) && (pDef.m_Id == 0))
		{
			// When no choice is stored this returns "-none-". That is not "default", so it is
			// passed to GetCostumePrefab like any costume name.
			string costume = CStats.GetValue(eKey.PERSIST_GAME_CostumeChoice, "-none-");
			if (costume != "default")
			{
				Debug.Log("AddPlayerToScene:" + costume + " ->" + pDef.m_Id);
				string customPrefab = GameManager.Instance.m_CustomPlayer.GetCostumePrefab(costume);		
				fab = Resources.Load<GameObject>(customPrefab);
		
				CustomClothingAchievementTests(costume, pLevelInfo);
	
			}
			else
			{
				fab = null;
			}
		}

		// The definition's first prefab name is used when no costume applied or the costume prefab
		// did not load.
		if (fab == null)
		{
			Debug.Log("AddPlayerToScene:"+pDef.m_PlayerPrefabsNames[0]);
			fab = Resources.Load(pDef.m_PlayerPrefabsNames[0], typeof(GameObject)) as GameObject;
		}
	
		// If neither load gives a prefab, nothing is spawned and the object is not tracked.
		if(fab)
		{
	        GameObject newGuy = Instantiate(fab) as GameObject;
	        Animator their_animator_component = newGuy.GetComponent<Animator>();
	        GameManager.Instance.SetAnimator((int)pDef.m_Id , their_animator_component);
			m_SceneListToDestroy.Add(newGuy);
			// The slot index must be within m_StagePositions. Zeroing the local position and
			// rotation stands the character exactly on that slot.
			newGuy.transform.parent = m_StagePositions[m_PositionOccupied].transform;
			newGuy.transform.localPosition = Vector3.zero;
			newGuy.transform.localRotation = Quaternion.identity;
			m_PositionOccupied++;
		}
	}

	public void CreateLevelCharacters()
	{
		Debug.Log("CPlayerConfig::CreateLevelCharacters");
		m_PositionOccupied = 0;
		CLevelElement pLevelInfo = GameManager.Instance.m_LevelBeingPlayed;
		
		foreach (CPlayerDefinition playerDef in pLevelInfo.m_PlayerDefinitions)
		{

			if(playerDef)
			{
				// The slot comes from each definition, not from the running count. For example,
				// definitions with slots 2 and 0 place the first character at position 2 and the
				// second at position 0.
				m_PositionOccupied = playerDef.m_PositionOccupied;
				AddPlayerToScene(pLevelInfo, playerDef);
			}
			else
			{
				m_PositionOccupied++;
			}
		}
		
	}

	public void DestroyLevelCharacters()
	{
		Debug.Log("CPlayerConfig::DestroyLevelCharacters");
		m_PositionOccupied = 0;
		foreach (GameObject loopObj in m_SceneListToDestroy)
		{
			Destroy(loopObj);
		}
		
		// Clearing after destroying stops a later reset or destroy from reaching objects that no
		// longer exist.
		m_SceneListToDestroy.Clear();
	}
}
