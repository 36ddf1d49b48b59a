/*
 * Maps the game's two currencies onto Soomla store currencies. It reads or changes balances
 * through the store inventory by item id.
 */
using UnityEngine;

public class CurrencyManager : MonoBehaviour {
    public void Init()
    {
    }

    public int CheckBalance(Currency type)
    {
        Soomla.Store.VirtualCurrency currency = GetCurrency(type);
      return currency.GetBalance();
    }

    private Soomla.Store.VirtualCurrency GetCurrency(Currency type)
    {
        switch (type)
        {
            case Currency.COIN:
                // COIN and GEM are picked by position in the store's currency list, so that list's
                // order must match this enum.
                return Soomla.Store.StoreInfo.Currencies[0];
            case Currency.GEM:
                return Soomla.Store.StoreInfo.Currencies[1];
            default:
                return null;
        }
    }

    public void Credit(Currency type, int amount)
    {
      Soomla.Store.VirtualCurrency currency = GetCurrency(type);
      Soomla.Store.StoreInventory.GiveItem(currency.ItemId, amount);
    }

    public void Debit(Currency type, int amount)
    {
      Soomla.Store.VirtualCurrency currency = GetCurrency(type);
      Soomla.Store.StoreInventory.TakeItem(currency.ItemId, amount);
    }

    public bool IsSufficient(Currency type, int amount)
    {
        // Equality counts as enough: a balance of 50 covers an amount of 50.
        return CheckBalance(type) >= amount;
    }

    public enum Currency
    {
        COIN = 0,
        GEM = 1,
    }
}
