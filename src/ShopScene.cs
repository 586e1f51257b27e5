/*
 * Runs the shop overlay. Start hides the no-ads or double-earnings offer when it no longer
 * applies, then slides the panel in and opens the store. Clicks are raycast against "button"
 * objects and, after a 0.1 s delay, mapped by name to an analytics event plus a purchase, the
 * offer wall or closing. Closing shuts the store, slides the panel off to the right, resets the
 * time scale and destroys the object when the tween completes.
 */
using UnityEngine;
using System.Collections;
using com.soomla.unity.gogoblins;
using com.soomla.unity;

public class ShopScene : MonoBehaviour {
	
	public Transform no_adsSprite;
	public Transform earn_twiceSprite;
	// Use this for initialization
	void Start () {
        FlurryAgent.Instance.logEvent("[SHOP] Display");
		// A hidden sprite also blocks its purchase, because the btRemoveAds and btVip branches
		// check that the renderer is enabled.
		if (!PlayerInfo.Instance.shouldDisplayAds()){
			no_adsSprite.renderer.enabled=false;
		}
        if (StoreInventory.NonConsumableItemExists(GoGoblinsAssets.EARN_TWICE.ItemId)) {
            earn_twiceSprite.renderer.enabled=false;
        }
		appear();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetButtonDown("Fire1")) {
			RaycastHit hit;
			Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(mouseRay, out hit, 1000f)
				&& hit.transform.tag == "button"){
				Button button = hit.transform.GetComponent<Button>();
				if(button.clickAction()){
					string nameButton = hit.transform.name;
					StartCoroutine(buttonAction(nameButton));
				}
			}
		}
	}
	
	public void appear(){
		// MoveFrom starts the panel two screen widths to the left and brings it back to its placed
		// position over 0.3 s after a 0.3 s delay. For example, on an 800 px wide screen it starts
		// at x = -1600.
		iTween.MoveFrom(gameObject,iTween.Hash("position", new Vector3(-Screen.width*2, transform.position.y, -25),
																  "time",0.3f,"delay",0.3f));
                                                                  StoreController.StoreOpening();
	}
	
	public void desappear(){
        StoreController.StoreClosing();
		iTween.MoveTo(gameObject,iTween.Hash("position", new Vector3(Screen.width*2, transform.position.y, transform.position.z),
																  "time",0.3f,"oncomplete","destroyMe"));
		// Resets the time scale to normal speed, so anything that slowed or froze the game while
		// the shop was open starts again.
		Time.timeScale=1;
																	
	}
	
	public void destroyMe(){
		Destroy(gameObject, 0.1f);
	}
	
	System.Collections.IEnumerator buttonAction(string pButtonName){
		yield return new WaitForSeconds(.1f);
		if (pButtonName == "btClose"){
            FlurryAgent.Instance.logEvent("[SHOP] Close");
			desappear();
		} else if (pButtonName == "btCoins1"){
			FlurryAgent.Instance.logEvent("[SHOP] Buy Coins 1");
			StoreInventory.BuyItem(GoGoblinsAssets.GOLD_PACK_1.ItemId);
		} else if (pButtonName == "btCoins2"){
			FlurryAgent.Instance.logEvent("[SHOP] Buy Coins 2");
			StoreInventory.BuyItem(GoGoblinsAssets.GOLD_PACK_2.ItemId);
		} else if (pButtonName == "btCoins3"){
			FlurryAgent.Instance.logEvent("[SHOP] Buy Coins 3");
			StoreInventory.BuyItem(GoGoblinsAssets.GOLD_PACK_3.ItemId);
		} else if (pButtonName == "btVip" && earn_twiceSprite.renderer.enabled){
			FlurryAgent.Instance.logEvent("[SHOP] Buy Vip");
			StoreInventory.BuyItem(GoGoblinsAssets.EARN_TWICE.ItemId);
		} else if (pButtonName == "btTapJoy"){
			FlurryAgent.Instance.logEvent("[SHOP] Tap Joy");
			TapjoyPlugin.ShowOffers();
		} else if (pButtonName == "btRemoveAds" && no_adsSprite.renderer.enabled){
			FlurryAgent.Instance.logEvent("[SHOP] Remove Ads");
			StoreInventory.BuyItem(GoGoblinsAssets.NO_ADDS.ItemId);
		}
	}
	
	private void addGold(int pGold)
	{
		// When a Game component is on the main camera, the gold goes through it. Otherwise, for
		// each object named HUDButton, the gold is added to PlayerInfo and that object's HUD
		// display is refreshed.
		Game gameScript = Camera.mainCamera.GetComponent<Game>();
		if (gameScript != null)
		{
			gameScript.addGold(pGold);
		} else {
			object[] listObject=FindObjectsOfType(typeof(GameObject));
			foreach(object o in listObject){
				GameObject obj=(GameObject) o;
				if (obj.name == "HUDButton")
				{
					HudButtons hudButtonsScript = obj.GetComponent<HudButtons>();
					PlayerInfo.Instance.addGold(pGold);
					hudButtonsScript.updateGold();
				}
			}
		}
	}	
}
