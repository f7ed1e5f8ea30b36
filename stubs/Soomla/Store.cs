// Stand-in for Soomla Store (billing and inventory). Balances are kept in PlayerPrefs across
// starts. The billing answers every market purchase unpaid (cancelled) and finds nothing to
// restore; only a test's own call to AnswerPaid makes it answer paid.
using System;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
	public class VirtualItem
	{
		public string ID;
		public string Name;

		public VirtualItem(string name, string itemId) { Name = name; ID = itemId; }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string itemId) : base(name, itemId) { }
	}

	public class PurchasableVirtualItem : VirtualItem
	{
		public PurchasableVirtualItem(string name, string itemId) : base(name, itemId) { }
	}

	public class LifetimeVG : PurchasableVirtualItem
	{
		public LifetimeVG(string name, string itemId) : base(name, itemId) { }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string itemId, int currencyAmount, string currencyItemId) : base(name, itemId)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public interface IStoreAssets
	{
		VirtualCurrency[] GetCurrencies();
		VirtualCurrencyPack[] GetCurrencyPacks();
		LifetimeVG[] GetGoods();
	}

	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized;
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static Action<int> OnUnexpectedStoreError;
		public static Action OnRestoreTransactionsStarted;
		public static Action<bool> OnRestoreTransactionsFinished;
	}

	public static class SoomlaStore
	{
		static IStoreAssets assets;
		internal static bool paid;

		public static bool Initialized { get; private set; }

		/// <summary>For tests only: makes the billing answer paid (or unpaid again).</summary>
		public static void AnswerPaid(bool isPaid) { paid = isPaid; }

		public static void Initialize(IStoreAssets storeAssets)
		{
			assets = storeAssets;
			Initialized = true;
			StoreEvents.OnSoomlaStoreInitialized?.Invoke();
		}

		public static void RestoreTransactions()
		{
			StoreEvents.OnRestoreTransactionsStarted?.Invoke();
			Console.WriteLine("[store] restore " + (paid ? "finished" : "failed: no purchases found"));
			StoreEvents.OnRestoreTransactionsFinished?.Invoke(paid);
		}

		internal static PurchasableVirtualItem Item(string itemId)
		{
			return assets.GetCurrencyPacks().Concat<PurchasableVirtualItem>(assets.GetGoods()).First(i => i.ID == itemId);
		}

		internal static VirtualCurrency Currency(string itemId)
		{
			return assets.GetCurrencies().FirstOrDefault(c => c.ID == itemId);
		}
	}

	public static class StoreInventory
	{
		public static int GetItemBalance(string itemId) { return PlayerPrefs.GetInt("soomla.balance." + itemId); }

		public static void GiveItem(string itemId, int amount)
		{
			int balance = GetItemBalance(itemId) + amount;
			PlayerPrefs.SetInt("soomla.balance." + itemId, balance);
			VirtualCurrency currency = SoomlaStore.Currency(itemId);
			if (currency != null)
			{
				StoreEvents.OnCurrencyBalanceChanged?.Invoke(currency, balance, amount);
			}
		}

		public static void TakeItem(string itemId, int amount) { GiveItem(itemId, -amount); }

		/// <summary>Buys a market item: the billing answers unpaid unless a test made it answer paid.</summary>
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = SoomlaStore.Item(itemId);
			StoreEvents.OnItemPurchaseStarted?.Invoke(item);
			Console.WriteLine("[store] " + item.Name + (SoomlaStore.paid ? " paid" : " not paid: purchase cancelled"));
			if (!SoomlaStore.paid)
			{
				StoreEvents.OnMarketPurchaseCancelled?.Invoke(item);
				return;
			}
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			// The purchase completes before BuyItem returns, whereas Soomla waits for the market's
			// answer.
			GiveItem(pack == null ? item.ID : pack.CurrencyItemId, pack == null ? 1 : pack.CurrencyAmount);
			// The payload is always empty here; Soomla passes on the payload given to the
			// purchase.
			StoreEvents.OnItemPurchased?.Invoke(item, string.Empty);
		}
	}
}
