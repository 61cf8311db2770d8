// Stand-in for the Soomla store plug-in (Soomla.Store), the game's billing, which can't be had here:
// it reaches no store and answers unpaid. No purchase completes; only a test's own GiveItem call gives an item.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
    }

    public class PurchasableVirtualItem
    {
        public string ItemId;
    }

    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized;
        public static Action<PurchasableVirtualItem, string> OnItemPurchased;
    }

    public static class SoomlaStore
    {
        public static bool Initialized;

        public static void Initialize(IStoreAssets storeAssets)
        {
            Initialized = true;
            StoreEvents.OnSoomlaStoreInitialized?.Invoke();
        }
    }

    public static class StoreInventory
    {
        static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

        public static int GetItemBalance(string itemId) => balances.GetValueOrDefault(itemId);

        public static void GiveItem(string itemId, int amount) => balances[itemId] = GetItemBalance(itemId) + amount;

        public static void BuyItem(string itemId) => Console.WriteLine("store: " + itemId + " not bought (unpaid)");
    }
}
