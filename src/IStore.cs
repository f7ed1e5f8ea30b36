/*
 * Thin static wrappers over Soomla's StoreInventory. An item counts as purchased when its balance
 * is above zero.
 */
using Soomla.Store;

/// <summary>
/// Shortcuts to the store's inventory.
/// </summary>
public static class IStore {

	public static int GetBalance (string itemId) {
		return StoreInventory.GetItemBalance (itemId);
	}

	public static void Give (string itemId, int amount) {
		StoreInventory.GiveItem (itemId, amount);
	}

	public static void Take (string itemId, int amount) {
		StoreInventory.TakeItem (itemId, amount);
	}

	public static bool IsPurchased (string itemId) {
		return StoreInventory.GetItemBalance (itemId) > 0;
	}
}
