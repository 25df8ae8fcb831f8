/*
 * A lazily created singleton that caches item balances from the Soomla store inventory, one per
 * ShopID, and wraps buying, taking and giving items. Store item IDs are the ShopID names as
 * strings. Store exceptions are logged and turned into false or a zero balance instead of
 * propagating, except in GetQuantityFromShop.
 */
using System;
using UnityEngine;
using Soomla.Store;

[Serializable]
public class ShopManager
{
	/// <summary>
	/// Must match the number of ShopID values, because it sizes the cache and bounds LoadItems; the
	/// enum has nine.
	/// </summary>
	[NonSerialized]
	public const int ShopIDCount = 9;
	
	[NonSerialized]
	private static ShopManager instance;

	[Serializable]
	public enum ShopID
	{
        BasicMissions,
        BonusMissions,
        BasicPlanes,
        SkinsHalberstadt,
        SkinsAgo,
        SkinsPfalz,
        SkinsAlbatros,
        SkinsFokker,
		RespawnLives
	}

	/// <summary>
	/// Cached balances indexed by the ShopID integer value; LoadItems fills them and
	/// GetQuantityFromShop refreshes one item at a time.
	/// </summary>
	private int[] items;

	public ShopManager()
	{
		items = new int[ShopIDCount];
		LoadItems();
	}

	/// <summary>
	/// The first call builds the instance and loads every balance from the store.
	/// </summary>
	public static ShopManager Instance()
	{
		if (instance == null)
			instance = new ShopManager();
		return instance;
	}

	public virtual void LoadItems()
	{
		int i = 0;
		
		for (int length = ShopIDCount; i < length; i++)
		{
			// The enum name is used as the store item ID; for example, index 8 gives
			// "RespawnLives".
			ShopID shopID = (ShopID)i;
			try
			{
				items[i] = StoreInventory.GetItemBalance(shopID.ToString());
			}
			catch (Exception throwable)
			{
				Debug.LogException(throwable);
				// A failed lookup leaves that item at zero, which IsUnlocked reads as locked.
				items[i] = 0;
			}
		}
	}

	public virtual bool IsUnlocked(ShopID shopId)
	{
		return GetQuantity(shopId) > 0;
	}

	/// <summary>
	/// Both mission kinds and BasicPlanes always report 1 regardless of the store, so they count as
	/// unlocked. Other IDs return the cached balance, which may be stale until LoadItems or
	/// GetQuantityFromShop runs again.
	/// </summary>
	public virtual int GetQuantity(ShopID shopId)
	{
		switch (shopId)
		{
		default:
			if (shopId == ShopID.BasicPlanes)
			{
				return 1;
			}
			return items[(int)shopId];
		case ShopID.BasicMissions:
		case ShopID.BonusMissions:
			return 1;
		}
	}

	public virtual int GetQuantityFromShop(ShopID shopId)
	{
		items[(int)shopId] = StoreInventory.GetItemBalance(shopId.ToString());
		return GetQuantity(shopId);
	}

	/// <summary>
	/// Returns false without buying if the item is already unlocked. True only means BuyItem did
	/// not throw, and the cache is not updated here.
	/// </summary>
	public virtual bool Unlock(ShopID shopId)
	{
		if (IsUnlocked(shopId))
		{
			return false;
		}
		try
		{
			StoreInventory.BuyItem(shopId.ToString());
			return true;
		}
		catch (Exception throwable)
		{
			Debug.LogException(throwable);
			return false;
		}
	}

	/// <summary>
	/// Takes a raw store item ID rather than a ShopID, and passes the string straight to the store.
	/// </summary>
	public virtual bool Buy(string shopId)
	{
		try
		{
			StoreInventory.BuyItem(shopId);
			return true;
		}
		catch (Exception throwable)
		{
			Debug.LogException(throwable);
			return false;
		}
	}

    /// <summary>
    /// Removes one unit from the store; the cached balance is left unchanged.
    /// </summary>
    public virtual bool Take(ShopID shopId)
    {
        try
        {
            StoreInventory.TakeItem(shopId.ToString(), 1);
            return true;
        }catch(Exception throwable)
        {
            Debug.LogException(throwable);
            return false;
        }
    }

    public virtual bool Give(ShopID shopId, int count)
    {
        try
        {
            StoreInventory.GiveItem(shopId.ToString(), count);
            return true;
        }
        catch (Exception throwable)
        {
            Debug.LogException(throwable);
            return false;
        }
    }
}
