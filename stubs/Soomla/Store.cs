// Stands in for the Soomla Store plugin's services: SoomlaStore (start, refresh, restore), StoreInfo
// (the registered catalogue), StoreInventory (balances), StoreEvents, and Billing, the app store
// stand-in that answers every market purchase unpaid unless a test sets Pays.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    // Plain delegate fields, as the game both adds handlers and assigns one with '='.
    public static class StoreEvents
    {
        public const int ERROR_INSUFFICIENT_FUNDS = 1;

        public static Action OnSoomlaStoreInitialized;
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
        public static Action<VirtualItem, string> OnItemPurchased;
        public static Action<VirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static Action<List<MarketItem>> OnMarketItemsRefreshFinished;
        public static Action OnRestoreTransactionsStarted;
        public static Action<bool> OnRestoreTransactionsFinished;
        public static Action<int> OnUnexpectedStoreError;
    }

    public static class StoreInfo
    {
        public static List<VirtualCurrency> Currencies = new List<VirtualCurrency>();
        static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

        internal static void SetStoreAssets(IStoreAssets assets)
        {
            Currencies = new List<VirtualCurrency>(assets.GetCurrencies());
            items.Clear();
            foreach (VirtualCurrency item in assets.GetCurrencies()) items[item.ItemId] = item;
            foreach (VirtualGood item in assets.GetGoods()) items[item.ItemId] = item;
            foreach (VirtualCurrencyPack item in assets.GetCurrencyPacks()) items[item.ItemId] = item;
        }

        internal static VirtualItem GetItemByItemId(string itemId)
        {
            VirtualItem item;
            if (!items.TryGetValue(itemId, out item))
                throw new KeyNotFoundException("Soomla: no registered item " + itemId);
            return item;
        }
    }

    public static class StoreInventory
    {
        public static int GetItemBalance(string itemId)
        {
            // An id that is not in the catalogue gives 0 here without any check, where Soomla
            // throws VirtualItemNotFoundException.
            return Utilities.PlayerPrefs.GetInt(VirtualItem.BalanceKey(itemId), 0);
        }

        public static void GiveItem(string itemId, int amount)
        {
            StoreInfo.GetItemByItemId(itemId).Give(amount);
        }

        public static void TakeItem(string itemId, int amount)
        {
            StoreInfo.GetItemByItemId(itemId).Take(amount);
        }
    }

    public static class SoomlaStore
    {
        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.SetStoreAssets(storeAssets);
            StoreEvents.OnSoomlaStoreInitialized?.Invoke();
        }

        public static void RefreshInventory()
        {
            Billing.RefreshInventory();
        }

        public static void RestoreTransactions()
        {
            Billing.RestoreTransactions();
        }
    }

    // The app store: no network, nothing to refresh or restore, and purchases go unpaid.
    public static class Billing
    {
        // Only a test's own call may set this.
        public static bool Pays = false;

        internal static void Purchase(PurchasableVirtualItem item, MarketItem marketItem, string payload)
        {
            UnityEngine.Debug.Log("Billing: purchase " + marketItem.ProductId + (Pays ? " paid" : " cancelled"));
            if (Pays)
                item.Purchased(payload, true);
            else
                StoreEvents.OnMarketPurchaseCancelled?.Invoke(item);
        }

        internal static void RefreshInventory()
        {
            UnityEngine.Debug.Log("Billing: refresh, no market items");
            StoreEvents.OnMarketItemsRefreshFinished?.Invoke(new List<MarketItem>());
        }

        internal static void RestoreTransactions()
        {
            UnityEngine.Debug.Log("Billing: restore, nothing to restore");
            StoreEvents.OnRestoreTransactionsStarted?.Invoke();
            StoreEvents.OnRestoreTransactionsFinished?.Invoke(true);
        }
    }
}
