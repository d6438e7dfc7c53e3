/*
 * Button component that, when clicked, asks the card manager singleton for a bronze, silver or
 * gold pack award chosen by m_Pack.
 */
using UnityEngine;

public class CPurchaseCardPack : MonoBehaviour {

	public CPurchaseCardPack.eCardPack	m_Pack;
	
	public enum eCardPack
	{
		BRONZE,
		SILVER,
		GOLD
	}
	
	
	void OnClick()
	{		
		switch (m_Pack)
		{
		case eCardPack.BRONZE:
		{
			CCardManager.Instance.BronzeCardSetAward();	
			break;	
		}
		case eCardPack.SILVER:
		{
			CCardManager.Instance.SilverCardSetAward();	
			break;	
		}
		case eCardPack.GOLD:
		{
			CCardManager.Instance.GoldCardSetAward();		
			break;	
		}
		}
	}
}
