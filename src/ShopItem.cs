/*
 * Shows one shop entry and buys it. With enough currency the price is debited and amount items are
 * added to the inventory, and the top popup closes if the controller asks for it.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
	public ShopController shopController;

	public CurrencyManager.Currency currency;
	public int price;

	public TMPro.TextMeshPro priceTag;

	public string name;
	[TextArea]
	public string description;

	public TMPro.TextMeshPro textName;
	public TMPro.TextMeshPro textDescription;

	public string itemImageName;
	public tk2dSprite itemImage;
	public Booster.BoosterType type;

	public int amount = 1;
	public TMPro.TextMeshPro itemCount;

	public void RefreshItemInfo()
	{
		itemImage.SetSprite(itemImageName);
		itemCount.text = "Have: " + Game.inventoryManager.GetItemCount(type).ToString();
		priceTag.text = price.ToString();
		textName.text = name;
		textDescription.text = description;
	}

	/// <summary>
	/// Shop and in-game booster counters are refreshed whether or not the purchase went through,
	/// including when shopController is null.
	/// </summary>
	public void BuyButtonClick()
	{
		if(Game.currencyManager.IsSufficient(currency, price))
		{		
			Game.currencyManager.Debit(currency, price);
			Game.inventoryManager.AddItem(type, amount);

			if(shopController != null && shopController.closeAfterBuy)
				GamePopupManager.Instance.HideTopPopup();
		}
		else
		{
		}

		if(shopController != null)
			shopController.Refresh();

		if(GameplayController.instance != null)
			GameplayController.instance.boosterController.LoadItemCounter();
	}
}
