/*
 * Keeps static copies of the Soomla catalogue lists and the player's balances so UI code can read
 * them without querying the store each time. Init must run after StoreController is initialized,
 * because it pulls the lists and then fills the balances.
 */
using System.Collections.Generic;
using UnityEngine;
using com.soomla.unity;

namespace com.soomla.unity.gogoblins {
	/** 
	 * This class serves as a way to hold data retrieved from the store about
	 * the user.
	 * 
	 * This is a great place to put our economy's balances.
	 * 
	 */
	public class LocalStoreInfo {

		/** Store Economy Values **/
		public static int CurrencyBalance = 0;					// The amount of gold that the user has.
		public static Dictionary<string, int> GoodsBalances = new Dictionary<string, int>();	// Map of inventory item ItemId to the user's balance in that item.
		public static List<VirtualCurrency> VirtualCurrencies = null;			// Virtual currencies list
		public static List<VirtualGood> VirtualGoods = null;					// Virtual goods list
		public static List<VirtualCurrencyPack> VirtualCurrencyPacks = null;	// Virtual currency packs list
		public static List<NonConsumableItem> NonConsumableItems = null;		// Non-consumable item list


		/// <summary>
		/// Iterates VirtualGoods, so Init must have run first; a foreach over a null list throws.
		/// Each good's entry is overwritten, so repeated calls just refresh.
		/// </summary>
		public static void UpdateBalances() {
			CurrencyBalance = StoreInventory.GetItemBalance(GoGoblinsAssets.GOLD_CURRENCY_ITME_ID);

			foreach (VirtualGood g in VirtualGoods) {
				GoodsBalances[g.ItemId] = StoreInventory.GetItemBalance(g.ItemId);
			}

		}
		
		public static void Init() {
			VirtualCurrencies = StoreInfo.GetVirtualCurrencies();
			VirtualGoods = StoreInfo.GetVirtualGoods();
			VirtualCurrencyPacks = StoreInfo.GetVirtualCurrencyPacks();
			NonConsumableItems = StoreInfo.GetNonConsumableItems();

			UpdateBalances();
		}
	}

}
