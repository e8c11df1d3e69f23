// Stand-in for the Soomla store (billing service), not rebuilt here: it answers unpaid. A buy takes
// no payment and is cancelled, a restore restores nothing, and balances are 0 unless a test's own
// GiveItem call set them. Only a test raises OnMarketPurchase itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class PurchaseWithMarket
	{
		public string productId;
		public double price;
		public PurchaseWithMarket(string productId, double price) { this.productId = productId; this.price = price; }
	}

	public class PurchasableVirtualItem
	{
		public string Name, Description, ItemId;
		public PurchaseWithMarket PurchaseType;
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseWithMarket purchaseType)
		{
			Name = name; Description = description; ItemId = itemId; PurchaseType = purchaseType;
		}
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseWithMarket purchaseType) : base(name, description, itemId, purchaseType) { }
	}
	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseWithMarket purchaseType) : base(name, description, itemId, purchaseType) { }
	}
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType) : base(name, description, itemId, purchaseType) { }
	}
	public class VirtualCurrency { }
	public class VirtualCurrencyPack { }
	public class VirtualCategory { }

	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized;
		public static Action OnRestoreTransactionsStarted;
		public static Action<bool> OnRestoreTransactionsFinished;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static Action<PurchasableVirtualItem, string> OnMarketPurchaseDeferred;
		public static Action<int> OnUnexpectedStoreError;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
	}

	public static class SoomlaStore
	{
		internal static VirtualGood[] goods = new VirtualGood[0];
		internal static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		internal static void Reset()
		{
			goods = new VirtualGood[0];
			balances.Clear();
			StoreEvents.OnSoomlaStoreInitialized = null;
			StoreEvents.OnRestoreTransactionsStarted = null;
			StoreEvents.OnRestoreTransactionsFinished = null;
			StoreEvents.OnMarketPurchaseCancelled = null;
			StoreEvents.OnMarketPurchaseDeferred = null;
			StoreEvents.OnUnexpectedStoreError = null;
			StoreEvents.OnMarketPurchase = null;
		}

		public static bool Initialize(IStoreAssets assets)
		{
			goods = assets.GetGoods();
			if (StoreEvents.OnSoomlaStoreInitialized != null) StoreEvents.OnSoomlaStoreInitialized();
			return true;
		}

		public static void RestoreTransactions()
		{
			if (StoreEvents.OnRestoreTransactionsStarted != null) StoreEvents.OnRestoreTransactionsStarted();
			if (StoreEvents.OnRestoreTransactionsFinished != null) StoreEvents.OnRestoreTransactionsFinished(true);
		}
	}

	public static class StoreInventory
	{
		public static void BuyItem(string itemId)
		{
			VirtualGood item = SoomlaStore.goods.FirstOrDefault(g => g.ItemId == itemId);
			if (item == null) {
				if (StoreEvents.OnUnexpectedStoreError != null) StoreEvents.OnUnexpectedStoreError(0);
			} else if (StoreEvents.OnMarketPurchaseCancelled != null) {
				StoreEvents.OnMarketPurchaseCancelled(item);
			}
		}

		public static int GetItemBalance(string itemId)
		{
			int n;
			return SoomlaStore.balances.TryGetValue(itemId, out n) ? n : 0;
		}

		// For tests only: a balance the stand-in would otherwise never grant.
		public static void GiveItem(string itemId, int amount)
		{
			SoomlaStore.balances[itemId] = GetItemBalance(itemId) + amount;
		}
	}
}
