// Stand-in for the Soomla store (a billing service, not rebuilt): balances are kept in PlayerPrefs,
// and a purchase is never paid here, so BuyItem credits nothing.
using System;
using UnityEngine;

namespace Soomla.Store
{
	public static class StoreInventory
	{
		static string Key(string itemId)
		{
			if (string.IsNullOrEmpty(itemId))
				throw new ArgumentException("No store item with the ID '" + itemId + "'");
			return "Store." + itemId;
		}

		public static int GetItemBalance(string itemId)
		{
			return PlayerPrefs.GetInt(Key(itemId), 0);
		}

		public static void GiveItem(string itemId, int amount)
		{
			PlayerPrefs.SetInt(Key(itemId), GetItemBalance(itemId) + amount);
			PlayerPrefs.Save();
		}

		public static void TakeItem(string itemId, int amount)
		{
			GiveItem(itemId, -Math.Min(amount, GetItemBalance(itemId)));
		}

		public static void BuyItem(string itemId)
		{
			Debug.Log("Store: purchase of " + Key(itemId) + " not paid");
		}
	}
}
