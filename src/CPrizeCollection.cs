/*
 * Popup button handlers: each hands control back to CPrizeManager, then destroys the popup object
 * carrying this component.
 */
using UnityEngine;

public class CPrizeCollection : MonoBehaviour
{
	public void ShowNextNotification()
	{
		Debug.Log("CPrizeCollection::ShowNextNotification");

		CPrizeManager.Instance.ShowPrizeNotification();

		Destroy(gameObject);
	}

	public void ScratchCardPrize()
	{
		Debug.Log("CPrizeCollection::ScratchCardPrize");

		CPrizeManager.Instance.ScratchCardPrize();

		Destroy(gameObject);
	}

}
