// Stand-in for the Unibill plug-in's PurchasableItem, PurchaseType and UnibillState.
public enum PurchaseType
{
	Consumable,
	NonConsumable,
	Subscription,
}

public enum UnibillState
{
	SUCCESS,
	SUCCESS_WITH_ERRORS,
	CRITICAL_ERROR,
}

/// <summary>One item of the store inventory.</summary>
public class PurchasableItem
{
	public string Id { get; set; }
	public string name { get; set; }
	public string description { get; set; }
	/// <summary>The price as the store shows it, such as "$0.99"; null when the store gives none.</summary>
	public string localizedPriceString { get; set; }
	public PurchaseType PurchaseType { get; set; }
}
