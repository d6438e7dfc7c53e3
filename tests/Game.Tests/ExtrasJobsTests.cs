using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of issue 7 (achievements, cards, store, prizes, online services, widgets, the sheet row)
/// run through the host's scene and commands, asserting on screens, labels, stats and saved values;
/// then the rules and error paths they rest on.
/// </summary>
public class ExtrasJobsTests : HostTestBase
{
	// First start to the main menu, then the ways into this screens
	const string ToAlbum = ToMainMenu + "click Button_Album\nwait 0.3\n";
	const string ToStore = ToMainMenu + "click Button_Store\nwait 0.3\n";
	const string ToScratchcard = ToMainMenu + "click Button_Scratchcard\nwait 0.3\n";
	const string ToSocial = ToMainMenu + "click Button_Social\nwait 0.3\n";
	const string ToOptions = ToMainMenu + "click Button_Options\nwait 0.3\n";

	// ------------------------------------------------------------------ helpers

	static bool Flag(GameHost host, eKey key)
	{
		return host.Run("stat " + key).Contains(key + " = True");
	}

	static int OwnedCopies()
	{
		return CCardManager.Instance.m_AllCards.Sum(c => c.m_Count);
	}

	/// <summary>
	/// A first start whose save already holds these PlayerPrefs (as a quit would have left them).
	/// </summary>
	static GameHost StartWithSave(Dictionary<string, string> save, string script)
	{
		new GameHost();
		foreach (var pair in save)
		{
			PlayerPrefs.SetString(pair.Key, pair.Value);
		}
		PlayerPrefs.Save();
		return Start(script);
	}

	// ------------------------------------------------------------------ 1. achievements

	[Fact]
	public void Achievements_TrailerUnlocksCardCoinsOverlayAndIsRestored()
	{
		GameHost host = Start(ToSocial + "click Button_Trailer\nwait 0.1");
		Assert.True(Active("Panel_Achievement(Clone)"));
		Assert.Equal("Panel_Overlay", GameHost.FindActive("Panel_Achievement(Clone)").transform.parent.name);
		Assert.Equal("Trailer Fan", Text("Label_AchievementName"));
		Assert.Equal(1, Card(4).m_Count);
		Assert.Equal(10f, Stat(host, eKey.PERSIST_GAME_CURRENCY01));
		host.Run("wait 3.1");
		Assert.False(Active("Panel_Achievement(Clone)"));
		host.Run("quit");
		Assert.Equal("0001", PlayerPrefs.GetString("cyvetra.achievements", "").Substring(0, 4));

		Start("frames 1");
		Assert.True(GameManager.Instance.GetComponent<CAchievementManager>().m_Achievements[3].IsCompleted());
	}

	[Fact]
	public void Achievements_ActionsCompleteOnTheirConditions()
	{
		GameHost host = Start(ToMainMenu);
		CAchievementManager manager = GameManager.Instance.GetComponent<CAchievementManager>();
		CAchievement Find(string action) => manager.m_Achievements.First(a => a.m_Action == action && a.m_Id > 3);
		// IS_TRUE, CMP_GTE, PURCHASE wait for their condition
		host.Run("wait 0.1");
		Assert.False(Find("CMP_GTE").IsCompleted());
		CStats.SetValue(eKey.COUNT_CloseUpViews, 3);
		CStats.SetValue(eKey.BOOL_CustomizedDeck, true);
		host.Run("wait 0.1");
		Assert.True(Find("CMP_GTE").IsCompleted());
		Assert.True(manager.m_Achievements.First(a => a.m_ShortName == "Deck Builder").IsCompleted());
		// the second unlock joins the same overlay once the first has had its time
		host.Run("wait 2.6");
		Assert.Equal("Unlocked 2 Cards", Text("Label_AchievementDescription"));
		// BEAT and RANK_A follow their stage
		Assert.False(Find("BEAT").IsCompleted());
		Assert.False(Find("RANK_A").IsCompleted());
		((CLevelElement)Find("BEAT").m_SpecificObject).m_BestRank = CLevelElement.eRanking.RANK_B;
		CLevelElement stage1 = (CLevelElement)Find("RANK_A").m_SpecificObject;
		stage1.m_BestRank = stage1.m_CurrentRank = CLevelElement.eRanking.RANK_A;
		host.Run("wait 0.1");
		Assert.True(Find("BEAT").IsCompleted());
		Assert.True(Find("RANK_A").IsCompleted());
		Assert.Equal(1, Card(7).m_Count);
		Assert.Equal(1, Card(8).m_Count);
	}

	// ------------------------------------------------------------------ 2. cards

	[Fact]
	public void Cards_AlbumPagesShowOwnedLockedAndPreviewTheSelectedCard()
	{
		GameHost host = Start(ToAlbum);
		Assert.Contains("SCREEN_Album", Screens(host));
		Assert.Equal("1/2", Text("Label_Page"));
		Assert.Equal("Band-Aid", Text("Card_10"));
		Assert.Equal("LOCKED", Text("Card_1"));
		Assert.False(Active("Card_13"));

		host.Run("click Card_10\nwait 0.1");
		Assert.Equal("Band-Aid", Text("Label_CardName"));
		Assert.Equal("HEALTH", Text("Label_CardType"));
		Assert.Equal("COMMON", Text("Label_CardRarity"));
		Assert.Equal("Heal 20 percent once when health runs low", Text("Label_CardAbility"));
		// its picture, streamed from data/StreamingAssets/card10.bytes (20 x 24)
		Assert.Equal(20, GameHost.FindActive("Texture_Selected").GetComponent<UITexture>().mainTexture.width);
		Assert.Equal(2, GameHost.FindActive("Card_10").GetComponentInChildren<UITexture>().mainTexture.width);

		host.Run("click Card_1\nwait 0.1");
		Assert.Equal("Finish Downtown on EASY", Text("Label_Unlock"));

		host.Run("click Button_NextPage\nwait 0.1");
		Assert.Equal("2/2", Text("Label_Page"));
		Assert.Equal("LOCKED", Text("Card_18"));
		Assert.False(Active("Card_1"));
	}

