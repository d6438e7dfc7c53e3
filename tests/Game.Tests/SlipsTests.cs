using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The slips of issues 8 and 12, each through the host's scene and commands. Mends 1 (the chosen level is
/// played: HostJobsTests.StageSelect_QuickPlayButtonPlaysItsLevel), 2 (Facebook started:
/// ExtrasJobsTests.Social_ConnectLikesTrailerAndPostsAreSent) and 8 for tap notes (a missed note
/// counted once: ExtrasJobsTests.Cards_AndDecksAreSavedAndRestoredAndTheChosenDeckPlays) are
/// covered there.
/// </summary>
public class SlipsTests : HostTestBase
{
	/// <summary>
	/// A first start whose save holds these card counts (22, by card number) and, when given, deck 1.
	/// </summary>
	static GameHost StartWithCards(string cards, string deck, string script)
	{
		new GameHost();
		PlayerPrefs.SetString("bbdc.cards", cards);
		if (deck != null)
		{
			PlayerPrefs.SetString("bbdc.deck0", deck);
		}
		PlayerPrefs.Save();
		GameHost host = new GameHost();
		host.Run(script);
		return host;
	}

	// ------------------------------------------------------------------ 3. combo poison

	[Fact]
	public void ComboPoisonCardInTheDeckMakesAMissCostScore()
	{
		// Poison Kiss (card 17, 10%) alone in deck 1; the first note tapped on time, the second missed
		GameHost host = StartWithCards("0,0,0,0,0,0,0,0,0,1,1,1,1,0,0,0,1,0,0,0,0,0,", "17,-1,-1,-1,",
			ToStageSelect + "click Button_PlayStage\nframes 138\ntouch TapZone_0");
		Assert.Equal(60f, Stat(host, eKey.PERSIST_GAME_PlayerScore));
		host.Run("frames 45");
		Assert.Equal(1f, Stat(host, eKey.PERSIST_GAME_MissedNotes));
		Assert.Equal(54f, Stat(host, eKey.PERSIST_GAME_PlayerScore));
	}

	// ------------------------------------------------------------------ 4. purchase achievement

	[Fact]
	public void BuyingTheOutfitCompletesItsPurchaseAchievement()
	{
		GameHost host = new GameHost();
		host.Run(ToMainMenu + "click Button_Scratchcard\nwait 0.3\nselect Popup_Prize PRIZE_1000_COINS\nclick Button_Scratch\nclick Button_CollectPrizes\nwait 0.3\nclick Button_Collect\nwait 0.1\nclick Button_Back\nwait 0.2\nclick Button_Store\nwait 0.3\ntoggle Tab_StoreClothing\nwait 0.1");
		CAchievement fashionista = GameManager.Instance.GetComponent<CAchievementManager>().m_Achievements.First(a => a.m_Action == "PURCHASE");
		Assert.False(fashionista.IsCompleted());
		host.Run("click Buy_game.clothing.outfit01.igc.250\nwait 0.5");
		Assert.True(fashionista.IsCompleted());
		Assert.Equal(1, Card(6).m_Count);
	}

	// ------------------------------------------------------------------ 5. max cards flag

	[Fact]
	public void FifthCopyOfACardWithItsAchievementDoneSetsTheMaxCardsFlag()
	{
		// four Safety Pins saved; the trailer completes its achievement, which awards the fifth
		GameHost host = StartWithCards("0,0,0,4,0,0,0,0,0,1,1,1,1,0,0,0,0,0,0,0,0,0,", null,
			ToMainMenu + "click Button_Social\nwait 0.3");
		Assert.DoesNotContain("= True", host.Run("stat BOOL_MaxCardsAndAchievement"));
		host.Run("click Button_Trailer\nwait 0.1");
		Assert.Equal(5, Card(4).m_Count);
		Assert.Contains("BOOL_MaxCardsAndAchievement = True", host.Run("stat BOOL_MaxCardsAndAchievement"));
	}

	// ------------------------------------------------------------------ 6. hold notes

