using UnityEngine;

public class InventoryManager : MonoBehaviour {

	public int GetItemCount(Booster.BoosterType itemType) {
		// Counts are saved under the enum name, so renaming a BoosterType member loses its saved
		// count.
		return Utilities.PlayerPrefs.GetInt(itemType.ToString(),0);
	}

	public void AddItem(Booster.BoosterType itemType, int amount) {
		int item = GetItemCount(itemType);
		item += amount;
		Utilities.PlayerPrefs.SetInt(itemType.ToString(), item);
	}

	/// <summary>
	/// Clamps at 0; removing more than is held empties the item without an error.
	/// </summary>
	public void SubItem(Booster.BoosterType itemType, int amount) {
		int item = GetItemCount(itemType);
		item -= amount;
		if (item < 0) {
			item = 0;
		}
		Utilities.PlayerPrefs.SetInt(itemType.ToString(), item);
	}
	public void SetItem(Booster.BoosterType itemType, int amount) {

		if (amount < 0) {
			amount = 0;
		}
		Utilities.PlayerPrefs.SetInt(itemType.ToString(), amount);
	}


}
