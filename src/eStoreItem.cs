/// <summary>
/// The kind of a store row, the same kinds CStoreBuilder filters on. Only CLOTHING rows can be
/// equipped; the others are bought.
/// </summary>
public enum eStoreItem
{
	CARD_PACK,
	CLOTHING,
	COINS,
}
