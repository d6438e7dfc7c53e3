// The card album and decks (SCREEN_Album) with the big-card close-up, the image gallery
// (SCREEN_Gallery), the card icon prefabs, and the cards, albums and decks the card manager holds.
// Card pictures are the blank placeholders data/StreamingAssets/thumb_cardNN.bytes and cardNN.bytes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class Scene
{
	/// <summary>
	/// Every card, indexed by its number minus one: card 7 sits at m_AllCards[6]. BuildCardAssets
	/// sizes it to 22 so that ids 1 to 22 each have a slot.
	/// </summary>
	CCard[] m_AllCards;
	/// <summary>
	/// The three decks the card manager holds: m_Deck first, then the two made by NewDeck; the
	/// third is locked.
	/// </summary>
	CDeck[] m_Decks;
	/// <summary>
	/// BuildGalleryScreen reads m_ScreenAlbum to place its button inside the album view.
	/// </summary>
	GameObject m_ScreenAlbum, m_PackCardIcon;

	void BuildCards()
	{
		// The order matters. BuildAlbumScreen reads m_Decks and the card manager's second album,
		// which BuildCardAssets sets. BuildGalleryScreen looks up m_ScreenAlbum, which
		// BuildAlbumScreen sets.
		BuildCardAssets();
		BuildAlbumScreen();
		BuildGalleryScreen();
	}

	/// <summary>
	/// Cards by number (their achievement's id): 1-18 in the free album, 19-22 in the locked song
	/// pack. Cards 1-9 are awarded by the achievements; 10-13 are owned from the start.
	/// </summary>
	void BuildCardAssets()
	{
		// Short names for the rarities, so each card line below fits on one row.
		const CCard.eRarity C = CCard.eRarity.COMMON, U = CCard.eRarity.UNCOMMON, R = CCard.eRarity.RARE,
			V = CCard.eRarity.VERY_RARE, L = CCard.eRarity.LEGENDARY;
		m_AllCards = new CCard[22];
		// Cards 1 to 3 are not made here. CardDetails finds them in m_Cards by their achievement
		// id and only fills in their rarity, values and text.
		CardDetails(1, C, 0.5f, 1, 0, "Hits heal +[V1]x more");
		CardDetails(2, C, 500, 1000, 0, "+[V1] points at the end of a song");
		CardDetails(3, C, 25, 50, 0, "+[V1] coins at the end of a song");
		NewCard(4, "Safety Pin", CCard.eType.HEALTH, CCard.eAbility.HEALTH_PROTECT, U, 3, 5, 0, "Misses cost no health [V1] times");
		NewCard(5, "Boop Bonus", CCard.eType.SCORE, CCard.eAbility.SCORE_BOOP_PTS, U, 5, 10, 0, "+[V1] points for every BOOP");
		NewCard(6, "Piggy Bank", CCard.eType.COIN, CCard.eAbility.COIN_LIFE_COINS, U, 10, 5, 1, "A coin every [V1] seconds at full health");
		NewCard(7, "Second Wind", CCard.eType.HEALTH, CCard.eAbility.HEALTH_2ND_CHANCE, R, 25, 50, 0, "Revive once with [P1] health");
		NewCard(8, "Combo King", CCard.eType.SCORE, CCard.eAbility.SCORE_COMBO_BOOST, R, 8, 10, 4, "At x4 combo jump to x[V1]");
		NewCard(9, "High Roller", CCard.eType.COIN, CCard.eAbility.COIN_GAMBLER, R, 50, 100, 1, "[P1] more coins for rank A or better");
		NewCard(10, "Band-Aid", CCard.eType.HEALTH, CCard.eAbility.HEALTH_CHUNK, C, 20, 40, 0.25f, "Heal [P1] once when health runs low", "Owned from the start");
		NewCard(11, "Plaster", CCard.eType.HEALTH, CCard.eAbility.HEALTH_CHUNK, C, 10, 20, 0.2f, "Heal [P1] once when health runs low", "Owned from the start");
		NewCard(12, "Lucky Penny", CCard.eType.COIN, CCard.eAbility.COIN_BONUS, C, 10, 20, 0, "+[V1] coins at the end of a song", "Owned from the start");
		NewCard(13, "Big Finish", CCard.eType.SCORE, CCard.eAbility.SCORE_PTS_BONUS, C, 250, 500, 0, "+[V1] points at the end of a song", "Owned from the start");
		NewCard(14, "Percent Up", CCard.eType.SCORE, CCard.eAbility.SCORE_PERCENTAGE_PTS, V, 10, 20, 0, "+[P1] of your score");
		NewCard(15, "Heavy Heart", CCard.eType.DARK, CCard.eAbility.DARK_DOUBLE_DAMAGE, V, 50, 25, 0, "Misses hurt [P1] more");
		NewCard(16, "Health Chop", CCard.eType.DARK, CCard.eAbility.DARK_HEALTH_CHOP, V, 10, 5, 0, "Start with [P1] less health");
		NewCard(17, "Poison Kiss", CCard.eType.DARK, CCard.eAbility.DARK_COMBO_POISON, V, 10, 5, 0, "An OKAY breaks the combo and costs [P1] health");
		NewCard(18, "Golden Record", CCard.eType.SCORE, CCard.eAbility.SCORE_PTS_BONUS, L, 5000, 10000, 0, "+[V1] points at the end of a song");
		NewCard(19, "Moonbeam", CCard.eType.HEALTH, CCard.eAbility.HEALTH_REGEN, R, 1, 2, 0, "Hits heal +[V1]x more", "Buy Song Pack 1");
		NewCard(20, "Starlight", CCard.eType.SCORE, CCard.eAbility.SCORE_PTS_BONUS, R, 1000, 2000, 0, "+[V1] points at the end of a song", "Buy Song Pack 1");
		NewCard(21, "Tide Coins", CCard.eType.COIN, CCard.eAbility.COIN_BONUS, U, 50, 100, 0, "+[V1] coins at the end of a song", "Buy Song Pack 1");
		NewCard(22, "Night Owl", CCard.eType.HEALTH, CCard.eAbility.HEALTH_PROTECT, U, 5, 8, 0, "Misses cost no health [V1] times", "Buy Song Pack 1");
		// Cards 10 to 13 start with a count of one, so the player owns them. For example, id 10
		// sets m_AllCards[9].
		for (int id = 10; id <= 13; id++)
		{
			m_AllCards[id - 1].m_Count = 1;
		}

		// Take(18) puts cards 1-18 in the free album, and Skip(18) puts cards 19-22 in the song
		// pack.
		m_Album.m_Description = "FREE ALBUM";
		m_Album.m_Cards = m_AllCards.Take(18).ToList();
		CAlbum songPack = Asset<CAlbum>("Album_SongPack01");
		songPack.m_bLocked = true;
		songPack.m_Description = "SONG PACK 1";
		songPack.m_Cards = m_AllCards.Skip(18).ToList();
		// The locked song pack gets its own purchase tag, with the identifier s_SongPackId.
		songPack.m_IAPTag = Asset<CInAppPurchase>("IAP_SongPack01");
		songPack.m_IAPTag.m_Identifier = s_SongPackId;

		// The deck tags are plain strings ("free", "game.deck03"), unlike the CInAppPurchase
		// assets the albums use.
		m_Decks = new[] { m_Deck, NewDeck("Deck_02", "free"), NewDeck("Deck_03", "game.deck03") };
		m_Decks[2].m_bLocked = true;

		CCardManager cards = m_GameManagerObj.GetComponent<CCardManager>();
		cards.m_Albums = new List<CAlbum> { m_Album, songPack };
		cards.m_AllCards = m_AllCards;
		cards.m_Decks = m_Decks;
		cards.m_GamePlayDeck = m_Deck;
		// The card manager starts with the empty-slot card as its current card.
		cards.m_CurrentCard = m_EmptySlot;
		// Indices 0, 1, 2 and 12 are cards 1, 2, 3 and 13. Indices 6, 7 and 8 are cards 7, 8 and
		// 9.
		cards.m_StarterPackCards = new[] { m_AllCards[0], m_AllCards[1], m_AllCards[2], m_AllCards[12] };
		cards.m_AchievementCards = new[] { m_AllCards[6], m_AllCards[7], m_AllCards[8] };
	}

	/// <summary>
	/// Fills in a card: its rarity, values, ability text and streamed picture.
	/// </summary>
	void CardDetails(int id, CCard.eRarity rarity, float val1, float val2, float baseValue, string description)
	{
		// If the slot is still null (cards 1-3), the card is looked up in m_Cards and stored in
		// the slot. First throws if no card has that achievement id. NewCard fills the slot
		// beforehand, so for its cards the lookup is skipped.
		CCard card = m_AllCards[id - 1] = m_AllCards[id - 1] ?? m_Cards.First(c => c.m_Achievement.m_Id == id);
		card.m_Rarity = rarity;
		card.m_Val01 = val1;
		card.m_Val02 = val2;
		card.m_Base = baseValue;
		card.m_Description = description;
		// The picture name is the id padded to two digits: id 7 gives "thumb_card07".
		card.m_StreamedFilename = "thumb_card" + id.ToString("00");
	}

	/// <summary>
	/// A new card with its achievement: the one BuildAchievements made (cards 4-9), or one whose
	/// description tells how the card is won.
	/// </summary>
	void NewCard(int id, string name, CCard.eType type, CCard.eAbility ability, CCard.eRarity rarity,
		float val1, float val2, float baseValue, string description, string unlock = "Find it in a card pack")
	{
		// Ids 4-9 reuse the achievement BuildAchievements made, so Build must run
		// BuildAchievements first. Any other id gets a new achievement whose description is the
		// unlock text. That new achievement is not added to m_Achievements.
		CAchievement achievement = m_Achievements.FirstOrDefault(a => a.m_Id == id)
			?? Achievement(id, name, unlock, "", "", null, eKey.PERSIST_GAME_PlayerScore, "");
		m_AllCards[id - 1] = Card(name, type, ability, achievement);
		CardDetails(id, rarity, val1, val2, baseValue, description);
	}

	CDeck NewDeck(string name, string tag)
	{
		CDeck deck = Asset<CDeck>(name);
		deck.m_Blank = m_EmptySlot;
		// Four slots, all holding the empty-slot card, to match the four Slot_N icons and the four
		// deck-slot labels.
		deck.m_CardPrefabs = new List<CCard> { m_EmptySlot, m_EmptySlot, m_EmptySlot, m_EmptySlot };
		deck.m_CardsInPlay = new List<CCard>();
		deck.m_IAPTag = tag;
		return deck;
	}

	/// <summary>
	/// An icon prefab CCardCollection fills its grid with: the picture, the locked, empty and new
	/// looks, and the title HostCardIcons writes.
	/// </summary>
	GameObject CardIconPrefab(string name, CCardDisplay.eCardViewType type)
	{
		GameObject go = Prefab(name);
		Add<UISprite>(go);
		Add<BoxCollider>(go);
		CCardDisplay icon = Add<CCardDisplay>(go);
		icon.m_CardViewType = type;
		icon.m_CardImage = Add<UITexture>(Obj("Texture_Card", go));
		icon.m_CardImageLocked = Add<UISprite>(Obj("Sprite_Locked", go));
		icon.m_CardImageEmptySlot = Add<UISprite>(Obj("Sprite_Empty", go));
		icon.m_Padlock = Add<UISprite>(Obj("Sprite_Padlock", go));
		icon.m_NewCard = Label("Label_New", go, "NEW");
		// Three frame sprites, named Sprite_Frame0 to Sprite_Frame2. The meter is left as an empty
		// array.
		icon.m_AchievementFrame = new UISprite[3];
		for (int i = 0; i < 3; i++)
		{
			icon.m_AchievementFrame[i] = Add<UISprite>(Obj("Sprite_Frame" + i, go));
		}
		icon.m_Meter = new UISprite[0];
		// HostCardIcons finds this child by the exact name "Label" to write the card title.
		// Renaming it makes its transform.Find return null.
		Label("Label", go, "");
		return go;
	}

	/// <summary>
	/// A collection holds a Grid child carrying a UIGrid. pageLabel may be null: the deck
	/// collections pass none.
	/// </summary>
	static CCardCollection Collection(string name, GameObject parent, GameObject icon, UILabel pageLabel)
	{
		GameObject go = Obj(name, parent);
		CCardCollection collection = Add<CCardCollection>(go);
		collection.m_CardIconBasePrefab = icon;
		collection.m_GridContainer = Obj("Grid", go);
		Add<UIGrid>(collection.m_GridContainer);
		collection.m_PageCountLabel = pageLabel;
		return collection;
	}

	/// <summary>
	/// A Button (sprite, collider, caption) that also carries a CCardTabControl, with the given
	/// objects stored as m_On and m_Off.
	/// </summary>
	static CCardTabControl Tab(string name, GameObject parent, string text, GameObject[] on, GameObject[] off)
	{
		CCardTabControl tab = Add<CCardTabControl>(Button(name, parent, text));
		tab.m_On = on;
		tab.m_Off = off;
		return tab;
	}

	/// <summary>
	/// Names are the prefix plus a two-digit index: a prefix of "Meter_" with a count of 5 gives
	/// Meter_00 to Meter_04.
	/// </summary>
	static UISprite[] Sprites(string prefix, GameObject parent, int count)
	{
		UISprite[] sprites = new UISprite[count];
		for (int i = 0; i < count; i++)
		{
			sprites[i] = Add<UISprite>(Obj(prefix + i.ToString("00"), parent));
		}
		return sprites;
	}

	/// <summary>
	/// SCREEN_Album: album tabs (Tab_Album1 free, Tab_Album2 song pack), pages of card icons Card_N,
	/// the preview Widget_CardDetails and CardInfo, the card-pack buttons, the deck strip (Tab_Deck1-3,
	/// Slot_1-4, filters and Button_Rebuild), and Panel_BigCard with Equip, Replace and Remove. Its
	/// parts are under Content, as MenuManager switches on a screen's children.
	/// </summary>
	void BuildAlbumScreen()
	{
		// One icon prefab for each view type. HostCardIcons names each icon by its view type.
		GameObject albumIcon = CardIconPrefab("CardIcon_Album", CCardDisplay.eCardViewType.ALBUM);
		GameObject deckIcon = CardIconPrefab("CardIcon_Deck", CCardDisplay.eCardViewType.DECK);
		m_PackCardIcon = CardIconPrefab("CardIcon_Pack", CCardDisplay.eCardViewType.PACK);

		// The screen's Button_Album sits on the main screen and navigates here from it.
		GameObject screen = m_ScreenAlbum = Screen("SCREEN_Album", m_UI);
		Add<CMenuScreenBuilder>(screen).m_ScreenDisplayName = "CARDS";
		Add<HostCardIcons>(screen);
		AddBackButton(screen);
		Button("Button_Album", m_ScreenMain, "CARDS", () => MenuManager.Instance.NavigateTo(screen, m_ScreenMain));
		GameObject content = Obj("Content", screen);
		CAlbumControl control = Add<CAlbumControl>(Obj("AlbumControl", content));
		GameObject view = Obj("Panel_AlbumView", content);
		control.m_AlbumView = Add<UIPanel>(view);

		// Albums
		UILabel page = Label("Label_Page", view, "");
		// Both albums share one page label. Album_2 starts inactive, so the free album is shown
		// first.
		CCardCollection album1 = Collection("Album_1", view, albumIcon, page);
		album1.m_Album = m_Album;
		CCardCollection album2 = Collection("Album_2", view, albumIcon, page);
		album2.m_Album = m_GameManagerObj.GetComponent<CCardManager>().m_Albums[1];
		album2.gameObject.SetActive(false);
		// Both albums share one locked container, label and buy button. The button calls
		// PurchaseSongPack.
		GameObject locked = Obj("Album_Locked", view);
		locked.SetActive(false);
		UILabel lockedLabel = Label("Label_AlbumLocked", locked, "");
		GameObject buy = Button("Button_BuySongPack", locked, "BUY", control.PurchaseSongPack);
		foreach (CCardCollection album in new[] { album1, album2 })
		{
			album.m_LockedMessageContainer = locked;
			album.m_LockedMessageLabel = lockedLabel;
			album.m_ButtonBuy = buy;
		}
		control.m_Albums = new[] { album1, album2 };
		control.m_DefaultAlbum = album1;
		Button("Button_PrevPage", view, "<", control.PrevPage);
		Button("Button_NextPage", view, ">", control.NextPage);
		Button("Button_ResetStarterPack", view, "RESET STARTER PACK", album1.SpecialAchievemetCardHandler);

		// The deck strip below the album, outside the album view so that it stays while the big
		// card is shown: Tab_Deck1-3 pick the deck (and the deck played), CDeckControl reopens
		// the last one picked
		GameObject deckTools = Obj("DeckTools", content);
		CDeckControl deckControl = Add<CDeckControl>(deckTools);
		GameObject deckLocked = Obj("Deck_Locked", deckTools);
		deckLocked.SetActive(false);
		Label("Label_DeckLocked", deckLocked, "THIS DECK IS LOCKED");
		// One collection per deck, Deck_1 to Deck_3. Only Deck_1 starts active.
		CCardCollection[] decks = new CCardCollection[m_Decks.Length];
		for (int d = 0; d < decks.Length; d++)
		{
			decks[d] = Collection("Deck_" + (d + 1), deckTools, deckIcon, null);
			decks[d].m_Deck = m_Decks[d];
			decks[d].m_LockedMessageContainer = deckLocked;
			decks[d].gameObject.SetActive(d == 0);
		}
		for (int d = 0; d < decks.Length; d++)
		{
			// The Where lambda reads d, but ToArray runs it at once, so it sees this pass's value.
			// For d = 0 the tab hides Deck_2 and Deck_3.
			CCardTabControl tab = Tab("Tab_Deck" + (d + 1), deckTools, "DECK " + (d + 1), new[] { decks[d].gameObject },
				decks.Where(other => other != decks[d]).Select(other => other.gameObject).ToArray());
			tab.m_NotifyMeWhenClicked = control.gameObject;
			tab.m_ContainerObj = decks[d].gameObject;
			tab.m_bIsDeckTab = true;
			tab.m_CardCollection = decks[d];
			decks[d].m_TabCtrlLink = tab;
			// tab is declared inside the loop, so each click delegate captures its own tab.
			EventDelegate.Add(tab.GetComponent<UIButton>().onClick, () => deckControl.RememberSelection(tab, tab.m_ContainerObj));
		}
		deckControl.m_DefaultDeck = decks[0].m_TabCtrlLink;
		control.m_DefaultDeck = decks[0];
		string[] filters = { "Score", "Life", "Coin", "Misc" };
		EventDelegate.Callback[] filterCalls = { control.DeckFilterScore, control.DeckFilterLife, control.DeckFilterCoin, control.DeckFilterMisc };
		for (int i = 0; i < filters.Length; i++)
		{
			GameObject go = Obj("Toggle_Filter" + filters[i], deckTools);
			Add<UISprite>(go);
			Add<BoxCollider>(go);
			Label("Label", go, filters[i].ToUpperInvariant());
			UIToggle toggle = Add<UIToggle>(go);
			// All four filter toggles share one NGUI toggle group.
			toggle.group = 7;
			EventDelegate.Add(toggle.onChange, filterCalls[i]);
		}
		Button("Button_Rebuild", deckTools, "BUILD DECK", control.DeckRebuildWithFilter);
		// Four stat labels, Label_DeckSlot1 to 4, one per deck slot (m_DeckBonusSlot 0-3). Each
		// has one icon per ability.
		for (int slot = 0; slot < 4; slot++)
		{
			UILabel stats = Label("Label_DeckSlot" + (slot + 1), deckTools, "");
			CDeckStatsDisplay display = Add<CDeckStatsDisplay>(stats.gameObject);
			display.m_DeckBonusSlot = slot;
			display.m_CardAbilityDetails = stats;
			display.m_Icons = Sprites("Icon_", stats.gameObject, (int)CCard.eAbility.TOTAL_ABILITIES);
		}

		CCardCollection[] albums = { album1, album2 };
		// 1 - a picks the other album: Tab_Album1 shows Album_1 and hides Album_2, and the other
		// way round. Tab captions come from the album descriptions set in BuildCardAssets.
		for (int a = 0; a < albums.Length; a++)
		{
			CCardTabControl tab = Tab("Tab_Album" + (a + 1), view, albums[a].m_Album.m_Description,
				new[] { albums[a].gameObject }, new[] { albums[1 - a].gameObject });
			tab.m_NotifyMeWhenClicked = control.gameObject;
			tab.m_ContainerObj = albums[a].gameObject;
			tab.m_CardCollection = albums[a];
		}

		// The selected card: its preview (a click opens the big card) and its details
		GameObject preview = Obj("Widget_CardDetails", view);
		Add<UISprite>(preview);
		Add<BoxCollider>(preview);
		// AddComponent does the same as the Add helper used elsewhere.
		CSetCardDisplayDetails previewer = preview.AddComponent<CSetCardDisplayDetails>();
		previewer.m_AlbumControl = control;
		previewer.m_SelectedCardTexture = Add<UITexture>(Obj("Texture_Selected", preview));
		previewer.m_BlankCardSprite = Add<UISprite>(Obj("Sprite_Blank", preview));
		previewer.m_UnlockRequirements = Add<UISprite>(Obj("Widget_Unlock", preview));
		previewer.m_UnlockDetails = Label("Label_Unlock", previewer.m_UnlockRequirements.gameObject, "");
		previewer.m_Meter = new UISprite[0];
		control.m_CardPreviewer = previewer;
		control.m_CardIcon = previewer.m_SelectedCardTexture;
		control.m_CardBackDefault = new Texture2D(2, 3);

		GameObject info = Obj("CardInfo", view);
		Add<BoxCollider>(info);
		CCardDetailsView details = Add<CCardDetailsView>(info);
		details.m_AlbumControl = control;
		details.m_CardName = Label("Label_CardName", info, "");
		details.m_CardType = Label("Label_CardType", info, "");
		details.m_CardRarity = Label("Label_CardRarity", info, "");
		details.m_CardBehaviour = Label("Label_CardAbility", info, "");
		details.m_TypeIcons = Sprites("Icon_", info, (int)CCard.eAbility.TOTAL_ABILITIES);
		details.m_CardCountMeter = Sprites("Meter_", info, 5);
		details.m_NormalEmpty = "meter_empty";
		details.m_NormalFull = "meter_full";
		details.m_AchievementEmpty = "star_empty";
		details.m_AchievementFull = "star_full";
		control.m_CardDetails = details;

		// i is cast to eCardPack, so the button order Bronze, Silver, Gold pairs with the enum
		// values 0, 1 and 2.
		string[] packs = { "Bronze", "Silver", "Gold" };
		for (int i = 0; i < packs.Length; i++)
		{
			Add<CPurchaseCardPack>(Button("Button_" + packs[i] + "Pack", view, packs[i].ToUpperInvariant() + " PACK")).m_Pack = (CPurchaseCardPack.eCardPack)i;
		}

		// The big card: swipe up or down through the owned cards, double tap to close
		GameObject big = Obj("Panel_BigCard", content);
		control.m_BigCardPanel = Add<UIPanel>(big);
		control.m_BigCardPanel.alpha = 0;
		big.SetActive(false);
		CBigCardDisplay bigCard = Add<CBigCardDisplay>(big);
		bigCard.m_BigCardPanel = control.m_BigCardPanel;
		bigCard.m_AlbumControl = control;
		control.m_BigCardDisplay = bigCard;
		// The close-up and the full-size preview share one texture.
		control.m_CardIconCloseUp = control.m_CardFullSizePreview = Add<UITexture>(Obj("Texture_BigCard", big));
		Label("Label_BigCardHint", big, "SWIPE FOR MORE, DOUBLE TAP TO CLOSE");
		details.m_ButtonEquip = Button("Button_Equip", big, "EQUIP", control.EquipCard);
		details.m_ButtonReplace = Button("Button_Replace", big, "REPLACE", control.ReplaceCard);
		details.m_ButtonRemove = Button("Button_Remove", big, "REMOVE", control.RemoveCard);

		// The card manager receives this overlay; its OK button only hides it again.
		GameObject error = Obj("Panel_DeckError", content);
		error.SetActive(false);
		Label("Label_DeckError", error, "ONLY ONE CARD OF EACH ABILITY IN A DECK");
		Button("Button_DeckErrorOK", error, "OK", () => error.SetActive(false));
		m_GameManagerObj.GetComponent<CCardManager>().m_DeckErrorOverlay = error;
	}

	/// <summary>
	/// SCREEN_Gallery: the streamed card pictures (CCardAsyncLoader, Button_NextImage) and the
	/// photos of Resources/Gallery (CJPEGLoader on Gallery_Photos: a click shows the next one).
	/// </summary>
	void BuildGalleryScreen()
	{
		// Back on this screen goes to the album, which NavigateTo is given as the screen before
		// it.
		GameObject screen = Screen("SCREEN_Gallery", m_UI);
		Add<CMenuScreenBuilder>(screen).m_ScreenDisplayName = "GALLERY";
		AddBackButton(screen);
		// The path must match the names BuildAlbumScreen gives. If it doesn't, Find returns null
		// and reading .gameObject throws.
		Button("Button_Gallery", m_ScreenAlbum.transform.Find("Content/Panel_AlbumView").gameObject, "GALLERY",
			() => MenuManager.Instance.NavigateTo(screen, m_ScreenAlbum));
		GameObject streamed = Obj("Gallery_Streamed", screen);
		CCardAsyncLoader loader = Add<CCardAsyncLoader>(streamed);
		loader.m_Texture = Add<UITexture>(streamed);
		// Streamed names without the thumb_ prefix, unlike the album icons. The JPEG list holds
		// Resources paths.
		loader.m_Cards = new[] { "card01", "card02", "card03" };
		Button("Button_NextImage", screen, "NEXT", loader.NextCard);
		GameObject photos = Obj("Gallery_Photos", screen);
		Add<BoxCollider>(photos);
		CJPEGLoader jpeg = Add<CJPEGLoader>(photos);
		jpeg.m_Texture = Add<UITexture>(photos);
		jpeg.m_Cards = new[] { "Gallery/photo01", "Gallery/photo02", "Gallery/photo03" };
		Label("Label_GalleryHint", screen, "TAP A PHOTO FOR THE NEXT ONE");
	}
}

