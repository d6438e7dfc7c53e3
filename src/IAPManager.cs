/*
 * Connects the game to the Unibill store. It starts billing, buys items with real money or with
 * the coin balance, awards card packs, shows overlay popups and answers ownership queries.
 * Initialize must run after Awake, and the purchase callbacks are attached only after billing
 * reports success. Real-money purchases go through MakePurchase to Unibiller and come back through
 * the Billing_ handlers. Coin purchases are debited at once and then passed to the same completion
 * handler. Each handler finishes in TimedOff, which removes the current overlay and rebuilds the
 * registered store lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IAPManager : MonoBehaviour
{
				// Native popup - generic message box in the middle of the screen.
				public GameObject m_IAPOverlayScreen;
				public GameObject m_NoInternetOverlayScreen;
				/// <summary>
				/// These are the store lists that StoreInventoryRefresh rebuilds after each
				/// purchase callback; null slots are skipped.
				/// </summary>
				public CStoreBuilder[]  m_StoreInventory;
				/// <summary>
				/// Local purchase counts per id for in-game-currency items; when an id is present
				/// here, PurchaseCount uses this count instead of Unibiller's.
				/// </summary>
				private Dictionary <string, int> m_Purchases;
				private static IAPManager m_Instance;
				/// <summary>
				/// Set during a restore so that the next completed starter pack does not open the
				/// card popup; that completion clears the flag.
				/// </summary>
				private bool m_bRestoringPurchases;
				// IAPs
				public string[] m_CurrencyBundles;
				/// <summary>
				/// Runs parallel to m_CurrencyBundles: the credit at index i belongs to the bundle
				/// id at the same index.
				/// </summary>
				public int[] m_CurrencyCredits;
				public bool m_bRestoredTransactions;
				// Card Pack dialog
				public GameObject m_OverlayCardPack;
				public GameObject m_OverlayCardsStarterPack;
				public GameObject m_OverlayInsufficientFunds;
				public string m_CardPackId_Jade;
				public string m_CardPackId_Ruby;
				public string m_CardPackId_Diamond;
				private GameObject m_ScreenParent;
				/// <summary>
				/// Only the most recently created popup is tracked, so TimedOff destroys that one
				/// alone.
				/// </summary>
				private GameObject m_ActiveOverlay;
				public CInAppPurchase m_IAPTagSongPack01;
	
				public static IAPManager Instance {
								get {
												// m_Instance is set in Awake; reading Instance
												// before that logs an error and returns null.
												if (m_Instance == null) {
																Debug.LogError ("You must attach this script to a Monobehaviour. Also, don't call it from Awake");
												}
												return m_Instance;
								}
				}
	
				void Awake ()
				{
								Debug.Log ("IAPManager has awoken...");
								m_Instance = this;
								m_Purchases = new Dictionary<string, int> ();
				}

				// Use this for initialization
				void Start ()
				{
				}

				public void Initialize ()
				{
								// The ready handler is attached before Initialise so the result
								// callback cannot be missed.
								Unibiller.onBillerReady += Billing_OnInitialized;
								Unibiller.Initialise ();
					// Restoring needs a network connection; offline, billing still initialises but
					// nothing is restored.
					if(CTools.CheckForInternetConnection())
					{
						Unibiller.restoreTransactions ();
						RestorePurchases();
					}
				}
	
				public void Save ()
				{
								// Each local count is written to PlayerPrefs under its item id,
								// and Restore later reads these keys back.
								foreach (KeyValuePair<string,int> pair in m_Purchases) {
												PlayerPrefs.SetInt (pair.Key, pair.Value);
								}
				}
				// Re-do an in game purchase.
				public void Restore ()
				{
								string[] ItemArray = GameManager.Instance.m_CustomPlayer.m_PlayerCostumeIds;
								// Only costume ids that have a PlayerPrefs key are restored, and
								// each key found adds one to the local count whatever number was
								// saved.
								for (int i =0; i < ItemArray.Length; i++) {
												if (PlayerPrefs.HasKey (ItemArray [i])) {
																Debug.Log (ItemArray [i] + string.Empty + PlayerPrefs.GetInt (ItemArray [i], -1));
																RestoreIGCPurchase (ItemArray [i]);
												}
								}
								float IGC = (float)Unibiller.GetCurrencyBalance ("Boop Coin");
								CAnalytics.Instance.UserProperties ("$set", "igc", (int)IGC);
				}
	
				public void RestorePurchases ()
				{
						if(CTools.CheckForInternetConnection()){
								// Do we have a pack here?
								m_bRestoringPurchases = true; // Make sure you don't popup the card dialog when restoring in game purchases.
								Unibiller.restoreTransactions ();
								Restore ();
						}
						else {
							// Show network popup
					    SwitchOnNoInternetOverlay();
						}
				}
	
				private void SetupDelegateHandlers ()
				{
								// Setup the delegates
								Unibiller.onPurchaseComplete += Billing_OnPurchaseComplete;
								Unibiller.onPurchaseCancelled += Billing_OnPurchaseCancelled;
								Unibiller.onPurchaseFailed += Billing_OnPurchaseFailed;
								Unibiller.onPurchaseRefunded += Billing_OnPurchaseRefunded;
								Unibiller.onTransactionsRestored += Billing_OnTransactionsRestored;
								// Now that we know there is an IAP plugin preset the stat to the current value,
				                SetCurrencyStat();
				}
	
				private void SetCurrencyStat ()
				{
								CStats.SetValue (eKey.PERSIST_GAME_CURRENCY01, (float)Unibiller.GetCurrencyBalance ("Boop Coin"));
								CAnalytics.Instance.UserProperties ("$set", "igc", (int)Unibiller.GetCurrencyBalance ("Boop Coin"));
				}
	
				private bool IsGameCurrencyPurchase (string id)
				{
								if (id.Contains (".igc")) {
												return true;
								}
				
								return false;
				}
				
				public int GetGameCurrencyAmountFromId(string id)
				{
					// Returns -1 for ids without "BoopCoins", and 0 for coin ids not listed in
					// m_CurrencyBundles.
					if( !id.Contains("BoopCoins") )
					{
						return -1;
					}
					
					return GetCurrencyCredit( id );
				}
	
				private decimal GetInGameCurrencyItemCost (string id)
				{
								// The cost is the text after the last dot, parsed as a decimal, so
								// an id ending in ".250" costs 250. A non-numeric tail makes
								// decimal.Parse throw a FormatException.
								string amount = id.Substring (id.LastIndexOf (".") + 1);
								decimal amt = decimal.Parse (amount);
								return amt;
				}
	
				private void Billing_OnInitialized (UnibillState result)
				{
								Debug.Log ("Billing_OnInitialized:" + result);
								// The purchase, cancel, fail, refund and restore callbacks are
								// attached only for the two success states; after CRITICAL_ERROR
								// none of the other Billing_ handlers is attached.
								switch (result) {
								case UnibillState.SUCCESS:
												{
																SetupDelegateHandlers ();
												}
												break;
				
												// Call was successful but Unibill couldn't find some of the purchasable items in its inventory. Probably means something is misconfigured.
								case UnibillState.SUCCESS_WITH_ERRORS:
												{
																SetupDelegateHandlers ();
												}
												break;
				
												// A catastrophic initialization error occurred. No purchases are available.
								case UnibillState.CRITICAL_ERROR:
												break;
								}
				}

				public int GetCurrencyCredit (string id)
				{
								// Uses an exact match over the parallel arrays; an unlisted id
								// gets a credit of 0.
								for (int i = 0; i < m_CurrencyBundles.Length; i++) {
												if (m_CurrencyBundles [i].CompareTo (id) == 0) {
																return m_CurrencyCredits [i];
												}
								}
								return 0;
				}
	
				private void Billing_OnPurchaseComplete (PurchasableItem pItem)
				{
								MasterAudio.PlaySound("SFXPurchase");
								Debug.Log ("IAPManager::Billing_OnPurchaseComplete");
								SwitchOffPurchaseOverlay ();
								// Currency purchases, including the items MakeIGCPurchase builds,
								// get only the sound and the overlay removal here; no spend, coins
								// or card pack is handled for them.
								if (IsGameCurrencyPurchase (pItem.Id)) {
												// you don't want to report these.
								} else {
												decimal price = (decimal)0;
												string currency_type = "$";
												// With no localized price, the spend is recorded as
												// 1 in "$" and the ads setting is left unchanged.
												if (pItem.localizedPriceString == null) {
																price = (decimal)1;
												} else {
																// parse out the amount
																int amountIndex = pItem.localizedPriceString.IndexOfAny ("0123456789".ToCharArray ());
																currency_type = pItem.localizedPriceString.Substring (0, amountIndex);
																price = decimal.Parse (pItem.localizedPriceString.Substring (amountIndex));
																if (price > (decimal)0) {
																				CAds.Instance.m_bAdsDisabled = true;
																}
												}
												CAnalytics.Instance.RecordSpend (pItem.Id, currency_type, price);
												if (pItem.Id.Contains ("BoopCoins")) {// If we bought coins then add them to the total amount!
																// The coin amount comes from the parallel bundle
																// arrays; an unlisted bundle adds 0 coins.
																int iAmount = GetCurrencyCredit (pItem.Id);
																Debug.Log ("Current:" + (float)Unibiller.GetCurrencyBalance ("Boop Coin"));
																Debug.Log ("IAPManager::BoopCoins+=" + iAmount);
				
																AddGameCurrency (iAmount);
																CAnalytics.Instance.RecordEvent<string> ("purchase", "currency", pItem.Id);
												} else if (pItem.Id.Contains ("starterpack")) {
																// Don't trigger any card popups if we are restoring purchases.
																if (m_bRestoringPurchases) {
																				m_bRestoringPurchases = false;
																} else {
						// Create a new prize package - cards: either the users gets a new card or it will lead to a duplicate.
			            						OpenCardPackDialaog (pItem.Id, m_OverlayCardPack);
																}
												}
								}
				}
				
				private void Billing_OnPurchaseCancelled (PurchasableItem pItem)
				{
								Debug.Log ("IAPManager::Billing_OnPurchaseComplete");
								SwitchOffPurchaseOverlay ();
				}
	
				private void Billing_OnPurchaseFailed (PurchasableItem pItem)
				{
								Debug.Log ("IAPManager::Billing_OnPurchaseFailed");
								SwitchOffPurchaseOverlay ();
				}
	
				private void Billing_OnPurchaseRefunded (PurchasableItem pItem)
				{
								Debug.Log ("IAPManager::Billing_OnPurchaseComplete");
								SwitchOffPurchaseOverlay ();
				}
	
				private void Billing_OnTransactionsRestored (bool success)
				{
								Debug.Log ("IAPManager::Billing_OnPurchaseComplete");
								m_bRestoredTransactions = success; // Logic is run elsewhere
								SwitchOffPurchaseOverlay ();
				}
	
				private void SwitchOnPurchaseOverlay ()
				{
								if (m_IAPOverlayScreen) {
												MakeNewStorePopup (m_IAPOverlayScreen);
								}
				}
	
				private void SwitchOnNoInternetOverlay ()
				{
								if (m_NoInternetOverlayScreen) {
												MakeNewStorePopup (m_NoInternetOverlayScreen);
								}
				}
	
				private void SwitchOffPurchaseOverlay ()
				{
								// The coroutine is started by name, so renaming TimedOff would
								// stop this without a compile error. The overlay stays up for the
								// wait, and the lists refresh only afterwards.
								StartCoroutine ("TimedOff");// Fake;
				}

				private void StoreInventoryRefresh ()
				{
								for (int i=0; i<m_StoreInventory.Length; i++) {
												if (m_StoreInventory [i] != null) {
																m_StoreInventory [i].Refresh ();
												}
								}
				}

				IEnumerator TimedOff ()
				{
								yield return new WaitForSeconds (0.25f); // Fake a network wait period.
				
								if (m_IAPOverlayScreen) {
												Destroy (m_ActiveOverlay);
								}
				
				
								// Rebuilding every store list here is what makes a change in
								// ownership appear after a purchase, cancel, failure, refund or
								// restore.
								StoreInventoryRefresh ();
				}
	
				// DEBUG
				/// <summary>
				/// Reset the in app purchases.
				/// </summary>
				public void ResetIAP ()
				{
								Unibiller.clearTransactions ();// used for choosing manual refund in Google Play dev console
								// To reset the currency - drain the accounnt
								decimal amount = Unibiller.GetCurrencyBalance ("Boop Coin");
								Unibiller.DebitBalance ("Boop Coin", amount);
								SetCurrencyStat ();
								StoreInventoryRefresh ();
				}
	
				public int HowManyDoWeOwn (string id)
				{
								int purchased = 0;
				
								switch (id) {
								// The id "free" counts as one owned copy without checking any
								// purchase record.
								case "free":
												{
																purchased = 1;
												}
												break;
								default:
												{
																purchased = PurchaseCount (id);
												}
												break;
								}
				
								return purchased;
				}

				public bool DoWeOwnThisItem (string id)
				{
								bool owned = false;
				
								switch (id) {
								case "free":
												{
																owned = true;
												}
												break;
								default:
												{
																if (PurchaseCount (id) > 0) {
																				owned = true;
																}
												}
												break;
								}
				
								return owned;
				}

				private int PurchaseCount (string id)
				{
								int Count = 0;
				
								// A local count takes precedence even when Unibiller reports a
								// different number for the same id.
								if (m_Purchases.ContainsKey (id)) {
												Count = m_Purchases [id];
								} else {
												Count = Unibiller.GetPurchaseCount (id);
								}
				
								return Count;
				}
	
				/// <summary>
				/// Gets the in game currency purchase count.
				/// </summary>
				/// <returns>The purchase count.</returns>
				/// <param name="id">Identifier.</param>
				public int GetPurchaseCount (string id)
				{
								// Only in-game-currency ids check the local counts first; other
								// ids go straight to Unibiller.
								if (id.Contains (".igc")) {
												return PurchaseCount (id);
								}
				
								return Unibiller.GetPurchaseCount (id);
				}
				
				/// <summary>
				/// Restores the purchase.
				/// </summary>
				/// <param name="id">Identifier.</param>
				private void RestoreIGCPurchase (string id)
				{
								// Cloth items.
								if (m_Purchases.ContainsKey (id)) {
												// Adds one per call, and creates the entry with a
												// count of 1 when it is absent.
												m_Purchases [id]++;
								} else {// Packs - for this you want to wait until everything is restored, then run it's checks.
												m_Purchases.Add (id, 1);
								}
				}
	
				/// <summary>
				/// Attempt a purchase.  Experimental
				/// </summary>
				/// <param name="id">Identifier.</param>
				private void MakeIGCPurchase (string id)
				{
								if (m_Purchases.ContainsKey (id)) {
												m_Purchases [id]++;
								} else {
												m_Purchases.Add (id, 1);
								}
				
								// For fake purchases fake the package
								PurchasableItem pkg = new PurchasableItem ();
								pkg.Id = id;
								Billing_OnPurchaseComplete (pkg);
				}
				
				private void MakePurchase (string id)
				{
								// Fake package - everything except for the id will return null.
								PurchasableItem pkg = new PurchasableItem ();
								pkg.Id = id;
								// The result comes back later through the Unibiller callbacks
								// attached in SetupDelegateHandlers, not as a return value.
								Unibiller.initiatePurchase (id);
				}
	
				public bool OpenCardPackDialaog (string id, GameObject pPanel)
				{
								// Returns true only when the id matches one of the three
								// configured pack ids or the fixed starter pack id. Each match
								// awards cards, writes the popup's text stats and opens a prize
								// popup.
								bool bIsCardPackId = true;
								if (id.CompareTo (m_CardPackId_Jade) == 0) {
												CAnalytics.Instance.RecordEvent<string> ("purchase", "cardpack", id);
												CCardManager.Instance.BronzeCardSetAward ();// Just give em a card set
												CStats.SetValue (eKey.UI_StoreStringStat01, "JADE CARD PACK");
												CStats.SetValue (eKey.UI_StoreStringStat04, "ADD TO ALBUM");
												CStats.SetValue (eKey.UI_StoreStringStat03, "jade-pack");
												CPrizeManager.Instance.MakeNewPrizePopup (pPanel);
								} else if (id.CompareTo (m_CardPackId_Ruby) == 0) {
												CAnalytics.Instance.RecordEvent<string> ("purchase", "cardpack", id);
												CCardManager.Instance.SilverCardSetAward ();
												CStats.SetValue (eKey.UI_StoreStringStat01, "RUBY CARD PACK");
												CStats.SetValue (eKey.UI_StoreStringStat04, "ADD TO ALBUM");
												CStats.SetValue (eKey.UI_StoreStringStat03, "ruby-pack");
												CPrizeManager.Instance.MakeNewPrizePopup (pPanel);
								} else if (id.CompareTo (m_CardPackId_Diamond) == 0) {
												CAnalytics.Instance.RecordEvent<string> ("purchase", "cardpack", id);
												CCardManager.Instance.GoldCardSetAward ();
												CStats.SetValue (eKey.UI_StoreStringStat01, "DIAMOND CARD PACK");
												CStats.SetValue (eKey.UI_StoreStringStat04, "ADD TO ALBUM");
												CStats.SetValue (eKey.UI_StoreStringStat03, "diamond-pack");
												CPrizeManager.Instance.MakeNewPrizePopup (pPanel);
								} else if (id.CompareTo ("com.melvarel.bbdc.cardpack.starterpack") == 0) {
												CAnalytics.Instance.RecordEvent<string> ("purchase", "starterpack", id);
												CCardManager.Instance.StarterPackCards ();
												CStats.SetValue (eKey.UI_StoreStringStat01, "STARTER CARD PACK");
												CStats.SetValue (eKey.UI_StoreStringStat04, "ADD TO ALBUM");
												CStats.SetValue (eKey.UI_StoreStringStat03, "starter-pack");
												// The starter pack opens its own overlay instead of
												// pPanel.
												CPrizeManager.Instance.MakeNewPrizePopup (m_OverlayCardsStarterPack); // One time IAP starter pack popup
								} else {// let's not ask for another purchase.
												bIsCardPackId = false;
								}
				
				
								return bIsCardPackId;	
				}
				
				/// <summary>
				/// Purchases the item.
				/// </summary>
				/// <param name="id">Identifier.</param>
				public void PurchaseItem (string id)
				{
								// Currency ids (those containing ".igc") are paid from the coin
								// balance here; all other ids go to the store and need a network
								// connection.
								if (IsGameCurrencyPurchase (id)) {
												decimal cost = GetInGameCurrencyItemCost (id);
												// For example, a cost of 250 with a balance of 200
												// fails this check and shows the insufficient-funds
												// popup; with a balance of 300, 250 is debited and
												// 50 remains.
												if (cost <= Unibiller.GetCurrencyBalance ("Boop Coin")) {
																if( Unibiller.DebitBalance( "Boop Coin", cost) )
																{
																	CAnalytics.Instance.UserProperties( "$add", "igc_spend", (int)cost );
																	
																	if(id.Contains( "clothing"))
																	{
																		CAnalytics.Instance.RecordEvent<string>( "purchase", "clothing", id );
																		CStats.Add( eKey.COUNT_ClothingPurchaseCount, 1 );
																	}
																	
																	CStats.Add( eKey.COUNT_CoinsSpent, (float)cost );
																	
																	SetCurrencyStat();
																	// Card packs bought with coins open their popup
																	// directly and skip both the overlay and the local
																	// count. Anything else shows the overlay and records
																	// a local purchase, whose completion removes the
																	// overlay again.
																	if(OpenCardPackDialaog( id, m_OverlayCardPack ))
																	{
																		MasterAudio.PlaySound("SFXPurchase");
																	}
																	else
																	{
																		SwitchOnPurchaseOverlay();
																		MakeIGCPurchase (id);
																	}
																}
												} else {
																// Insufficient Funds
																// Show dialog
																if (m_OverlayInsufficientFunds) {
																				MakeNewStorePopup (m_OverlayInsufficientFunds);
																}
												
																Debug.Log ("INSUFFICIENT FUNDS! You only have " + Unibiller.GetCurrencyBalance ("Boop Coin"));
												}
								} else {
										if(CTools.CheckForInternetConnection())
										{
											SwitchOnPurchaseOverlay();
											MakePurchase(id);
										}
										else
										{
											SwitchOnNoInternetOverlay();
										}
								}
				}
	
				/// <summary>
				/// Add 
				/// </summary>
				/// <param name="amount">Amount.</param>
				public float AddGameCurrency (float amount)
				{
								Debug.Log ("IAPManager.AddGameCurrency:" + amount);
								Debug.Log ("B4:" + (float)Unibiller.GetCurrencyBalance ("Boop Coin"));
								// The balance is credited first, so SetCurrencyStat and the
								// returned total both read the new value.
								Unibiller.CreditBalance ("Boop Coin", (decimal)amount);
								SetCurrencyStat ();
								float FinalTotal = (float)Unibiller.GetCurrencyBalance ("Boop Coin");
								Debug.Log ("AFTER:" + (float)Unibiller.GetCurrencyBalance ("Boop Coin"));
								// Awards XP equal to the credited amount.
								CXPManager.Instance.AddXP (amount); // Equivalent XP
								return FinalTotal;
				
				}
	
				public void MakeNewStorePopup (GameObject pOverlay)
				{
								// The parent is looked up by name on every call; the popup is then
								// given a local scale of one after reparenting and is activated.
								m_ScreenParent = GameObject.Find ("Panel_Overlay");
				
								// Create new overlay.
								m_ActiveOverlay = GameObject.Instantiate (pOverlay) as GameObject;
								m_ActiveOverlay.transform.parent = m_ScreenParent.transform;
								m_ActiveOverlay.transform.localScale = Vector3.one;
								NGUITools.SetActive (m_ActiveOverlay, true);
				}
				
				public bool PurchaseSongPack ()
				{
								if (m_IAPTagSongPack01) {
												// Ownership is checked again as soon as PurchaseItem
												// returns; for store purchases that finish through
												// the Billing_ callbacks, the result reflects only
												// what has been recorded by then.
												if (!DoWeOwnThisItem (m_IAPTagSongPack01.m_Identifier)) {
																Instance.PurchaseItem (m_IAPTagSongPack01.m_Identifier);
																return DoWeOwnThisItem (m_IAPTagSongPack01.m_Identifier);
												} else {
																return true;
												}
								}
								return false;
				}
}
