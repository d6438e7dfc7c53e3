// Stand-in for the Unibill plug-in's static Unibiller: the inventory, read from
// data/store/inventory.json, and the virtual currencies, kept in PlayerPrefs. There is no store
// here, so it answers unpaid: a purchase never completes and every purchase count stays 0.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;
	// Never raised here: nothing is ever paid, cancelled by the player or refunded.
#pragma warning disable CS0067
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseRefunded;
#pragma warning restore CS0067

	static PurchasableItem[] s_Items;
	static string s_LoadedFrom;

	static string InventoryFile
	{
		get
		{
			string data = Path.GetDirectoryName( Application.streamingAssetsPath.TrimEnd( '/', '\\' ) );
			return Path.Combine( data, "store", "inventory.json" );
		}
	}

	/// <summary>Every item of the inventory (empty when it cannot be read).</summary>
	public static PurchasableItem[] AllPurchasableItems
	{
		get
		{
			LoadInventory();
			return s_Items ?? new PurchasableItem[0];
		}
	}

	public static void Initialise()
	{
		s_LoadedFrom = null;
		UnibillState state = LoadInventory() ? UnibillState.SUCCESS : UnibillState.CRITICAL_ERROR;
		Debug.Log( "Unibill: initialised, " + AllPurchasableItems.Length + " items, " + state );
		if( onBillerReady != null )
		{
			onBillerReady( state );
		}
	}

	/// <summary>No store is reachable, so the purchase is reported failed.</summary>
	public static void initiatePurchase( string id )
	{
		PurchasableItem item = Array.Find( AllPurchasableItems, i => i.Id == id );
		if( item == null )
		{
			item = new PurchasableItem();
			item.Id = id;
		}
		Debug.Log( "Unibill: purchase of " + id + " failed: no store" );
		if( onPurchaseFailed != null )
		{
			onPurchaseFailed( item );
		}
	}

	/// <summary>Nothing was ever bought, so nothing comes back; the restore still succeeds.</summary>
	public static void restoreTransactions()
	{
		Debug.Log( "Unibill: transactions restored (none)" );
		if( onTransactionsRestored != null )
		{
			onTransactionsRestored( true );
		}
	}

	public static void clearTransactions()
	{
		Debug.Log( "Unibill: transactions cleared" );
	}

	public static int GetPurchaseCount( string id )
	{
		return 0;
	}

	public static decimal GetCurrencyBalance( string currencyId )
	{
		string text = PlayerPrefs.GetString( CurrencyKey( currencyId ), "0" );
		decimal balance;
		return decimal.TryParse( text, NumberStyles.Number, CultureInfo.InvariantCulture, out balance ) ? balance : 0m;
	}

	public static void CreditBalance( string currencyId, decimal amount )
	{
		if( amount < 0m )
		{
			Debug.LogError( "Unibill: cannot credit a negative amount " + amount );
			return;
		}
		SetBalance( currencyId, GetCurrencyBalance( currencyId ) + amount );
	}

	/// <summary>Refuses (false) an amount that would take the balance below zero.</summary>
	public static bool DebitBalance( string currencyId, decimal amount )
	{
		decimal balance = GetCurrencyBalance( currencyId );
		if( amount < 0m || amount > balance )
		{
			return false;
		}
		SetBalance( currencyId, balance - amount );
		return true;
	}

	static string CurrencyKey( string currencyId )
	{
		return "Unibill.currency." + currencyId;
	}

	static void SetBalance( string currencyId, decimal balance )
	{
		PlayerPrefs.SetString( CurrencyKey( currencyId ), balance.ToString( CultureInfo.InvariantCulture ) );
		PlayerPrefs.Save();
	}

	/// <summary>Reads {"items":[{"id","name","description","price","type"}]}; false when it cannot.</summary>
	static bool LoadInventory()
	{
		string file = InventoryFile;
		if( file == s_LoadedFrom )
		{
			return s_Items != null;
		}
		s_LoadedFrom = file;
		s_Items = null;
		try
		{
			using( JsonDocument doc = JsonDocument.Parse( File.ReadAllText( file ) ) )
			{
				List<PurchasableItem> items = new List<PurchasableItem>();
				foreach( JsonElement e in doc.RootElement.GetProperty( "items" ).EnumerateArray() )
				{
					PurchasableItem item = new PurchasableItem();
					item.Id = e.GetProperty( "id" ).GetString();
					item.name = Text( e, "name" );
					item.description = Text( e, "description" );
					item.localizedPriceString = Text( e, "price" );
					string type = Text( e, "type" );
					item.PurchaseType = type == null ? PurchaseType.Consumable : (PurchaseType)Enum.Parse( typeof( PurchaseType ), type );
					items.Add( item );
				}
				s_Items = items.ToArray();
			}
			return true;
		}
		catch( Exception e )
		{
			Debug.LogError( "Unibill: cannot read the inventory " + file + ": " + e.Message );
			return false;
		}
	}

	static string Text( JsonElement e, string name )
	{
		JsonElement value;
		return e.TryGetProperty( name, out value ) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
	}
}