	[Fact]
	public void Cards_BigCardOpensSwipesThroughOwnedCardsAndClosesOnDoubleTap()
	{
		GameHost host = Start(ToAlbum + "click Card_10\nclick Widget_CardDetails\nwait 0.5");
		Assert.Contains("Panel_BigCard", Screens(host));
		Assert.DoesNotContain("Panel_AlbumView", Screens(host));
		Assert.Equal(1f, Stat(host, eKey.COUNT_CloseUpViews));

		host.Run("swipe Panel_BigCard down\nwait 0.8");
		Assert.Equal("Plaster", CCardManager.Instance.m_AlbumControl.m_pCard.m_CardName);
		Assert.Equal(21, GameHost.FindActive("Texture_BigCard").GetComponent<UITexture>().mainTexture.width);
		host.Run("swipe Panel_BigCard up\nwait 0.8\nswipe Panel_BigCard up\nwait 0.8");
		Assert.Equal("Big Finish", CCardManager.Instance.m_AlbumControl.m_pCard.m_CardName);
		Assert.Equal(3f, Stat(host, eKey.COUNT_CloseUpViews));

		host.Run("doubletap Panel_BigCard\nwait 0.5");
		Assert.Contains("Panel_AlbumView", Screens(host));
		Assert.DoesNotContain("Panel_BigCard", Screens(host));
	}

	[Fact]
	public void Cards_EquipReplaceAndRemoveEditTheDeck()
	{
		GameHost host = Start(ToAlbum + "click Card_10\nclick Widget_CardDetails\nwait 0.5\nclick Button_Equip\nwait 0.5\nclick Slot_1\nwait 0.1");
		Assert.Contains("Panel_AlbumView", Screens(host));
		Assert.Equal("Band-Aid", Text("Slot_1"));
		Assert.Equal("HEAL 20% WHEN HEALTH AT 0.25%", Text("Label_DeckSlot1"));
		Assert.True(Flag(host, eKey.BOOL_CustomizedDeck));

		host.Run("click Card_11\nclick Widget_CardDetails\nwait 0.5\nclick Button_Replace\nwait 0.5");
		Assert.Equal("Plaster", Text("Slot_1"));
		Assert.Equal(Card(11), CCardManager.Instance.m_Decks[0].m_CardPrefabs[0]);

		host.Run("click Card_11\nclick Widget_CardDetails\nwait 0.5\nclick Button_Remove\nwait 0.5");
		Assert.Equal("EMPTY", Text("Slot_1"));
		Assert.Equal("", Text("Label_DeckSlot1"));
	}

	[Fact]
	public void Cards_DeckRebuiltByFilterAndDeckTabRemembered()
	{
		GameHost host = Start(ToAlbum + "click Tab_Deck2\nwait 0.1\ntoggle Toggle_FilterCoin\nclick Button_Rebuild\nwait 0.1");
		Assert.Equal("Lucky Penny", Text("Slot_1"));
		Assert.Equal("EMPTY", Text("Slot_2"));
		Assert.Equal("+10 Coins", Text("Label_DeckSlot1"));
		host.Run("toggle Toggle_FilterMisc\nclick Button_Rebuild\nwait 0.1");
		Assert.Equal(new[] { "Band-Aid", "Lucky Penny", "Big Finish", "EMPTY" }, new[] { 1, 2, 3, 4 }.Select(i => Text("Slot_" + i)));
		Assert.Equal(CCardManager.Instance.m_Decks[1], CCardManager.Instance.m_GamePlayDeck);

		host.Run("click Button_Back\nwait 0.2\nclick Button_Album\nwait 0.3");
		Assert.True(Active("Deck_2"));
		Assert.False(Active("Deck_1"));
		host.Run("click Tab_Deck3\nwait 0.1");
		Assert.Equal("THIS DECK IS LOCKED", Text("Label_DeckLocked"));
	}

	[Fact]
	public void Cards_CardPacksAddThreeCardsMarkedNew()
	{
		GameHost host = Start(ToAlbum);
		foreach (string pack in new[] { "Bronze", "Silver", "Gold" })
		{
			int before = OwnedCopies();
			host.Run("click Button_" + pack + "Pack\nwait 0.1");
			Assert.Equal(before + 3, OwnedCopies());
			Assert.Equal(3, CCardManager.Instance.m_PurchasedCardPack.Count);
		}
		CCard fresh = CCardManager.Instance.m_AllCards.First(c => c.m_bIsNew && c.m_Achievement.m_Id <= 12);
		Assert.Equal("NEW", Text("Card_" + fresh.m_Achievement.m_Id + "_New"));
		host.Run("click Card_" + fresh.m_Achievement.m_Id + "\nwait 0.1");
		Assert.False(GameHost.FindActive("Card_" + fresh.m_Achievement.m_Id + "_New").GetComponent<UILabel>().enabled);
	}

