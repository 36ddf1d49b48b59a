/*
 * Builds a scrollable list of coin offers: one buy item per currency pack from the store assets,
 * plus a video ad offer that always sits in slot 0. Each item is placed along a straight line by
 * its index, starting at spawnPosition and stepping by itemSize. Refresh re-places every item,
 * shows the no-offer text when no packs remain, enables the video item by ad availability and
 * rewrites prices. Removing an item hides it, shifts later items up one slot and remeasures the
 * scroll content.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetCoinController: MonoBehaviour 
{
    public List<GetCoinItem> getCoinItemList;
    public GetCoinItem getCoinItemPrefab;
    public tk2dUIScrollableArea listItemScrollArea;
    public Transform container;
    public Vector2 spawnPosition;
    public Vector2 itemSize;
    public GameObject textNoOffer;
    public GetCoinItem getCoinVideo;
    public bool DataLoaded=false;
    

    public static bool IsAddedInstallItems = true;

	public void Start () 
    {
        // All packs are added before the video offer, so its Refresh call lays out and prices the
        // complete list.
        foreach (Soomla.Store.VirtualCurrencyPack pack in new IAPStoreAssets().GetCurrencyPacks())
        {
            AddBuyCoinItem(pack);
        }
        AddVideoAdsOffer();
	}
    
    public void AddVideoAdsOffer()
    {
        getCoinVideo.RefreshItemInfo();
        getCoinVideo.gameObject.SetActive(true);
        // The video offer takes index 0; the coin packs follow it from index 1.
        SetItemPosition(getCoinVideo, 0);
        RecalculatePosition();
        Refresh();
    }

    public void Refresh()
    {
        textNoOffer.SetActive(getCoinItemList.Count == 0);
        getCoinVideo.SetEnable(AdsManager.Instance.videoAdsManager.IsVideoAvailable());
        for(int i=0;i<getCoinItemList.Count;i++)
        {
            // Slot numbers are list index plus one, so after a removal every later item moves up
            // one slot.
            SetItemPosition(getCoinItemList[i], i + 1);
            if (getCoinItemList[i].type == GetCoinItem.RewardType.BUY)
            {
                RefreshItemPrice(getCoinItemList[i]);
            }
        }
    }

    public void AddBuyCoinItem(Soomla.Store.VirtualCurrencyPack data)
    {
        GetCoinItem item = Instantiate(getCoinItemPrefab);
        item.transform.SetParent(container, false);
        item.virtualItem = data;
        item.currency = CurrencyManager.Currency.COIN;
        item.name = data.Name;
        item.type = GetCoinItem.RewardType.BUY;
        item.getCoinController = this;
        item.RefreshItemInfo();
        // Count is read before the Add, so the first pack lands at index 1.
        SetItemPosition(item, getCoinItemList.Count + 1);
        getCoinItemList.Add(item);
        RefreshItemPrice(item);
    }

    void RefreshItemPrice(GetCoinItem item)
    {
        // Shows the market's price-and-currency string when it is set, and otherwise falls back to
        // the purchase type's own price.
        Soomla.Store.MarketItem marketItem = ((Soomla.Store.PurchaseWithMarket)item.virtualItem.PurchaseType).MarketItem;
        item.textDescription.text = marketItem.MarketPriceAndCurrency != null ? marketItem.MarketPriceAndCurrency : item.virtualItem.PurchaseType.GetPrice();
    }

    public void RemoveItem(GetCoinItem item)
    {
        getCoinItemList.Remove(item);
        item.gameObject.SetActive(false);
        Refresh();
        RecalculatePosition();
    }
    
    public void RecalculatePosition()
    {
        // Content length is the measured length plus 2 units.
        listItemScrollArea.ContentLength = listItemScrollArea.MeasureContentLength()+2;
    }

    void SetItemPosition(GetCoinItem item, int index)
    {
        // Example: with spawnPosition (0,0) and itemSize (0,-1), index 2 gives local position
        // (0,-2,-0.1).
        item.transform.localPosition = new Vector3(spawnPosition.x + itemSize.x * index,
            spawnPosition.y + itemSize.y * index, -0.1f);
    }
}
