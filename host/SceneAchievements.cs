// The achievements after the core's first three: each one, when CAchievementManager finds it done,
// awards its card (SceneCards) and 10 coins and shows the core's Panel_Achievement overlay.
using System.Linq;
using UnityEngine;

public partial class Scene
{
	// The outfit the PURCHASE achievement asks for (the first clothing item of the store)
	CInAppPurchase m_OutfitTag;

	void BuildAchievements()
	{
		m_OutfitTag = Asset<CInAppPurchase>("IAP_Outfit01");
		m_OutfitTag.m_Identifier = s_OutfitIds[0];

		CAchievement trailer = Achievement(4, "Trailer Fan", "Watch the trailer", "IS_TRUE", "", null, eKey.BOOL_WatchTrailerOnYouTube, "");
		trailer.m_GameCenterId = "com.example.rhythm.trailer";
		m_Achievements = m_Achievements.Concat(new[]
		{
			trailer,
			Achievement(5, "Close Looker", "Look at 3 cards up close", "CMP_GTE", "", null, eKey.COUNT_CloseUpViews, "3"),
			Achievement(6, "Fashionista", "Buy Outfit 1", "PURCHASE", "", m_OutfitTag, eKey.COUNT_ClothingPurchaseCount, ""),
			Achievement(7, "Road Trip", "Beat " + m_Stages[1][0].m_StageName + " on EASY", "BEAT", "SPECIFIC_STAGE", m_Stages[1][0], eKey.PERSIST_GAME_PlayerScore, ""),
			Achievement(8, "Top Marks", "Get rank A on " + m_Stages[0][0].m_StageName + " (EASY)", "RANK_A", "SPECIFIC_STAGE", m_Stages[0][0], eKey.PERSIST_GAME_PlayerScore, ""),
			Achievement(9, "Deck Builder", "Put a card in a deck", "IS_TRUE", "", null, eKey.BOOL_CustomizedDeck, ""),
		}).ToArray();
		m_GameManagerObj.GetComponent<CAchievementManager>().m_Achievements = m_Achievements;
	}
}
