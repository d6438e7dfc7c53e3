/// <summary>
/// The card kind a deck is built from: COIN, LIFE and SCORE pick that card type, MISC any card.
/// </summary>
public enum eDeckFilter
{
	COIN,
	LIFE,
	SCORE,
	MISC,
}
