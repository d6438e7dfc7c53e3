// The store (SCREEN_Store: card packs, clothing and coin tabs listing the Unibill inventory of
// data/store/inventory.json), the store and prize popups, the costumes, and the scratch-card screen
// (SCREEN_Scratchcard) that queues and collects prizes through CPrizeManager.
using System;
using System.Linq;
using UnityEngine;

public partial class Scene
{
	// Ids of data/store/inventory.json
	static readonly string[] s_OutfitIds = { "game.clothing.outfit01.igc.250", "game.clothing.outfit02.igc.750", "game.clothing.outfit03.igc.1500" };
	static readonly string[] s_PackIds = { "game.cardpack.starterpack", "game.cardpack.jade.igc.500", "game.cardpack.ruby.igc.1500", "game.cardpack.diamond.igc.3000" };
	static readonly string[] s_CoinIds = { "game.BoopCoins.small", "game.BoopCoins.medium", "game.BoopCoins.large" };
	const string s_SongPackId = "game.songpack01";

	void BuildStore()
	{
		IAPManager iap = m_GameManagerObj.GetComponent<IAPManager>();
		iap.m_IAPOverlayScreen = Popup("Panel_PurchaseWait", "PLEASE WAIT", 0);
		iap.m_NoInternetOverlayScreen = Popup("Panel_NoInternet", "NO INTERNET CONNECTION", 3);
		iap.m_OverlayInsufficientFunds = Popup("Panel_InsufficientFunds", "NOT ENOUGH COINS", 3);
		GameObject pack = PackPopup("Panel_CardPack");
		iap.m_OverlayCardPack = pack;
		iap.m_OverlayCardsStarterPack = PackPopup("Panel_StarterPack");
		iap.m_CurrencyBundles = s_CoinIds;
		iap.m_CurrencyCredits = new[] { 1000, 5000, 50000 };
		iap.m_CardPackId_Jade = s_PackIds[1];
		iap.m_CardPackId_Ruby = s_PackIds[2];
		iap.m_CardPackId_Diamond = s_PackIds[3];

		GameObject screen = Screen("SCREEN_Store", m_UI);
		Add<CMenuScreenBuilder>(screen).m_ScreenDisplayName = "STORE";
		Add<HostStoreRows>(screen);
		AddBackButton(screen);
		Button("Button_Store", m_ScreenMain, "STORE", () => MenuManager.Instance.NavigateTo(screen, m_ScreenMain));
		GameObject content = Obj("Content", screen);
		iap.m_StoreInventory = new[]
		{
			StoreTab("Packs", screen, content, CStoreBuilder.eFilter.GAME_CARD_PACKS, eStoreItem.CARD_PACK),
			StoreTab("Clothing", screen, content, CStoreBuilder.eFilter.GAME_CLOTHING, eStoreItem.CLOTHING),
			StoreTab("Coins", screen, content, CStoreBuilder.eFilter.GAME_BOOP_COINS, eStoreItem.COINS),
		};
		iap.m_StoreInventory[0].m_IAPNames = s_PackIds;
		iap.m_StoreInventory[0].m_SpriteNames = new[] { "pack_starter", "pack_jade", "pack_ruby", "pack_diamond" };
		iap.m_StoreInventory[0].m_TabCtrlLink.startsActive = true;
		iap.m_StoreInventory[1].gameObject.SetActive(false);
		iap.m_StoreInventory[2].gameObject.SetActive(false);
		GameEvent(Button("Button_ResetIAP", screen, "DEBUG: RESET IAP"), CGameEvents.eType.DEBUG_RESET_IAP);

		// Costumes: previewed on the store's stage; CPlayerConfig puts the chosen one on the dancer
		CPlayerStoreOutfits outfits = m_GameManagerObj.GetComponent<CPlayerStoreOutfits>();
		outfits.m_PlayerCostumeIds = s_OutfitIds;
		outfits.m_PreviewAnchor = Obj("PreviewStage", content);
		for (int i = 0; i < s_OutfitIds.Length; i++)
		{
			GameObject costume = Prefab("Costume_Outfit0" + (i + 1));
			Add<Animator>(costume);
			Label("Label", costume, "OUTFIT " + (i + 1));
			Resources.HostRegister(outfits.GetCostumePrefab(s_OutfitIds[i]), costume);
		}

		BuildPrizes(pack);
	}

