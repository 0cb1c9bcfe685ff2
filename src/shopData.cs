/*
 * Keeps a static table of shop items keyed by ItemKind, each with a name, coin price and
 * real-money price. load() fills it from three built-in defaults. loadFromJson instead reads the
 * "data/item_list_0" text resource and writes one entry per element of its item_list array,
 * falling back to the defaults when the resource is missing or empty. getItem returns null for any
 * kind not yet in the table, so the table has to be loaded before lookups.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItem
{
	public string name;
	public ItemKind itemNo;
	public int coinPrice;
	public int moneyPrice;

	public ShopItem( string name_, ItemKind ik_, int cp_, int mp_ )
	{
		name = name_;
		itemNo = ik_;
		coinPrice = cp_;
		moneyPrice = mp_;
	}
}

public class ShopData
{
	const string saveFileName = "item_list_0";
	const string saveFilePathName = "data/item_list_0";
	
	/// <summary>
	/// Shared by every caller and filled only through setItem.
	/// </summary>
	static Dictionary<ItemKind, ShopItem> itemDict = new Dictionary<ItemKind, ShopItem>();

	public static ShopItem getItem( ItemKind it_ )
	{
		if( itemDict.ContainsKey( it_ ) )
		{
			return itemDict[it_];
		}

		return null;
	}
	
	static void setItem( string name_, ItemKind it_, int cp_, int mp_ )
	{
		// A kind already present is replaced, so for duplicates the last write wins.
		if( itemDict.ContainsKey( it_ ) )
		{
			itemDict[it_] = new ShopItem( name_, it_, cp_, mp_ );
		}
		else
		{
			itemDict.Add( it_, new ShopItem( name_, it_, cp_, mp_ ) );
		}			
	}
	
	public static void resetDefault()
	{
		setItem( "WHIP", ItemKind.Whip, 10, 100 );
		setItem( "CONTINUE", ItemKind.Continue, 20, 100 );
		setItem( "PKG1", ItemKind.Package1, -1, 200 );
	}
	
	public static void save()
	{
	}
	
	public static void load()
	{
		resetDefault();
	}
	
	static void loadFromJson( string filenameWithoutPath_ )
	{
		string jsonStr = string.Empty;

		TextAsset ta = Resources.Load( saveFilePathName ) as TextAsset;
		if( ta == null )
		{
			Debug.LogWarning( "ShopData loadFromJson failed - 1 - reset to default" );
			resetDefault();
			return;
		}

		jsonStr = ta.text;
		
		if( jsonStr == null || jsonStr.Length <= 0 )
		{
			Debug.LogWarning( "ShopData loadFromJson failed - 2 - reset to default" );
			resetDefault();
			return;
		}

		JSONObject jo4 = new JSONObject( jsonStr );
		if( jo4 == null )
		{
			resetDefault();
			return;
		}

		JSONObject jslist = jo4[ "item_list" ];
		for( int i = 0 ; i < jslist.list.Count ; i++ )
		{
			JSONObject jsdata = jslist.list[i];
			
			// Fields missing from an entry keep these starting values: number 0, empty name, coin
			// price -1 and real price 0.
			int itemNo = 0;
			string itemName = string.Empty;
			int tmpCPrice = -1;
			int tmpMPrice = 0;
            
			jsdata.GetField( ref itemNo, "no", null );
			jsdata.GetField( ref itemName, "name", null );
			jsdata.GetField( ref tmpCPrice, "coin_price", null );
			jsdata.GetField( ref tmpMPrice, "real_price", null );
            
			// Copy the data to inner data
			setItem( itemName, (ItemKind)itemNo, tmpCPrice, tmpMPrice );
		}
	}
	
	static void saveToJson( string filenameWithoutPath_ )
	{
	}
}
