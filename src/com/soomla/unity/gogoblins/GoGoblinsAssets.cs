/*
 * Declares the game's store catalogue for Soomla: one gold currency, three gold packs and two
 * one-time purchases sold through the platform market, plus one good bought with a virtual item.
 * StoreManager passes an instance to StoreController.Initialize, which reads the Get methods.
 * StoreEventHandler later compares purchased item ids against the product id constants declared
 * here.
 */
using System.Collections.Generic;
using com.soomla.unity;
using com.soomla;
using UnityEngine;

namespace com.soomla.unity.gogoblins {
	/** 
     * This class serves as the definition of the actual inventory schema of
     * this game.
     */
	public class GoGoblinsAssets : IStoreAssets {

		public int GetVersion() {
			return 0;
		}
		
		/// <summary>
		/// Each Get method builds a new array over the same static items on every call.
		/// </summary>
		public VirtualCurrency[] GetCurrencies() {
			return new VirtualCurrency[]{GOLD_CURRENCY};
		}
		
		public VirtualGood[] GetGoods() {
			return new VirtualGood[]{TEST_GOOD};
		}
		
		public VirtualCurrencyPack[] GetCurrencyPacks() {
			return new VirtualCurrencyPack[]{GOLD_PACK_1, GOLD_PACK_2, GOLD_PACK_3};
		}
		
		public VirtualCategory[] GetCategories() {
			return new VirtualCategory[]{GENERAL_CATEGORY};
		}
		
		public NonConsumableItem[] GetNonConsumableItems() {
			return new NonConsumableItem[]{NO_ADDS, EARN_TWICE};
		}


		
		/** Static Final Members **/
		
		public const string GOLD_CURRENCY_ITME_ID       = "currency_gold";

		public static VirtualCurrency GOLD_CURRENCY = new VirtualCurrency(
			"Gold",											// name
			string.Empty,									// description
			"currency_gold"									// item id
			);
		
		/// <summary>
		/// Every market item uses its product id as its item id too, which is what lets
		/// StoreEventHandler match a purchase's ItemId against these constants.
		/// </summary>
		public const string NO_ADDS_PRODUCT_ID        = "com.calralor.fruitsngoblins.no_ads";
		public const string GOLD_PACK_1_PRODUCT_ID    = "com.calralor.fruitsngoblins.coins1";
		public const string GOLD_PACK_2_PRODUCT_ID    = "com.calralor.fruitsngoblins.coins2";
		public const string GOLD_PACK_3_PRODUCT_ID    = "com.calralor.fruitsngoblins.coins3";
		public const string EARN_TWICE_PRODUCT_ID     = "com.calralor.fruitsngoblins.earntwice";


		/// <summary>
		/// The fourth argument is the gold added per purchase; PurchaseWithMarket carries the
		/// product id and the listed price.
		/// </summary>
		public static VirtualCurrencyPack GOLD_PACK_1 = new VirtualCurrencyPack(
			"500 Gold",								// name
			"Get 1000 Gold!",					// description
			GOLD_PACK_1_PRODUCT_ID,								// item id
			500,											// number of currencies in the pack
			GOLD_CURRENCY_ITME_ID,							// the currency associated with this pack
			new PurchaseWithMarket(GOLD_PACK_1_PRODUCT_ID, 0.99));
		
		public static VirtualCurrencyPack GOLD_PACK_2 = new VirtualCurrencyPack(
			"5000 Gold",								// name
			"Get 10000 Gold!",					// description
			GOLD_PACK_2_PRODUCT_ID,								// item id
			5000,											// number of currencies in the pack
			GOLD_CURRENCY_ITME_ID,							// the currency associated with this pack
			new PurchaseWithMarket(GOLD_PACK_2_PRODUCT_ID, 8.99));
		
		public static VirtualCurrencyPack GOLD_PACK_3 = new VirtualCurrencyPack(
			"10000 Gold",								// name
			"Get 100000 Gold!",					// description
			GOLD_PACK_3_PRODUCT_ID,								// item id
			10000,											// number of currencies in the pack
			GOLD_CURRENCY_ITME_ID,							// the currency associated with this pack
			new PurchaseWithMarket(GOLD_PACK_3_PRODUCT_ID, 79.99));
		
		public const string TEST_GOOD_ITEM_ID = "fruit_cake";

		/// <summary>
		/// A SingleUseVG can be bought repeatedly, and PurchaseWithVirtualItem prices it at 225
		/// units of the item with the given id instead of real money.
		/// </summary>
		public static VirtualGood TEST_GOOD = new SingleUseVG(
			"Fruit Cake",													// name
			"Customers buy a double portion on each purchase of this cake",	// description
			"fruit_cake",							// item id
			new PurchaseWithVirtualItem(TEST_GOOD_ITEM_ID, 225));	// the way this virtual good is purchased
		
		/// <summary>
		/// The category lists the good by its literal id, so renaming the good's id means changing
		/// it here as well.
		/// </summary>
		public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
			"General", new List<string>( new string[] { "fruit_cake" } )
			);
		
		/// <summary>
		/// NONCONSUMABLE market items are bought once and then kept.
		/// </summary>
		public static NonConsumableItem NO_ADDS = new NonConsumableItem(
			"No Ads", 									// name
			"Test purchase of MANAGED item.", 	// description
			NO_ADDS_PRODUCT_ID,						// item id
			new PurchaseWithMarket(new MarketItem(NO_ADDS_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 1.79)));
		
		public static NonConsumableItem EARN_TWICE    = new NonConsumableItem(
			"Earn Twice", 									// name
			"Test purchase of MANAGED item.", 	// description
			EARN_TWICE_PRODUCT_ID,						// item id
			new PurchaseWithMarket(new MarketItem(EARN_TWICE_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 8.79)));
	}

}