	/// <summary>
	/// A tab (UIToggle Tab_Store...) and the list it shows (CStoreBuilder Store_...), one row per
	/// matching item, from the row prefab of that kind.
	/// </summary>
	CStoreBuilder StoreTab(string name, GameObject screen, GameObject content, CStoreBuilder.eFilter filter, eStoreItem kind)
	{
		GameObject tabObj = Obj("Tab_Store" + name, screen);
		Add<UISprite>(tabObj);
		Add<BoxCollider>(tabObj);
		Label("Label", tabObj, name.ToUpperInvariant());
		UIToggle tab = Add<UIToggle>(tabObj);
		tab.group = 8;

		GameObject list = Obj("Store_" + name, content);
		Add<UIScrollView>(list);
		CStoreBuilder builder = Add<CStoreBuilder>(list);
		builder.m_IAPFilter = filter;
		builder.m_ParentContainer = Obj("Grid", list).transform;
		Add<UIGrid>(builder.m_ParentContainer.gameObject);
		builder.m_TabCtrlLink = tab;
		// The tab shows its list (NGUI's toggled objects)
		EventDelegate.Add(tab.onChange, () => list.SetActive(tab.value));

		GameObject row = builder.m_ItemPrefab = Prefab("StoreRow_" + name);
		Add<UIDragScrollView>(row);
		CStoreItem item = Add<CStoreItem>(row);
		item.m_Type = kind;
		item.m_Description = Label("Label_Description", row, "");
		item.m_Cost = Label("Label_Cost", row, "");
		item.m_CurrencyLogo = Add<UISprite>(Obj("Sprite_Coin", row));
		item.m_ItemIcon = Add<UISprite>(Obj("Sprite_Icon", row));
		item.m_ExtraInfo = Label("Label_Extra", row, "");
		GameObject buy = Button("Button_Buy", row, "BUY");
		Add<CStoreItemButton>(buy);
		item.m_Button = buy.GetComponent<UIButton>();
		if (kind == eStoreItem.CLOTHING)
		{
			GameObject equip = Button("Button_Equip", row, "EQUIP");
			Add<CStoreItemButton>(equip);
			equip.SetActive(false);
			item.m_Bought = equip.GetComponent<UIButton>();
			GameObject equipped = Button("Button_Equipped", row, "EQUIPPED");
			equipped.SetActive(false);
			item.m_Remove = equipped.GetComponent<UIButton>();
			MessageButton("Button_Preview", row, "PREVIEW", row, "PreviewItem");
		}
		return builder;
	}

	/// <summary>
	/// A store message under Panel_Overlay; with a lifetime it goes by itself (CNotification).
	/// </summary>
	GameObject Popup(string name, string text, float lifetime)
	{
		GameObject go = Prefab(name);
		Add<UIPanel>(go);
		Label("Label_Message", go, text);
		if (lifetime > 0)
		{
			Add<CNotification>(go).m_Lifetime = lifetime;
		}
		return go;
	}

	/// <summary>
	/// A prize popup (CPrizeCollection): heading and name from the store text stats, and the button
	/// that goes on to the next prize.
	/// </summary>
	GameObject PrizePopup(string name, string button = "COLLECT")
	{
		GameObject go = Prefab(name);
		Add<UIPanel>(go);
		Add<CPrizeCollection>(go);
		StatLabel("Label_PrizeHeading", go, eKey.UI_StoreStringStat02, eSTAT_TYPES.STRING, "");
		StatLabel("Label_PrizeName", go, eKey.UI_StoreStringStat01, eSTAT_TYPES.STRING, "");
		MessageButton("Button_Collect", go, button, go, "ShowNextNotification");
		return go;
	}

	/// <summary>
	/// A popup showing the cards of CCardManager.m_PurchasedCardPack as PackCard_1, 2, 3; without a
	/// button caption the button reads the store text stat (ADD TO ALBUM).
	/// </summary>
	GameObject PackPopup(string name, string button = null)
	{
		GameObject go = PrizePopup(name, button ?? "");
		Add<HostCardIcons>(go);
		Collection("PackCards", go, m_PackCardIcon, null);
		if (button != null)
		{
			return go;
		}
		CStatReference caption = Add<CStatReference>(go.transform.Find("Button_Collect").Find("Label").gameObject);
		caption.m_ReferenceStatName = eKey.UI_StoreStringStat04;
		caption.m_Type = eSTAT_TYPES.STRING;
		return go;
	}