/// <summary>
/// Names the card icons a collection makes as a player calls them, and writes the title printed on
/// each card's picture: album cards Card_N (the card's number), deck slots Slot_N, the cards of a
/// pack PackCard_N; the title is the card's name, LOCKED or EMPTY, as its icon shows it.
/// </summary>
public class HostCardIcons : MonoBehaviour
{
	/// <summary>
	/// Runs in LateUpdate, after every Update of the frame, so icons filled this frame are already
	/// named. It renames all of them each frame.
	/// </summary>
	void LateUpdate()
	{
		foreach (CCardDisplay icon in GetComponentsInChildren<CCardDisplay>())
		{
			CCard card = icon.m_pCard;
			// Icons with no card assigned keep their prefab names.
			if (!card)
			{
				continue;
			}
			// For card 7 in the album the icon becomes Card_7. A deck icon with m_Index 0 becomes
			// Slot_1. Any other view type, with m_Index 2, becomes PackCard_3.
			string name = icon.m_CardViewType == CCardDisplay.eCardViewType.ALBUM ? "Card_" + card.m_Achievement.m_Id
				: icon.m_CardViewType == CCardDisplay.eCardViewType.DECK ? "Slot_" + (icon.m_Index + 1)
				: "PackCard_" + (icon.m_Index + 1);
			icon.gameObject.name = name;
			icon.m_NewCard.gameObject.name = name + "_New";
			// The title is EMPTY for the empty-slot card. Otherwise it is the card's name when its
			// picture is enabled, and LOCKED when it is not.
			icon.transform.Find("Label").GetComponent<UILabel>().text = card.m_Type == CCard.eType.EMPTY_SLOT ? "EMPTY"
				: icon.m_CardImage.enabled ? card.m_CardName : "LOCKED";
		}
	}
}