	[Fact]
	public void Cards_LockedAlbumAsksForItsSongPackAndTheBuyIsAnsweredUnpaid()
	{
		GameHost host = Start(ToAlbum + "click Tab_Album2\nwait 0.1");
		Assert.Equal("This Album requires the purchase of SONG PACK 1", Text("Label_AlbumLocked"));
		Assert.False(Active("Card_19"));
		string log = host.Run("click Button_BuySongPack\nwait 0.5");
		Assert.Contains("purchase of game.songpack01 failed", log);
		Assert.Contains("Failed to Purchase Song pack", log);
		Assert.True(Active("Album_Locked"));
		host.Run("online no\nclick Button_BuySongPack\nwait 0.1");
		Assert.True(Active("Panel_NoInternet(Clone)"));
	}

	[Fact]
	public void Cards_AndDecksAreSavedAndRestoredAndTheChosenDeckPlays()
	{
		// A save with Safety Pin (misses cost no health) and Boop Bonus (BOOPs score more) in deck 2
		GameHost host = StartWithSave(new Dictionary<string, string>
		{
			{ "bbdc.cards", "0,0,0,1,1,0,0,0,0,1,1,1,1,0,0,0,0,0,0,0,0,0," },
			{ "bbdc.deck1", "4,5,-1,-1," },
		}, ToAlbum + "click Tab_Deck2\nwait 0.1");
		Assert.Equal("Safety Pin", Text("Slot_1"));
		Assert.Equal("Boop Bonus", Text("Slot_2"));
		Assert.Equal("PROTECTION FOR 3 MISSES", Text("Label_DeckSlot1"));

		// the first note is missed at no cost in health, the second tapped on time: a BOOP worth
		// (3 + 5) x 10, doubled at full health, that adds its 0.05 health
		host.Run("click Button_Back\nwait 0.2\nclick Button_Play\nwait 0.2\nclick Button_HelpExit\nclick Button_PlayStage\nframes 158\ntouch TapZone_1\nframes 10");
		Assert.Equal(1f, Stat(host, eKey.PERSIST_GAME_MissedNotes));
		Assert.Equal(1.05f, Stat(host, eKey.PERSIST_GAME_Health), 3);
		Assert.Equal(160f, Stat(host, eKey.PERSIST_GAME_PlayerScore));

		host.Run("quit");
		Assert.Equal("4,5,-1,-1,", PlayerPrefs.GetString("bbdc.deck1", ""));
		Assert.StartsWith("0,0,0,1,1,", PlayerPrefs.GetString("bbdc.cards", ""));
	}

	[Fact]
	public void Cards_GalleryLoadsTheStreamedAndResourcePictures()
	{
		GameHost host = Start(ToAlbum + "click Button_Gallery\nwait 0.2");
		Assert.Contains("SCREEN_Gallery", Screens(host));
		UITexture streamed = GameHost.FindActive("Gallery_Streamed").GetComponent<UITexture>();
		UITexture photos = GameHost.FindActive("Gallery_Photos").GetComponent<UITexture>();
		Assert.Equal(11, streamed.mainTexture.width);
		Assert.Equal(16, photos.mainTexture.width);
		host.Run("click Button_NextImage\nclick Gallery_Photos\nwait 0.1");
		Assert.Equal(12, streamed.mainTexture.width);
		Assert.Equal(24, photos.mainTexture.width);
	}

	// ------------------------------------------------------------------ 3. store

	[Fact]
	public void Store_TabsListTheirItemsWithPricesAndDescriptions()
	{
		GameHost host = Start(ToStore);
		Assert.Contains("SCREEN_Store", Screens(host));
		Assert.Equal("$1.99", Text("Cost_game.cardpack.starterpack"));
		Assert.Equal("500", Text("Cost_game.cardpack.jade.igc.500"));
		Assert.Equal("Three cards, mostly common", Text("Description_game.cardpack.jade.igc.500"));
		Assert.Equal(1f, GameHost.FindActive("Item_game.cardpack.jade.igc.500").transform.Find("Sprite_Coin").GetComponent<UISprite>().alpha);
		Assert.Equal("pack_jade", GameHost.FindActive("Item_game.cardpack.jade.igc.500").transform.Find("Sprite_Icon").GetComponent<UISprite>().spriteName);
		Assert.False(Active("Item_game.clothing.outfit01.igc.250"));

		host.Run("toggle Tab_StoreCoins\nwait 0.1");
		Assert.False(Active("Item_game.cardpack.jade.igc.500"));
		Assert.Equal("$19.99", Text("Cost_game.BoopCoins.large"));
		Assert.Equal("BEST VALUE", Text("Extra_game.BoopCoins.large"));
		Assert.Equal("", Text("Extra_game.BoopCoins.small"));
	}