	[Fact]
	public void HeldHoldNoteScoresAndCountsWithItsOwnRank()
	{
		// rows 0-13 go by untapped; the hold note of row 15 on lane 1 is held for its second
		GameHost host = new GameHost();
		host.Run(ToStageSelect + "click Button_PlayStage\nframes 438");
		Assert.Equal(0f, Stat(host, eKey.PERSIST_GAME_NotesTapped));
		Assert.Equal(0f, Stat(host, eKey.PERSIST_GAME_PlayerScore));
		host.Run("touch TapZone_1 1\nframes 10");
		Assert.Equal(1f, Stat(host, eKey.PERSIST_GAME_GreatTaps) + Stat(host, eKey.PERSIST_GAME_GoodTaps));
		Assert.Equal(1f, Stat(host, eKey.PERSIST_GAME_NotesTapped));
		Assert.True(Stat(host, eKey.PERSIST_GAME_PlayerScore) > 0);
	}

	// ------------------------------------------------------------------ 7. starter pack reset

	[Fact]
	public void AlbumStarterPackButtonResetsOnlyTheStarterPackCards()
	{
		GameHost host = StartWithCards("1,2,3,0,0,0,0,0,0,1,1,1,1,0,0,0,0,0,0,0,0,0,", null,
			ToMainMenu + "click Button_Album\nwait 0.3");
		Assert.Equal(1, Card(13).m_Count);
		host.Run("click Button_ResetStarterPack\nwait 0.1");
		Assert.All(CCardManager.Instance.m_StarterPackCards, c => Assert.Equal(0, c.m_Count));
		Assert.Equal(1, Card(10).m_Count);
	}

	// ------------------------------------------------------------------ 8. trail notes missed once

	[Fact]
	public void UntappedTrailNotesAreEachMissedOnce()
	{
		// nothing tapped; between these frames the trail notes of rows 26 to 29 pass the tap zones
		GameHost host = new GameHost();
		host.Run(ToStageSelect + "click Button_PlayStage\nframes 660");
		float missed = Stat(host, eKey.PERSIST_GAME_MissedNotes);
		host.Run("frames 80");
		Assert.Equal(missed + 4, Stat(host, eKey.PERSIST_GAME_MissedNotes));
	}

	// ================================================================== issue 12

	[Fact]
	public void CoinBonusCardAddsItsCoinsToTheBonusCoins()
	{
		// Lucky Penny (card 12, +10 coins) alone in deck 1; the song plays out untapped
		GameHost host = StartWithCards("0,0,0,0,0,0,0,0,0,1,1,1,1,0,0,0,0,0,0,0,0,0,", "12,-1,-1,-1,",
			ToStageSelect + "click Button_PlayStage\nwait 25");
		Assert.Equal(10, CScoring.Instance.m_TotalBonusCoins);
		Assert.Equal(10f, Stat(host, eKey.PERSIST_GAME_CURRENCY01));
	}

	[Fact]
	public void ParticleEventFiresWhenTheTrackReachesItsTime()
	{
		// the row-12 kiss (PARTICLES FX01) is due 6.0 s into the track, 380 frames after PLAY
		GameHost host = Start(ToStageSelect + "click Button_PlayStage\nframes 370");
		Assert.False(Active("Kiss(Clone)"));
		host.Run("frames 15");
		Assert.True(Active("Kiss(Clone)"));
	}

	[Theory]
	[InlineData("frames 420\ntouch Kiss(Clone)")]		// touched with its window open
	[InlineData("frames 400\ntouch Kiss(Clone) 0.5")]	// held from before its window opens
	public void OneTouchOnAKissCountsOneHeart(string touch)
	{
		GameHost host = Start(ToStageSelect + "click Button_PlayStage\n" + touch);
		Assert.Equal(1f, Stat(host, eKey.PERSIST_GAME_HeartsCollected));
	}

	[Fact]
	public void OpeningTheSpeedSliderKeepsTheSpeed()
	{
		GameHost host = Start(ToMainMenu + "click Button_Options\nwait 0.3\nclick Button_StatWidgets\nwait 0.2");
		Assert.Equal(1.6f, Stat(host, eKey.DESIGNER_BPS), 3);
	}

	[Fact]
	public void CoinPrizeAfterABustIsCollectedAlone()
	{
		GameHost host = Start(ToMainMenu + "click Button_Scratchcard\nwait 0.3\nselect Popup_Prize PRIZE_150_COINS\nclick Button_Scratch\nclick Button_Bust\n" +
			"select Popup_Prize PRIZE_300_COINS\nclick Button_Scratch\nclick Button_CollectPrizes\nwait 0.3\nclick Button_Collect\nwait 0.1");
		Assert.Equal(300f, Stat(host, eKey.PERSIST_GAME_CURRENCY01));
	}
}