	void BuildPrizes(GameObject packPopup)
	{
		CPrizeManager prizes = m_GameManagerObj.GetComponent<CPrizeManager>();
		prizes.m_CashPrizePanelOverlay = PrizePopup("Panel_PrizeCash");
		StatLabel("Label_PrizeAmount", prizes.m_CashPrizePanelOverlay, eKey.ROULETTE_CURRENCY_AWARD, eSTAT_TYPES.INTEGER, "+");
		prizes.m_CardPrizePanelOverlay = PackPopup("Panel_PrizeCard", "COLLECT");
		prizes.m_CardPackPrizePanelOverlay = packPopup;
		prizes.m_CardDeckPrizePanelOverlay = PrizePopup("Panel_PrizeDeck");
		string[] tiers = { "Bronze", "Silver", "Gold" };
		prizes.m_ScratchCardsPrizePanelOverlay = new GameObject[tiers.Length];
		for (int i = 0; i < tiers.Length; i++)
		{
			GameObject go = prizes.m_ScratchCardsPrizePanelOverlay[i] = PrizePopup("Panel_PrizeScratch" + tiers[i], "LATER");
			Label("Label_Tier", go, tiers[i].ToUpperInvariant() + " SCRATCH CARD");
			MessageButton("Button_ScratchNow", go, "SCRATCH NOW", go, "ScratchCardPrize");
		}

		// The scratch card: each scratch reveals the prize chosen in Popup_Prize; a bust loses them all
		GameObject screen = Screen("SCREEN_Scratchcard", m_UI);
		Add<CMenuScreenBuilder>(screen).m_ScreenDisplayName = "SCRATCH CARD";
		AddBackButton(screen);
		Button("Button_Scratchcard", m_ScreenMain, "SCRATCH CARD", () => MenuManager.Instance.NavigateTo(screen, m_ScreenMain));
		UIPopupList choice = Add<UIPopupList>(Obj("Popup_Prize", screen));
		choice.items = Enum.GetNames(typeof(ePrize)).ToList();
		Button("Button_Scratch", screen, "SCRATCH", () =>
		{
			ePrize prize;
			if (Enum.TryParse(choice.value, out prize))
			{
				CPrizeManager.Instance.AddPrize(prize);
			}
		});
		Button("Button_Bust", screen, "BUST", () => CPrizeManager.Instance.DiscardPrizes());
		Button("Button_CollectPrizes", screen, "COLLECT", () => CPrizeManager.Instance.CollectPrizes());
		m_LevelScreens["MenusScratchcard"] = new[] { screen, m_MenuHeader };
	}
}

/// <summary>
/// Names the store's rows as a player calls them, by item id: Item_ID, its labels Description_ID,
/// Cost_ID and Extra_ID, and its buttons Buy_ID, Equip_ID, Equipped_ID and Preview_ID.
/// </summary>
public class HostStoreRows : MonoBehaviour
{
	void LateUpdate()
	{
		foreach (CStoreItem row in GetComponentsInChildren<CStoreItem>())
		{
			if (string.IsNullOrEmpty(row.m_Id))
			{
				continue;
			}
			row.gameObject.name = "Item_" + row.m_Id;
			row.m_Button.gameObject.name = "Buy_" + row.m_Id;
			row.m_Description.gameObject.name = "Description_" + row.m_Id;
			row.m_Cost.gameObject.name = "Cost_" + row.m_Id;
			row.m_ExtraInfo.gameObject.name = "Extra_" + row.m_Id;
			if (row.m_Bought)
			{
				row.m_Bought.gameObject.name = "Equip_" + row.m_Id;
				row.m_Remove.gameObject.name = "Equipped_" + row.m_Id;
				foreach (HostButtonMessage preview in row.GetComponentsInChildren<HostButtonMessage>(true))
				{
					preview.gameObject.name = "Preview_" + row.m_Id;
				}
			}
		}
	}
}