	[Fact]
	public void Store_CoinPricedPackOpensThePackAndOutfitIsKeptEquippedAndWorn()
	{
		GameHost host = Start(ToScratchcard + "select Popup_Prize PRIZE_1000_COINS\nclick Button_Scratch\nclick Button_Scratch\nclick Button_CollectPrizes\nwait 0.3\nclick Button_Collect\nwait 0.1\nclick Button_Back\nwait 0.2\nclick Button_Store\nwait 0.3");
		Assert.Equal(2000f, Stat(host, eKey.PERSIST_GAME_CURRENCY01));
		int before = OwnedCopies();
		host.Run("click Buy_game.cardpack.jade.igc.500\nwait 0.1");
		Assert.Equal(1500f, Stat(host, eKey.PERSIST_GAME_CURRENCY01));
		Assert.Equal(500f, Stat(host, eKey.COUNT_CoinsSpent));
		Assert.Equal(before + 3, OwnedCopies());
		Assert.Equal("JADE CARD PACK", Text("Label_PrizeName"));
		Assert.Equal("ADD TO ALBUM", Text("Button_Collect"));
		Assert.True(Active("PackCard_3"));
		host.Run("click Button_Collect\nwait 0.1");
		Assert.False(Active("Panel_CardPack(Clone)"));

		host.Run("toggle Tab_StoreClothing\nwait 0.1\nclick Buy_game.clothing.outfit01.igc.250\nwait 0.5");
		Assert.Equal(1250f, Stat(host, eKey.PERSIST_GAME_CURRENCY01));
		Assert.Equal(1f, Stat(host, eKey.COUNT_ClothingPurchaseCount));
		Assert.True(Active("Equip_game.clothing.outfit01.igc.250"));
		Assert.False(Active("Buy_game.clothing.outfit01.igc.250"));

		host.Run("click Equip_game.clothing.outfit01.igc.250\nwait 0.1\nclick Preview_game.clothing.outfit02.igc.750\nwait 0.1");
		Assert.Equal("game.clothing.outfit01.igc.250", host.Run("stat PERSIST_GAME_CostumeChoice").Trim().Split(" = ")[1]);
		Assert.True(Active("Equipped_game.clothing.outfit01.igc.250"));
		Assert.Equal("PreviewStage", GameHost.FindActive("Costume_Outfit02(Clone)").transform.parent.name);

		host.Run("quit");
		Assert.Equal(1, PlayerPrefs.GetInt("game.clothing.outfit01.igc.250", 0));
		// next start: the outfit bought with coins is restored
		Start("frames 1");
		Assert.True(IAPManager.Instance.DoWeOwnThisItem("game.clothing.outfit01.igc.250"));
	}

	[Fact]
	public void Store_EquippedCostumeIsTheOneTheStageDancerWears()
	{
		GameHost host = Start(ToMainMenu);
		foreach (CLevelElement level in host.Scene.m_Stages[0])
		{
			level.m_BestRank = CLevelElement.eRanking.RANK_B;
		}
		CStats.SetValue(eKey.PERSIST_GAME_CostumeChoice, "game.clothing.outfit03.igc.1500");
		host.Run("click Button_QuickPlay\nwait 1");
		Assert.Contains(Engine.AllObjects, go => go.name == "Costume_Outfit03(Clone)" && go.activeInHierarchy);
	}

	[Fact]
	public void Store_RealMoneyItemsAreAnsweredUnpaidAndOfflineShowsItsPopup()
	{
		GameHost host = Start(ToStore + "toggle Tab_StoreCoins\nwait 0.1");
		string log = host.Run("click Buy_game.BoopCoins.small\nwait 0.5");
		Assert.Contains("purchase of game.BoopCoins.small failed", log);
		Assert.Equal(0f, Stat(host, eKey.PERSIST_GAME_CURRENCY01));
		host.Run("online no\nclick Buy_game.BoopCoins.small\nwait 0.1");
		Assert.True(Active("Panel_NoInternet(Clone)"));
		host.Run("wait 3.1");
		Assert.False(Active("Panel_NoInternet(Clone)"));
	}

	[Fact]
	public void Store_BundleCompletedByTheStoreCreditsCoinsAndXpAndStopsAds()
	{
		GameHost host = Start(ToStore);
		float xp = CXPManager.Instance.m_XP;
		// Test code only: the store reports the bundle paid
		PurchasableItem bundle = Unibiller.AllPurchasableItems.First(i => i.Id == "game.BoopCoins.medium");
		((Action<PurchasableItem>)typeof(Unibiller).GetField("onPurchaseComplete", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))(bundle);
		host.Run("wait 0.1");
		Assert.Equal(5000f, Stat(host, eKey.PERSIST_GAME_CURRENCY01));
		Assert.Equal(xp + 5000, CXPManager.Instance.m_XP);
		Assert.True(CAds.Instance.m_bAdsDisabled);
		Assert.Contains(Mixpanel.Sent, r => r.Name == "$append");
	}

	[Fact]
	public void Store_CoinPurchasesAreRestoredOnlineAndTheDebugResetDrainsCoins()
	{
		GameHost host = Start(ToScratchcard + "select Popup_Prize PRIZE_300_COINS\nclick Button_Scratch\nclick Button_CollectPrizes\nwait 0.3\nclick Button_Collect\nwait 0.1\nclick Button_Back\nwait 0.2\nclick Button_Store\nwait 0.3\ntoggle Tab_StoreClothing\nwait 0.1\nclick Buy_game.clothing.outfit01.igc.250\nwait 0.5\nquit");
		// offline, nothing is restored until the player asks online
		host = Start("online no\n" + ToMainMenu);
		Assert.False(IAPManager.Instance.DoWeOwnThisItem("game.clothing.outfit01.igc.250"));
		Assert.Contains("MakeInventory", host.Run("online yes\nclick Button_RestorePurchases\nwait 0.3"));
		Assert.True(IAPManager.Instance.DoWeOwnThisItem("game.clothing.outfit01.igc.250"));
		Assert.False(Active("Button_RestorePurchases"));

		host.Run("click Button_Store\nwait 0.3\ntoggle Tab_StoreClothing\nwait 0.1");
		Assert.True(Active("Equip_game.clothing.outfit01.igc.250"));
		Assert.Equal(50f, Stat(host, eKey.PERSIST_GAME_CURRENCY01));
		Assert.Contains("transactions cleared", host.Run("click Button_ResetIAP\nwait 0.1"));
		Assert.Equal(0f, Stat(host, eKey.PERSIST_GAME_CURRENCY01));
	}

