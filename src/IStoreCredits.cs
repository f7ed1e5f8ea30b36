using Soomla.Store;

/// <summary>
/// The store's assets: the Ruby currency, the market items and the characters, which
/// PurchaseManager unlocks for rubies.
/// </summary>
public class IStoreCredits : IStoreAssets {

	public VirtualCurrency[] GetCurrencies () {
		return new VirtualCurrency[] { new VirtualCurrency ("Ruby", "vc") };
	}

	public VirtualCurrencyPack[] GetCurrencyPacks () {
		return new VirtualCurrencyPack[] { new VirtualCurrencyPack ("1000 Rubies", ".1000rubies", 1000, "vc") };
	}

	public LifetimeVG[] GetGoods () {
		return new LifetimeVG[] {
			new LifetimeVG ("Remove Ads", ".removead"),
			new LifetimeVG ("Character 1", "char1"),
			new LifetimeVG ("Character 2", "char2"),
			new LifetimeVG ("Character 3", "char3"),
			new LifetimeVG ("Character 4", "char4")
		};
	}
}
