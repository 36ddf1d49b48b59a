// Stands in for the Soomla Store plugin's catalogue types: the items of the virtual economy, how
// each one is bought, and the IStoreAssets description that SoomlaStore.Initialize registers.
using System.Collections.Generic;
using System.Globalization;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public class VirtualCategory
    {
        public string Name;
        public List<string> GoodItemIds;

        public VirtualCategory(string name, List<string> goodItemIds)
        {
            Name = name;
            GoodItemIds = goodItemIds;
        }
    }

    public abstract class VirtualItem
    {
        public string Name;
        public string Description;
        public string ItemId;
        public string ID { get { return ItemId; } }

        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }

        // Balances live in Utilities.PlayerPrefs, so the game's Flush keeps them across runs.
        internal static string BalanceKey(string itemId)
        {
            return "soomla.balance." + itemId;
        }

        internal int Balance
        {
            get { return Utilities.PlayerPrefs.GetInt(BalanceKey(ItemId), 0); }
        }

        internal virtual void Give(int amount)
        {
            SetBalance(Balance + amount);
        }

        internal virtual void Take(int amount)
        {
            SetBalance(System.Math.Max(0, Balance - amount));
        }

        protected void SetBalance(int balance)
        {
            int added = balance - Balance;
            Utilities.PlayerPrefs.SetInt(BalanceKey(ItemId), balance);
            OnBalanceChanged(balance, added);
        }

        /// <summary>
        /// Only VirtualCurrency overrides this, so balance changes of goods raise no event here,
        /// unlike Soomla, which raises OnGoodBalanceChanged for them.
        /// </summary>
        protected virtual void OnBalanceChanged(int balance, int added)
        {
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId)
        {
        }

        public int GetBalance()
        {
            return Balance;
        }

        protected override void OnBalanceChanged(int balance, int added)
        {
            StoreEvents.OnCurrencyBalanceChanged?.Invoke(this, balance, added);
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }

        public void Buy(string payload)
        {
            StoreEvents.OnItemPurchaseStarted?.Invoke(this);
            PurchaseType.Buy(this, payload);
        }

        // Gives the item and raises the purchase events, once it has been paid for.
        internal void Purchased(string payload, bool market)
        {
            Give(1);
            if (market)
                StoreEvents.OnMarketPurchase?.Invoke(this, payload, new Dictionary<string, string>());
            StoreEvents.OnItemPurchased?.Invoke(this, payload);
        }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount,
                                   string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }

        internal override void Give(int amount)
        {
            StoreInfo.GetItemByItemId(CurrencyItemId).Give(amount * CurrencyAmount);
        }

        internal override void Take(int amount)
        {
            StoreInfo.GetItemByItemId(CurrencyItemId).Take(amount * CurrencyAmount);
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    // Each one adds to the balance.
    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    // Owned once: the balance is 0 or 1.
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }

        internal override void Give(int amount)
        {
            if (amount > 0)
                SetBalance(1);
        }

        internal override void Take(int amount)
        {
            if (amount > 0)
                SetBalance(0);
        }
    }

    // One level of an upgradable good, owned once like a LifetimeVG.
    public class UpgradeVG : LifetimeVG
    {
        /// <summary>
        /// These ids are only stored: giving or taking an UpgradeVG just sets its own balance to 1
        /// or 0 through LifetimeVG, and nothing records it as the current upgrade of GoodItemId,
        /// unlike Soomla, where giving an upgrade assigns it to that good.
        /// </summary>
        public string GoodItemId;
        public string NextItemId;
        public string PrevItemId;

        public UpgradeVG(string goodItemId, string nextItemId, string prevItemId, string name, string description,
                         string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            GoodItemId = goodItemId;
            NextItemId = nextItemId;
            PrevItemId = prevItemId;
        }
    }

    public abstract class PurchaseType
    {
        public abstract string GetPrice();
        internal abstract void Buy(PurchasableVirtualItem item, string payload);
    }

    // Real money: handed to the billing stand-in.
    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem;

        public PurchaseWithMarket(string productId, double price)
        {
            MarketItem = new MarketItem(productId, price);
        }

        public override string GetPrice()
        {
            return MarketItem.Price.ToString("0.00", CultureInfo.InvariantCulture);
        }

        internal override void Buy(PurchasableVirtualItem item, string payload)
        {
            Billing.Purchase(item, MarketItem, payload);
        }
    }

    // Paid with an amount of another virtual item (a currency).
    public class PurchaseWithVirtualItem : PurchaseType
    {
        public string TargetItemId;
        public int Amount;

        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
            TargetItemId = targetItemId;
            Amount = amount;
        }

        public override string GetPrice()
        {
            return Amount.ToString();
        }

        // The game catches no InsufficientFundsException, so a short balance raises the store
        // error event instead and gives nothing.
        internal override void Buy(PurchasableVirtualItem item, string payload)
        {
            VirtualItem target = StoreInfo.GetItemByItemId(TargetItemId);
            if (target.Balance < Amount)
            {
                StoreEvents.OnUnexpectedStoreError?.Invoke(StoreEvents.ERROR_INSUFFICIENT_FUNDS);
                return;
            }
            target.Take(Amount);
            item.Purchased(payload, false);
        }
    }

    public class MarketItem
    {
        public string ProductId;
        public double Price;
        // The store's localized price; the billing stand-in never reports one.
        public string MarketPriceAndCurrency;

        public MarketItem(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }
}