	// ------------------------------------------------------------------ 4. prizes

	[Fact]
	public void Prizes_CoinsAreSummedAndEachPrizeIsCollectedInItsOwnPopup()
	{
		GameHost host = Start(ToScratchcard + "select Popup_Prize PRIZE_150_COINS\nclick Button_Scratch\nselect Popup_Prize PRIZE_300_COINS\nclick Button_Scratch\nselect Popup_Prize PRIZE_RARE_CARD\nclick Button_Scratch\nselect Popup_Prize PRIZE_JADE_CARD_PACK\nclick Button_Scratch");
		Assert.Equal(3, CPrizeManager.Instance.m_WinningPrizes.Count);
		Assert.Equal(450, CPrizeManager.Instance.m_CashAward);
		float xp = CXPManager.Instance.m_XP;

		host.Run("click Button_CollectPrizes\nwait 0.3");
		Assert.Equal("+450", Text("Label_PrizeAmount"));
		Assert.Equal("BOOP COINS", Text("Label_PrizeName"));
		Assert.Equal(450f, Stat(host, eKey.PERSIST_GAME_CURRENCY01));
		Assert.Equal(xp + 450, CXPManager.Instance.m_XP);

		int before = OwnedCopies();
		host.Run("click Button_Collect\nwait 0.3");
		Assert.False(Active("Panel_PrizeCash(Clone)"));
		Assert.Equal("GAME CARD", Text("Label_PrizeName"));
		Assert.Equal(before + 1, OwnedCopies());
		Assert.True(Flag(host, eKey.BOOL_WinRareCard));
		Assert.True(Active("PackCard_1"));

		host.Run("click Button_Collect\nwait 0.3");
		Assert.Equal("JADE CARD PACK", Text("Label_PrizeName"));
		Assert.Equal(before + 4, OwnedCopies());
		host.Run("click Button_Collect\nwait 0.3");
		Assert.False(Active("Panel_CardPack(Clone)"));
		Assert.Empty(CPrizeManager.Instance.m_WinningPrizes);
	}

	[Fact]
	public void Prizes_RankUpTiersDeckAchievementCardAndTheScratchCardScreen()
	{
		GameHost host = Start(ToMainMenu);
		foreach (ePrize prize in new[] { ePrize.XP_CARD_DECK, ePrize.XP_ACHIEVEMENT_CARD, ePrize.XP_PRIZE_175_COINS, ePrize.XP_SCRATCH_CARD_SILVER })
		{
			CPrizeManager.Instance.AddPrize(prize);
		}
		Assert.True(CPrizeManager.Instance.HasXPPrizes());
		CPrizeManager.Instance.StartXPPrizeNotification();
		host.Run("wait 0.3");
		Assert.Equal("GAME DECK", Text("Label_PrizeName"));
		Assert.Equal("RANK-UP", Text("Label_PrizeHeading"));
		host.Run("click Button_Collect\nwait 0.3");
		Assert.Equal(1, Card(7).m_Count);
		host.Run("click Button_Collect\nwait 0.3");
		Assert.Equal("+175", Text("Label_PrizeAmount"));
		Assert.Equal(175f, Stat(host, eKey.PERSIST_GAME_CURRENCY01));
		host.Run("click Button_Collect\nwait 0.3");
		Assert.True(Active("Panel_PrizeScratchSilver(Clone)"));
		Assert.Equal("RANK-UP SCRATCHCARD", Text("Label_PrizeHeading"));
		host.Run("click Button_ScratchNow\nwait 0.3");
		Assert.Contains("SCREEN_Scratchcard", Screens(host));
		Assert.False(Active("Panel_PrizeScratchSilver(Clone)"));
	}

	// ------------------------------------------------------------------ 5. facebook

