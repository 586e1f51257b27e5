/*
 * Stand-in for the Soomla Unity store (namespace com.soomla.unity). Soomla is a billing service, so
 * here it answers unpaid: the catalogue is kept, item balances are kept for real in PlayerPrefs
 * ("soomla_balance_" + itemId), items paid with a virtual item can be bought, and a purchase
 * through the market logs that the market answered unpaid and changes nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.soomla.unity {
	public class VirtualItem {
		public string Name, ItemId;
		public VirtualItem(string name, string description, string itemId) { Name = name; ItemId = itemId; }
	}

	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType {
		public MarketItem MarketItem;
		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, MarketItem.Consumable.CONSUMABLE, price); }
		public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }
	}

	public class PurchaseWithVirtualItem : PurchaseType {
		public string ItemId;	// the item paid with
		public int Amount;
		public PurchaseWithVirtualItem(string targetItemId, int amount) { ItemId = targetItemId; Amount = amount; }
	}

	public class MarketItem {
		public enum Consumable { NONCONSUMABLE, CONSUMABLE }
		public string ProductId;
		public Consumable consumable;
		public double Price;
		public MarketItem(string productId, Consumable consumable, double price) { ProductId = productId; this.consumable = consumable; Price = price; }
	}

	public class PurchasableVirtualItem : VirtualItem {
		public PurchaseType PurchaseType;
		public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
	}

	public class VirtualGood : PurchasableVirtualItem {
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class SingleUseVG : VirtualGood {
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem {
		public int CurrencyAmount;
		public string CurrencyItemId;
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
	}

	public class NonConsumableItem : PurchasableVirtualItem {
		public NonConsumableItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory {
		public string Name;
		public List<string> GoodItemIds;
		public VirtualCategory(string name, List<string> goodItemIds) { Name = name; GoodItemIds = goodItemIds; }
	}

	public interface IStoreAssets {
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
		NonConsumableItem[] GetNonConsumableItems();
	}

	public static class Events {
		public static event Action<PurchasableVirtualItem> OnMarketPurchase;	// never raised here: nothing is paid
		public static event Action OnOpeningStore;
		internal static void OpeningStore() { if(OnOpeningStore != null) OnOpeningStore(); }
	}

	public static class StoreController {
		internal static IStoreAssets assets;

		public static void Initialize(IStoreAssets storeAssets) {
			assets = storeAssets;
			Debug.Log("Soomla: store initialized with " + storeAssets.GetCurrencies().Length + " currencies, " + storeAssets.GetGoods().Length + " goods, "
				+ storeAssets.GetCurrencyPacks().Length + " currency packs, " + storeAssets.GetNonConsumableItems().Length + " non-consumable items (the market answers unpaid here)");
		}

		public static void StoreOpening() { Events.OpeningStore(); }

		public static void StoreClosing() { Debug.Log("Soomla: store closing"); }

		public static void RestoreTransactions() { Debug.Log("Soomla: restore transactions: nothing was bought here, nothing to restore"); }
	}

	public static class StoreInfo {
		public static List<VirtualCurrency> GetVirtualCurrencies() { return new List<VirtualCurrency>(Assets == null ? new VirtualCurrency[0] : Assets.GetCurrencies()); }
		public static List<VirtualGood> GetVirtualGoods() { return new List<VirtualGood>(Assets == null ? new VirtualGood[0] : Assets.GetGoods()); }
		public static List<VirtualCurrencyPack> GetVirtualCurrencyPacks() { return new List<VirtualCurrencyPack>(Assets == null ? new VirtualCurrencyPack[0] : Assets.GetCurrencyPacks()); }
		public static List<NonConsumableItem> GetNonConsumableItems() { return new List<NonConsumableItem>(Assets == null ? new NonConsumableItem[0] : Assets.GetNonConsumableItems()); }

		static IStoreAssets Assets { get { return StoreController.assets; } }

		internal static PurchasableVirtualItem Find(string itemId) {
			List<PurchasableVirtualItem> items = new List<PurchasableVirtualItem>();
			items.AddRange(GetVirtualGoods());
			items.AddRange(GetVirtualCurrencyPacks());
			items.AddRange(GetNonConsumableItems());
			return items.Find(i => i.ItemId == itemId);
		}
	}

	public static class StoreInventory {
		public static int GetItemBalance(string itemId) { return PlayerPrefs.GetInt("soomla_balance_" + itemId, 0); }

		public static void GiveItem(string itemId, int amount) { SetBalance(itemId, GetItemBalance(itemId) + amount); }

		public static void TakeItem(string itemId, int amount) { SetBalance(itemId, Math.Max(0, GetItemBalance(itemId) - amount)); }

		/// <summary>
		/// Here the balance stands for ownership, and only GiveItem can make it positive, because a
		/// market purchase changes nothing.
		/// </summary>
		public static bool NonConsumableItemExists(string itemId) { return GetItemBalance(itemId) > 0; }

		public static void BuyItem(string itemId) {
			PurchasableVirtualItem item = StoreInfo.Find(itemId);
			if(item == null) { Debug.LogError("Soomla: BuyItem: no item " + itemId + " in the catalogue"); return; }
			PurchaseWithVirtualItem price = item.PurchaseType as PurchaseWithVirtualItem;
			if(price == null) { Debug.Log("Soomla: BuyItem " + itemId + ": the market answered unpaid, nothing bought"); return; }
			if(GetItemBalance(price.ItemId) < price.Amount) { Debug.Log("Soomla: BuyItem " + itemId + ": not enough " + price.ItemId + " (" + price.Amount + " needed)"); return; }
			TakeItem(price.ItemId, price.Amount);
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if(pack != null) GiveItem(pack.CurrencyItemId, pack.CurrencyAmount);
			else GiveItem(itemId, 1);
			Debug.Log("Soomla: BuyItem " + itemId + ": paid " + price.Amount + " " + price.ItemId);
		}

		static void SetBalance(string itemId, int balance) {
			PlayerPrefs.SetInt("soomla_balance_" + itemId, balance);
			PlayerPrefs.Save();
		}
	}
}
