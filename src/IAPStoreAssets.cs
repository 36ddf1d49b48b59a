using System;
using System.Collections.Generic;
using Soomla.Store;
using Soomla;

public class IAPStoreAssets : IStoreAssets {
    /// <summary>
    /// Store product IDs. The item IDs in the definitions below repeat these strings, so change
    /// both places together.
    /// </summary>
    private const string COIN_PACK_1_PRODUCT_ID = "com.jalbetix.dotsswitch.coins_1";
    private const string COIN_PACK_2_PRODUCT_ID = "com.jalbetix.dotsswitch.coins_2";
    private const string COIN_PACK_3_PRODUCT_ID = "com.jalbetix.dotsswitch.coins_3";
    private const string COIN_PACK_4_PRODUCT_ID = "com.jalbetix.dotsswitch.coins_4";
    private const string COIN_PACK_5_PRODUCT_ID = "com.jalbetix.dotsswitch.coins_5";
    private const string NO_ADS_PRODUCT_ID = "com.jalbetix.dotsswitch.no_ads";
    private const string ITEM_PACK_BEGINNER_ID = "com.jalbetix.dotsswitch.item_pack_1";
    private const string ITEM_PACK_ADVANCED_ID = "com.jalbetix.dotsswitch.item_pack_2";
    private const string ITEM_PACK_ULTIMATE_ID = "com.jalbetix.dotsswitch.item_pack_3";

    /** Static Info **/
    /// <summary>
    /// see parent.
    /// </summary>
    public int GetVersion() {
        // Soomla compares this number with the catalogue it has already stored. Raise it whenever
        // the assets below change so they get reloaded.
        return 1;
    }
    /// <summary>
    /// see parent.
    /// </summary>
    public VirtualCurrency[] GetCurrencies() {
        // Only Coin is listed here. Every pack and price in this file is expressed in Coin.
        return new VirtualCurrency[]{Coin};
    }
    /// <summary>
    /// see parent.
    /// </summary>
    public VirtualGood[] GetGoods() {
        // NoAds is a LifetimeVG and is owned once for good. The three item packs are SingleUseVG,
        // so their balance can go up with each purchase.
        return new VirtualGood[]{NoAds, itemPack1, itemPack2, itemPack3};
    }
    /// <summary>
    /// see parent.
    /// </summary>
    public VirtualCurrencyPack[] GetCurrencyPacks() {
        // Each pack adds its stated amount to the Coin balance when bought through the market.
        return new VirtualCurrencyPack[]{
            CoinPack1,
            CoinPack2,
            CoinPack3,
            CoinPack4,
            CoinPack5
        };
    }
    /// <summary>
    /// see parent.
    /// </summary>
    public VirtualCategory[] GetCategories() {
        // The General category is built with an empty goods list, so no good is assigned to it
        // here.
        return new VirtualCategory[]{General};
    }

    /** Virtual Categories **/
    // The ID of all virtual categories
    public static VirtualCategory General = new VirtualCategory(
        "General", new List<string>(new string[]{}) // Put all your goods IDs inside "goods"
    );


    /** Virtual Currencies **/
    // The ID of all items that you want to be used as virtual currencies
    public static VirtualCurrency Coin = new VirtualCurrency(
        "Coin",                             // Name
        "Collect coins to buy items",		// Description
        "currency_coin"                     // Item ID
    );
    public static VirtualCurrency Gem = new VirtualCurrency(
        "Gem",                              // Name
        "Collect Gem to buy items",         // Description
        "currency_gem"                      // Item ID
    );


