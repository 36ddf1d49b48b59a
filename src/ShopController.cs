/*
 * Holds the shop's items and redraws each one when the shop is enabled or Refresh is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopController : MonoBehaviour
{
	public List<ShopItem> ListItem;
	public bool closeAfterBuy;
	
	public void Refresh()
	{
		foreach(ShopItem item in ListItem)
		{
			item.RefreshItemInfo();
		}
	}
	
	public void OnEnable()
	{
		Refresh();
	}
}
