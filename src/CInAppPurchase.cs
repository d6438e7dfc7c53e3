using UnityEngine;

/// <summary>
/// An asset naming one real-money or coin-bought store item by its store id.
/// </summary>
[System.Serializable]
public class CInAppPurchase : ScriptableObject
{
	public string	m_Identifier;

	/// <summary>
	/// Asks IAPManager, so the id "free" always counts as owned.
	/// </summary>
	public bool IsPurchased()
	{
		return IAPManager.Instance.DoWeOwnThisItem(m_Identifier);
	}
}
