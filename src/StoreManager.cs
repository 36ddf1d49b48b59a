/*
 * Wraps the Soomla store for the game. On Start it subscribes to store events and initializes the
 * store with IAPStoreAssets. Once the store reports it is initialized, it refreshes the inventory
 * and starts ad loading. Registered CurrencyBox displayers are updated whenever a currency balance
 * changes. The static instance is set in Awake, so it points to the most recently awakened
 * component.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

public class StoreManager : MonoBehaviour {

	public List<CurrencyBox> currencyDisplayer;

	public static StoreManager instance = null;

	[SerializeField]
	private TextMesh StoreStatusDebug;

	/// <summary>
	/// Static, so the refresh count shown in the debug text, such as "Refreshed3", is shared by
	/// every instance.
	/// </summary>
	static private int counter = 0;

	#region MonoBehaviours

	void Awake() {
		instance = this;
	}

	void Start () {
		Initialize();
	}

	#endregion
	#region public functions

	public void Initialize() {

		// Handlers are subscribed before the store initializes, so the initialized event is
		// handled even if it fires during Initialize.
		RegisterEvents();
		SetDebugText ("Start Initialize");
		try {
			SoomlaStore.Initialize(new IAPStoreAssets());
		} catch (ExitGUIException e) {
			StoreStatusDebug.text = e.Message;
		}
	}

	public void SetDebugText (string text) {
		if (StoreStatusDebug != null) {
			StoreStatusDebug.text = text;
		}
	}

	#endregion
	#region PrivateMethod

	private void RegisterEvents(){
		StoreEvents.OnItemPurchaseStarted += delegate (PurchasableVirtualItem item) {
			SetDebugText(item.ID);
		};
		StoreEvents.OnItemPurchased += OnItemPurchased;
		StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
		StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
		StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;
		StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
	}

	#endregion

	/// <summary>
	/// Updates the new box at once instead of waiting for the next balance change.
	/// </summary>
	public void AddCurrencyDisplayer(CurrencyBox displayer) {
		currencyDisplayer.Add (displayer);
		displayer.UpdateWallet ();
	}

	public void RefreshInventory () {
		Debug.Log ("RefreshInventory");
		SoomlaStore.RefreshInventory ();
	}

	public void RestoreTransactions() {
		Debug.Log ("RestoreTransactions");
		StoreEvents.OnRestoreTransactionsFinished = OnRestoreTransactionsFinished;
		SoomlaStore.RestoreTransactions ();
	}

	public void UpdateCurrencyDisplayers() {
		foreach (CurrencyBox box in currencyDisplayer) {
			// Skips null entries, which with Unity's equality also covers boxes that have been
			// destroyed.
			if (box != null) {
				box.UpdateWallet ();
			}
		}
	}

	#region EventsHandling

	/// <summary>
	/// Only the NoAds item refreshes the mode-select buttons and the ads status.
	/// </summary>
	void OnItemPurchased(VirtualItem item, string payload) {
		if (item.ItemId == IAPStoreAssets.NoAds.ItemId) {
			GamePopupManager.Instance.popupControllerModeSelect.RefreshButtons ();
			AdsManager.Instance.RefreshAdsStatus ();
		}
	}

	void OnRestoreTransactionsStarted() {

	}

	/// <summary>
	/// Each market purchase adds 1 to the purchase achievement counter and checks achievements
	/// again.
	/// </summary>
	void OnMarketPurchase(VirtualItem item, string payload, Dictionary<string, string> extra) {
		Game.achievementManager.addValue(AchievementManager.PROPERTY_BUY, 1);
		Game.achievementManager.checkAchievements(null);
	}

	void OnCurrencyBalanceChanged(VirtualCurrency currency, int newBalance, int amountAdded) {
		UpdateCurrencyDisplayers ();
	}

	void OnUnexpectedStoreError(int i) {
	}

	void OnSoomlaStoreInitialized() {
		SetDebugText ("Initialized");
		RefreshInventory ();
		AdsManager.Instance.StartAdsLoad ();
	}

	void OnMarketItemsRefreshFinished(List<MarketItem> items) {
		counter++;
		SetDebugText ("Refreshed" + counter);
	}

	void OnRestoreTransactionsFinished(bool success) {
		AdsManager.Instance.RefreshAdsStatus ();
	}

	#endregion

}
