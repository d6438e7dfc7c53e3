/*
 * Loads and removes the scenery for the level being played. On each enable, and on every new-game
 * event, it gives GameManager its 3D camera and instantiates each prefab path the level lists from
 * Resources under this object. It records each instance for later destruction and applies the
 * level's grayscale and pixelate post-process flags. Cleanup destroys the recorded objects, clears
 * the list and unloads unused assets; it runs on disable and before each reload.
 */
using UnityEngine;
using System.Collections.Generic;

public class CEnvironmentConfig : MonoBehaviour 
{
	public CLevelElement[] m_SceneContentPrefabs;
	/// <summary>
	/// Created in Awake, which Unity runs before OnEnable, so the list exists before the first load
	/// fills it.
	/// </summary>
	List<GameObject> m_SceneListToDestroy;
	
	public CC_Grayscale m_PostProcessGrey;
	public CC_Led m_PostProcessLED;
	public Camera m_Camera3D;

	void Awake () 
	{
		Debug.Log("CEnvironmentConfig::Awake");
		m_SceneListToDestroy = new List<GameObject>();
	}

	void Start () 
	{

	}

	void OnEnable()
	{
		Debug.Log("CEnvironmentConfig::OnEnable");
		
		GameManager.On_NewGame += HandleOn_NewGame;
		GameManager.On_LevelRetry += HandleOn_LevelRetry;

		LevelPrefabsInitialize();
	}

	void LevelPrefabsInitialize()
	{
		GameManager.Instance.m_CameraScene3D = m_Camera3D;

		foreach (string envModel in GameManager.Instance.m_LevelBeingPlayed.m_ScenePrefabsRes)
		{
			Debug.Log("Loading Res:" + envModel);
			GameObject sceneObject = Instantiate(Resources.Load (envModel, typeof(GameObject))) as GameObject;
			m_SceneListToDestroy.Add(sceneObject);
			sceneObject.transform.parent = gameObject.transform;
		}

		if (m_PostProcessGrey)
		{
			m_PostProcessGrey.enabled = GameManager.Instance.m_LevelBeingPlayed.m_bBlackAndWhite;
		}
		if (m_PostProcessLED)
		{
			m_PostProcessLED.enabled = GameManager.Instance.m_LevelBeingPlayed.m_bPixelate;
		}
	}

	void CleanupLevelData()
	{
		foreach (var env in m_SceneListToDestroy)
		{
			Destroy(env);
		}
		m_SceneListToDestroy.Clear();

		Resources.UnloadUnusedAssets();
	}

	void OnDisable()
	{
		CleanupLevelData();

		GameManager.On_NewGame -= HandleOn_NewGame;
		GameManager.On_LevelRetry -= HandleOn_LevelRetry;
	}

	void HandleOn_NewGame ()
	{
		Debug.Log ("CEnvironmentConfig::HandleOn_NewGame");

		CleanupLevelData();

		LevelPrefabsInitialize();
	}

	void HandleOn_LevelRetry ()
	{
		Debug.Log ("CEnvironmentConfig::HandleOn_LevelRetry");
	}

	void Update () 
	{
	}
}
