using UnityEngine;

/// <summary>
/// The game's side of the ad network: rewarded videos, and no ads once ".removead" is owned.
/// </summary>
public class AdExpert : MonoBehaviour {

	public static AdExpert Instance;

	void Awake () {
		if (Instance == null) {
			Instance = this;
		}
	}

	public bool IsVideoAvailable () {
		return AdManager.IsVideoReady ();
	}

	public static void CheckToRemoveAd () {
		if (IStore.IsPurchased (".removead")) {
			AdManager.RemoveAds ();
		}
	}
}
