/*
 * Sets the scene name on GameManager, waits a quarter second, then asks it to load the game scene.
 */
using UnityEngine;
using System.Collections;

public class CLoadingGame : MonoBehaviour 
{	
	void OnEnable() 
	{
		GameManager.Instance.m_SceneToLoad = "MenusInGameScreenOnly";
		StartCoroutine("PauseBeforeLoad");
	}
	
	IEnumerator PauseBeforeLoad()
	{	
		yield return new WaitForSeconds(0.25f);
		
		GameManager.Instance.LoadGameScene();

	}
}