    /** Virtual Currency Packs **/
    public static VirtualCurrencyPack CoinPack1 = new VirtualCurrencyPack(
        "300 Coins",                            // Name
        "0.99$",                                 // Description
        "com.jalbetix.dotsswitch.coins_1",        // Item ID
        300,                                    // Number of currencies in the pack
        Coin.ItemId,                              // Currency
        new PurchaseWithMarket(COIN_PACK_1_PRODUCT_ID, 0.99)  // Purchase type
    );
    /// <summary>
    /// Static fields initialise in textual order. Coin has to stay above every pack that reads
    /// Coin.ItemId, or it would still be null at that point. 750 coins for 1.99 is about 377 coins
    /// per unit of price, against about 303 for the 300-coin pack.
    /// </summary>
    public static VirtualCurrencyPack CoinPack2 = new VirtualCurrencyPack(
        "750 Coins",                                     // Name
        "1.99$",                           // Description
        "com.jalbetix.dotsswitch.coins_2",                 // Item ID
        750,                                            // Number of currencies in the pack
        Coin.ItemId,                                  // The currency which is used to buy this pack
        new PurchaseWithMarket(COIN_PACK_2_PRODUCT_ID, 1.99)    // Market Purchase Type
    );
    /// <summary>
    /// 1800 for 3.99 is about 451 coins per unit of price.
    /// </summary>
    public static VirtualCurrencyPack CoinPack3 = new VirtualCurrencyPack(
        "1800 Coins",                               // Name
        "3.99$",                                 // Description
        "com.jalbetix.dotsswitch.coins_3",                 // Item ID
        1800,                                         // Number of currencies in the pack
        Coin.ItemId,                                 // Currency
        new PurchaseWithMarket(COIN_PACK_3_PRODUCT_ID, 3.99)  // Purchase type
    );
    /// <summary>
    /// 3500 for 5.99 is about 584 coins per unit of price.
    /// </summary>
    public static VirtualCurrencyPack CoinPack4 = new VirtualCurrencyPack(
        "3500 Coins",                                 // Name
        "5.99$",                            // Description
        "com.jalbetix.dotsswitch.coins_4",                  // Item ID
        3500,                                         // Number of currencies in the pack
        Coin.ItemId,                                 // Currency
        new PurchaseWithMarket(COIN_PACK_4_PRODUCT_ID, 5.99)   // Purchase type
    );
    /// <summary>
    /// 8000 for 9.99 is about 801 coins per unit of price. The description is the only one here
    /// that is not a price string.
    /// </summary>
    public static VirtualCurrencyPack CoinPack5 = new VirtualCurrencyPack(
        "8000 Coins",                             // Name
        "This is a 8000-coin pack",         // Description
        "com.jalbetix.dotsswitch.coins_5",                  // Item ID
        8000,                                         // Number of currencies in the pack
        Coin.ItemId,                                 // Currency which is used to buy the pack
        new PurchaseWithMarket(COIN_PACK_5_PRODUCT_ID, 9.99)   // Market Purchase Type
        );

    /** Virtual Goods **/
    // The ID of all items that you want to be virtual goods, such as boosters or shop itemIcon
    //The product cost $0.99
    public static VirtualGood NoAds = new LifetimeVG(
            "No Ads",                   // Name
            "Remove ads forever",       // Description
            "com.jalbetix.dotsswitch.no_ads",             // Product ID
            new PurchaseWithMarket(NO_ADS_PRODUCT_ID, 0.99)    // Purchase Type
        );

    //The product cost $2.99
    public static VirtualGood itemPack1 = new SingleUseVG(
            "Beginner Pack",            // Name
            "3 hammer, 2 bomb, 2 rocket, 2 spiral",// Description
            "com.jalbetix.dotsswitch.item_pack_1",   // Product ID (HAS to match the one in PlayMarket / ItunesConnect / Amazon Marketplace)
            new PurchaseWithMarket(ITEM_PACK_BEGINNER_ID, 2.99)         // Purchase type
            );

    //The product cost $4.99
    public static VirtualGood itemPack2 = new SingleUseVG(
            "Advanced Pack",            // Name
            "10 hammer, 6 bomb, 6 rocket, 4 spiral",// Description
            "com.jalbetix.dotsswitch.item_pack_2",          // Product ID (HAS to match the one in PlayMarket / ItunesConnect / Amazon Marketplace)
            new PurchaseWithMarket(ITEM_PACK_ADVANCED_ID, 4.99)         // Purchase type
            );

    //The product cost $14.99
    public static VirtualGood itemPack3 = new SingleUseVG(
            "Ultimate Pack",            // Name
            "40 hammer, 25 bomb, 25 rocket, 20 spiral",// Descrip tion
            "com.jalbetix.dotsswitch.item_pack_3",      // Product ID (HAS to match the one in PlayMarket / ItunesConnect / Amazon Marketplace)
            new PurchaseWithMarket(ITEM_PACK_ULTIMATE_ID, 14.99)        // Purchase type
            );

    /** Helper methods **/
    static VirtualGood CreateUpgrade(VirtualItem upgradedGood, string upgradeItemId,
                                     string upgradeName, string upgradeDescription, int level, int price, bool isLast = false) {
        // calculate prev and next itemIcon Ids
        string prevItemId = level > 1 ? upgradeItemId + (level-1) : null;
        // With upgradeItemId "u_" and level 2, prev is "u_1", next is "u_3" and this item is
        // "u_2". Level 1 has no prev, and isLast leaves next null.
        string nextItemId = !isLast ? upgradeItemId + (level+1) : null;

        // The level number is appended to the description as well. The price is paid in Coin, not
        // through the market.
        return new UpgradeVG(
            upgradedGood.ItemId,
            nextItemId,
            prevItemId,
            upgradeName,
            upgradeDescription+level,
            upgradeItemId+level,
            new PurchaseWithVirtualItem(Coin.ItemId, price)
        );
    }

}