	[Fact]
	public void Social_ConnectLikesTrailerAndPostsAreSent()
	{
		GameHost host = Start(ToSocial);
		Assert.False(Active("Button_LikeGame"));
		host.Run("click Button_Facebook\nwait 0.1");
		Assert.True(FB.IsLoggedIn);
		Assert.True(Active("Button_LikeGame"));
		Assert.Equal("CONNECTED", Text("Label_FacebookStatus"));
		var social = CSocialManager.Instance;
		var profile = (Dictionary<string, string>)typeof(CSocialManager).GetField("profile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(social);
		var friends = (List<object>)typeof(CSocialManager).GetField("friends", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(social);
		Assert.Equal("Sam", profile["first_name"]);
		Assert.Equal(3, friends.Count);

		host.Run("click Button_LikeGame\nclick Button_LikeCharacter\nclick Button_LikeStudio\nwait 0.1");
		Assert.Equal("YOU LIKE THE GAME", Text("Label_LikedGame"));
		Assert.Equal("YOU LIKE THE STAR", Text("Label_LikedCharacter"));
		Assert.Equal("", Text("Label_LikedStudio"));
		host.Run("click Button_Facebook\nclick Button_Facebook\nwait 0.1");
		Assert.False(GameHost.FindActive("Button_LikeGame").GetComponent<UIButton>().enabled);
		Assert.False(GameHost.FindActive("Button_LikeCharacter").GetComponent<UIButton>().enabled);
		Assert.True(GameHost.FindActive("Button_LikeStudio").GetComponent<UIButton>().enabled);

		host.Run("click Button_Trailer\nclick Button_PostProgress\nclick Button_PostScore\nclick Button_Invite\nclick Button_Screenshot\nwait 0.1");
		Assert.True(Flag(host, eKey.BOOL_WatchTrailerOnYouTube));
		Assert.Equal(new[] { "feed", "scores", "feed", "apprequest", "photos" }, FB.Sent.Select(p => p.Kind));
		Assert.Equal(3, ((List<object>)FB.Sent[3].Fields["to"]).Count);
		host.Run("click Button_FacebookLogout\nwait 0.1");
		Assert.False(FB.IsLoggedIn);
		Assert.Equal("NOT CONNECTED", Text("Label_FacebookStatus"));
	}

	// ------------------------------------------------------------------ 6. server login

	static string LoginPanel(GameHost host)
	{
		string shown = host.Run("frames 1\nshow");
		int start = shown.IndexOf("gui labels:");
		return start < 0 ? "" : shown.Substring(start, shown.IndexOf("stats:", start) - start);
	}

	[Fact]
	public void Server_RegisterThenLogOutThenLogIn()
	{
		GameHost host = Start(ToOptions + "click Button_ServerLogin\nwait 0.1");
		Assert.Contains("Username : No user", LoginPanel(host));
		host.Run("gui Login\nguitext Username sam\nguitext Password secret\ngui Register");
		Assert.True(ParseManager.m_bLoggedIn);
		Assert.Equal("", LoginPanel(host));

		host.Run("click Button_ServerLogin\nclick Button_ServerLogin");
		Assert.Contains("Username : sam", LoginPanel(host));
		host.Run("gui Logout\nframes 1");
		Assert.False(ParseManager.UserLoggedIn());
		host.Run("click Button_ServerLogin\nclick Button_ServerLogin");
		Assert.Contains("Username : No user", LoginPanel(host));

		ParseManager.m_bLoggedIn = false;
		host.Run("click Button_ServerLogin\nclick Button_ServerLogin\ngui Login\nguitext Username sam\nguitext Password secret\ngui Login");
		Assert.True(ParseManager.UserLoggedIn());
		Assert.Equal("sam", ParseManager.GetUsername());
	}

	[Fact]
	public void Server_WrongPasswordAndTakenNameFail()
	{
		GameHost host = Start(ToOptions);
		new Parse.ParseUser { Username = "kim", Password = "right" }.SignUpAsync();
		Parse.ParseUser.LogOut();
		host.Run("click Button_ServerLogin\nwait 0.1\ngui Login\nguitext Username kim\nguitext Password wrong");
		Assert.Contains("Parse::Login->Failed", host.Run("gui Login"));
		Assert.False(ParseManager.m_bLoggedIn);
		Assert.Contains("Password", LoginPanel(host));
		string log = host.Run("gui Register");
		Assert.Contains("Parse::Register->Failed", log);
		Assert.Contains("already taken", log);
		Assert.False(ParseManager.UserLoggedIn());
		Assert.Contains("Password", LoginPanel(host));
		string empty = host.Run("guitext Password \"\"\ngui Login");
		Assert.Contains("can't be empty", empty);
	}

	// ------------------------------------------------------------------ 7. news and intro

	[Fact]
	public void News_PromotionShowsImageAndLinkAndIsOldNewsNextStart()
	{
		GameHost host = Start(ToMainMenu);
		CPromotionQuery news = GameHost.FindActive("Widget_News").GetComponent<CPromotionQuery>();
		Assert.Equal("READ MORE", Text("Button_NewsLink"));
		Assert.Equal(1f, news.GetComponent<UIWidget>().alpha);
		Assert.Equal(1, GameHost.FindActive("Texture_News").GetComponent<UITexture>().mainTexture.width);
		Assert.Equal("https://example.com/news", news.m_Url);
		Assert.Contains("Re-directing to:https://example.com/news", host.Run("click Button_NewsLink"));
		host.Run("quit");

		host = Start("wait 4.2\nclick SCREEN_Boot\nwait 0.2");
		news = GameHost.FindActive("Widget_News").GetComponent<CPromotionQuery>();
		Assert.True(news.m_bNoNews);
		Assert.Equal(0f, news.GetComponent<UIWidget>().alpha);
	}

	[Fact]
	public void Intro_PlaysTheMovieAndGoesToTheMenus()
	{
		GameHost host = Start(ToOptions);
		Assert.Contains("Looking for:SCREEN_DemoMain", host.Run("click Button_Back\nwait 0.2\nclick Button_Intro\nwait 0.1"));
		Assert.Contains("SCREEN_DemoMain", Screens(host));
		Assert.False(Active("Button_IntroContinue"));
		// each press makes the intro anew, so the movie plays again
		Assert.Contains("Handheld.PlayFullScreenMovie(intro.mp4)", host.Run("click Button_Intro\nwait 0.1"));
		Assert.Contains("SCREEN_DemoMain", Screens(host));
	}

	// ------------------------------------------------------------------ 8. session, analytics, ads, game centre

	[Fact]
	public void Session_StreakGrowsAfterADayAndSameDayIsFlagged()
	{
		DateTime yesterday = DateTime.Now.AddDays(-1).AddMinutes(-5);
		Start(ToMainMenu);
		PlayerPrefs.SetString("TIME_PreviousSessionEndTime", yesterday.ToString());
		PlayerPrefs.SetString("TIME_PreviousSessionStartTime", yesterday.AddMinutes(-30).ToString());
		PlayerPrefs.SetInt("TIME_ConsecutiveSessionDays", 3);
		PlayerPrefs.Save();

		GameHost host = Start("frames 1");
		CSessionManager session = CSessionManager.Instance;
		Assert.Equal(4, session.m_ConsecutiveSessionDays);
		Assert.False(session.m_bSameDaySession);
		Assert.Equal(1, session.m_DaysSinceLastSession);
		Assert.Equal(30, session.m_DurationOfLastSession);
		host.Run("quit");
		Assert.Equal(4, PlayerPrefs.GetInt("TIME_ConsecutiveSessionDays", 0));

		Start("frames 1");
		Assert.True(CSessionManager.Instance.m_bSameDaySession);
		Assert.Equal(4, CSessionManager.Instance.m_ConsecutiveSessionDays);
	}

	[Fact]
	public void Analytics_AdsAndGameCentreReachTheirStandIns()
	{
		GameHost host = Start(ToOptions);
		Assert.Equal("stand-in-token", Mixpanel.Token);
		Assert.Contains(Mixpanel.Sent, r => r.Name == "$set_once");
		Assert.True(Chartboost.CBBinding.IsInitialized);

		host.Run("click Button_Achievements\nclick Button_Back\nwait 0.2\nclick Button_GameCenter");
		Assert.Contains(Mixpanel.Sent, r => r.Name == "GameCenter_view_achievements");
		Assert.Contains(Mixpanel.Sent, r => r.Name == "game_center_show");
		host.Run("pause");
		Assert.True(Chartboost.CBBinding.IsPaused);
		Assert.Contains("Chartboost: back pressed", host.Run("resume\nkey Escape\nframes 1"));
	}

	// ------------------------------------------------------------------ 9. stat widgets

	[Fact]
	public void StatWidgets_ShowAndChangeTheirStats()
	{
		GameHost host = Start(ToOptions + "click Button_StatWidgets\nwait 0.2");
		Assert.Equal("INBOX 1", Text("Label_Inbox"));
		Assert.True(Active("Label_NewMail"));
		host.Run("click Button_InboxRemove\nwait 0.1");
		Assert.Equal("INBOX 0", Text("Label_Inbox"));
		Assert.False(Active("Label_NewMail"));

		Assert.Equal("TAP RATE -1", Text("Label_TapRate"));
		host.Run("click Button_TapRateUp\nwait 0.1");
		Assert.Equal("TAP RATE 2", Text("Label_TapRate"));

		// coins as digit sprites, right to left, padded with 0
		CStats.SetValue(eKey.PERSIST_GAME_CURRENCY01, 407);
		host.Run("wait 0.1");
		Assert.Equal(new[] { "digit7", "digit0", "digit4", "digit0", "digit0" },
			Enumerable.Range(0, 5).Select(i => GameHost.FindActive("Digit_0" + i).GetComponent<UISprite>().spriteName));
		Assert.Equal(1f, GameHost.FindActive("Slider_Health").GetComponent<UISlider>().value);

		// the speed range: opening the slider keeps the speed; a drag moves it
		Assert.Equal("1.6 / 4", Text("Label_SpeedRange"));
		Assert.Equal(1.6f / 4, GameHost.FindActive("Bar_Speed").GetComponent<UISprite>().fillAmount, 3);
		host.Run("drag Slider_Speed 10 0\nwait 0.1");
		Assert.Equal(1.975f, Stat(host, eKey.DESIGNER_BPS), 3);

		host.Run("select Popup_Costume game.clothing.outfit02.igc.750\nwait 0.1");
		Assert.Equal("game.clothing.outfit02.igc.750", GameHost.FindActive("Sprite_Costume").GetComponent<UISprite>().spriteName);

		UISprite flash = GameHost.FindActive("Sprite_Flash").GetComponent<UISprite>();
		host.Run("wait 1.1");
		Assert.Equal(0f, flash.alpha);
		host.Run("click Button_Back\nwait 0.2\nclick Button_StatWidgets\nframes 1");
		Assert.Equal(0.5f, flash.color.g);
		Assert.True(flash.alpha > 0.9f);
	}

	// ------------------------------------------------------------------ 10. small widgets

	[Fact]
	public void Widgets_PaletteDialogHistogramLedClockAndLifetimes()
	{
		GameHost host = Start(ToOptions + "click Button_Widgets\nwait 0.2");
		Assert.Equal("R:0.00 G:0.00 B:0.00", Text("Label_SelectedColor"));
		Assert.Contains("CLICK on color", host.Run("press ColorItem_0\nrelease ColorItem_0\nwait 0.1"));
		Assert.Equal("R:1.00 G:0.00 B:0.00", Text("Label_SelectedColor"));
		Assert.Contains("HOLD on color", host.Run("press ColorItem_2\nwait 0.6\nrelease ColorItem_2\nwait 0.1"));
		Assert.Equal("R:1.00 G:0.00 B:0.00", Text("Label_SelectedColor"));
		host.Run("drag Slider_Green 50 0");
		Assert.Equal(0.5f, GameHost.FindActive("Sprite_Mix").GetComponent<UISprite>().color.g);

		Assert.Equal("QUIT", Text("Window-Caption"));
		Assert.Equal("NO", Text("Button_LEFT"));
		Assert.Equal("icon_question", GameHost.FindActive("Window-Icon").GetComponent<UISprite>().spriteName);

		Transform bar = GameHost.FindActive("Histogram_3").transform;
		host.Run("wait 1.1");
		Assert.Equal(0.001f, bar.localScale.y, 4);
		host.Run("click Button_Histogram\nframes 1");
		Assert.True(bar.localScale.y > 0.001f);

		host.Run("toggle Toggle_Bit2\nwait 0.1");
		Assert.True(Active("LED_bit_2"));
		Assert.False(Active("LED_bit_1"));

		// 10:59:58, two ticks later 11:00:00
		host.Run("wait 2.1");
		Assert.Equal(30f, GameHost.FindActive("Hand_Hours").transform.eulerAngles.z, 1);
		Assert.Equal(0f, GameHost.FindActive("Hand_Minutes").transform.eulerAngles.z, 1);
		Assert.NotEqual(0f, GameHost.FindActive("Spinner").transform.eulerAngles.z);

		Assert.False(Active("Panel_Fader"));
		host.Run("click Button_Fade\nframes 1");
		Assert.True(Active("Panel_Fader"));
		host.Run("wait 1.1");
		Assert.False(Active("Panel_Fader"));

		host.Run("click Button_TapEffect\nframes 1");
		Assert.True(Active("FX_Tap(Clone)"));
		host.Run("wait 0.6");
		Assert.False(Active("FX_Tap(Clone)"));

		Assert.False(Active("AndroidOnly"));
		Assert.Contains("CLOSE File picker", host.Run("click Button_FilePickerClose"));
		Assert.Single(LightmapSettings.lightmaps);
		Assert.Equal(Camera.main.transform.localPosition, GameHost.FindActive("Camera_Follow").transform.localPosition);
	}

	// ------------------------------------------------------------------ 11. the sheet row

	[Fact]
	public void SheetRow_ParsesNumbersAndReadsColumnsByIndexAndName()
	{
		var row = new GoogleFu.BBBopGameCardsRow("12", "Lucky Penny", "COMPLETE", "SPECIFIC_STAGE", "", "", "EASY", "com.example.penny",
			"icon", "1", "COMMON", "COIN_BONUS", "10", "20.5", "0", "COIN", "FREE", "1", "COIN", "", "card12", "Lucky Penny", "");
		Assert.Equal(12, row._ACHNO);
		Assert.Equal(20.5f, row._VAL2);
		Assert.Equal(23, row.Length);
		Assert.Equal("COIN_BONUS", row[11]);
		Assert.Equal("20.5", row.GetStringDataByIndex(13));
		Assert.Equal("com.example.penny", row.GetStringData("gcachievementid."));
		Assert.Equal("", row.GetStringData("nope"));
		Assert.StartsWith("{ACHNO : 12} {ACHIEVEMENT : Lucky Penny} ", row.ToString());

		// a column that does not parse is logged and stays 0; the rest are kept
		var bad = new GoogleFu.BBBopGameCardsRow("x", "A", "", "", "", "", "", "", "", "", "", "", "1.5.2", "2", "3", "", "", "", "", "", "", "", "");
		Assert.Equal(0, bad._ACHNO);
		Assert.Equal(0f, bad._VAL1);
		Assert.Equal(3f, bad._BASE);
	}

	// ------------------------------------------------------------------ rules and error paths

	[Fact]
	public void Rules_TooFewCoinsShowsTheInsufficientFundsPopupAndBuysNothing()
	{
		GameHost host = Start(ToStore);
		int before = OwnedCopies();
		Assert.Contains("INSUFFICIENT FUNDS", host.Run("click Buy_game.cardpack.diamond.igc.3000\nwait 0.1"));
		Assert.True(Active("Panel_InsufficientFunds(Clone)"));
		Assert.Equal(before, OwnedCopies());
		Assert.Equal(0f, Stat(host, eKey.PERSIST_GAME_CURRENCY01));
		host.Run("wait 3.1");
		Assert.False(Active("Panel_InsufficientFunds(Clone)"));
	}

	[Fact]
	public void Rules_ASecondCardOfOneAbilityIsRefusedWithTheErrorOverlay()
	{
		GameHost host = Start(ToAlbum + "click Card_10\nclick Slot_1\nwait 0.1\nclick Card_11\nclick Slot_2\nwait 0.1");
		Assert.Contains("Panel_DeckError", Screens(host));
		Assert.Equal("ONLY ONE CARD OF EACH ABILITY IN A DECK", Text("Label_DeckError"));
		Assert.Equal("Band-Aid", Text("Slot_1"));
		Assert.Equal("EMPTY", Text("Slot_2"));
		host.Run("click Button_DeckErrorOK");
		Assert.DoesNotContain("Panel_DeckError", Screens(host));
	}

	[Fact]
	public void Rules_ABustClearsThePrizeQueue()
	{
		GameHost host = Start(ToScratchcard + "select Popup_Prize PRIZE_1000_COINS\nclick Button_Scratch\nselect Popup_Prize PRIZE_COMMON_CARD\nclick Button_Scratch\nclick Button_Bust");
		Assert.Empty(CPrizeManager.Instance.m_WinningPrizes);
		Assert.True(Flag(host, eKey.BOOL_ScratchCardBusted));
		host.Run("click Button_CollectPrizes\nwait 0.3");
		Assert.False(Active("Panel_PrizeCash(Clone)"));
		Assert.Equal(0f, Stat(host, eKey.PERSIST_GAME_CURRENCY01));
	}

	[Fact]
	public void Rules_CardAbilityTextUsesTheSecondValueAtFiveCopies()
	{
		Start(ToMainMenu);
		CCard penny = Card(12);
		Assert.Equal("+10 coins at the end of a song", CCardManager.Instance.FormatCardAbility(penny));
		penny.m_Count = 5;
		Assert.Equal("+20 coins at the end of a song", CCardManager.Instance.FormatCardAbility(penny));
		Assert.Equal("Revive once with 25 percent health", CCardManager.Instance.FormatCardAbility(Card(7)));
	}
}
