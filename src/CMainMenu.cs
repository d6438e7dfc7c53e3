/*
 * Main menu handlers forward to CGameCenter and IAPManager; every frame, Update hides the
 * restore-purchases button once IAPManager reports restored transactions and shows it otherwise.
 */
using UnityEngine;

public class CMainMenu : MonoBehaviour
{
	public GameObject m_RestorePurchasesButton;


	public CMainMenu()
	{
	}

	public void GameCenter()
	{
		Debug.Log("CMainMenu:GameCenter" );
		CGameCenter.Instance.ShowGameCenter();
	}


	public void RestorePurchases()
	{
		IAPManager.Instance.RestorePurchases();
	}

	private void Update()
	{
		if(IAPManager.Instance.m_bRestoredTransactions == true)
		{
			NGUITools.SetActive(m_RestorePurchasesButton, false);
		}
		else
		{
			NGUITools.SetActive(m_RestorePurchasesButton, true);
		}
	}
}
