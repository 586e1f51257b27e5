/*
 * Reacts to Soomla store events. The constructor subscribes once, and each completed market
 * purchase grants its reward through PlayerInfo, then pushes the new totals to whichever HUD or
 * in-game gold display is loaded.
 */
using UnityEngine;
using soomla = com.soomla.unity;

namespace com.soomla.unity.gogoblins {
	/** 
	 * This is a great place to listen to Soomla events to update your game UI.
	 * 
	 * In this example, we listen to OnMarketPurchase and update the UI 
	 * of the whole game to reflect new balance and new inventory if there are
	 * any.
	 */
	public class StoreEventHandler {
	
		public StoreEventHandler () {	
			Events.OnMarketPurchase += onMarketPurchase;
			Events.OnOpeningStore += onOpeningStore;
		}

		public void onOpeningStore(){
			Debug.Log("onOpeningStore ");
		}

		public void onMarketPurchase(PurchasableVirtualItem pvi){
			
			Debug.Log("Going to purchase an item with productId: " + pvi.ItemId);
			
			// The no-ads item also gives 200 gold, and the three packs add 1, 10 and 20 tickets.
			// Any other item, such as Earn Twice, grants nothing here but still refreshes the
			// display.
			if(pvi.ItemId == GoGoblinsAssets.NO_ADDS_PRODUCT_ID){
				PlayerInfo.Instance.disableAds();
				PlayerInfo.Instance.addGold(200);
				}
			else if(pvi.ItemId == GoGoblinsAssets.GOLD_PACK_1_PRODUCT_ID){
				PlayerInfo.Instance.addTicket(1);
			}
			else if(pvi.ItemId == GoGoblinsAssets.GOLD_PACK_2_PRODUCT_ID){
				PlayerInfo.Instance.addTicket(10);
			}
			else if(pvi.ItemId == GoGoblinsAssets.GOLD_PACK_3_PRODUCT_ID){
				PlayerInfo.Instance.addTicket(20);
			}
			
			// The first HudButtons found wins; only when none exists is the Game screen's gold
			// label updated.
			object[] hudButtonsFound = GameObject.FindObjectsOfType(typeof(HudButtons));
			if(hudButtonsFound.Length > 0){
				HudButtons hudButtons = (HudButtons) hudButtonsFound[0];
				hudButtons.gold.setText(PlayerInfo.Instance.getGold());
				hudButtons.updateTicket();
			}
			else{
				//in game
				object[] gamesFound = GameObject.FindObjectsOfType(typeof(Game));
				if(gamesFound.Length > 0){
					Game game = (Game) gamesFound[0];
					game.goldValueText.setText(PlayerInfo.Instance.getGold());
				}
				 
			}
		}

	}
}
