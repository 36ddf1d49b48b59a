/*
 * Stores booster counts in Utilities.PlayerPrefs keyed by the enum name, with 0 as the default.
 * SubItem and SetItem clamp at 0, so 2 minus 5 stores 0.
 */
using UnityEngine;

public class InventoryManager : MonoBehaviour {

	public int GetItemCount(Booster.BoosterType itemType) {
		return Utilities.PlayerPrefs.GetInt(itemType.ToString(),0);
	}

	public void AddItem(Booster.BoosterType itemType, int amount) {
		int count = GetItemCount(itemType);
		count += amount;
		Utilities.PlayerPrefs.SetInt(itemType.ToString(), count);
	}

	public void SubItem(Booster.BoosterType itemType, int amount) {
		int count = GetItemCount(itemType);
		count -= amount;
		if (count < 0) {
			count = 0;
		}
		Utilities.PlayerPrefs.SetInt(itemType.ToString(), count);
	}
	public void SetItem(Booster.BoosterType itemType, int amount) {

		if (amount < 0) {
			amount = 0;
		}
		Utilities.PlayerPrefs.SetInt(itemType.ToString(), amount);
	}


}
