/*
 * Starts the store and offer-wall services once per run and keeps them alive across scenes. Awake
 * makes the first instance a persistent singleton and hooks the Tapjoy callbacks. Start then
 * initializes Soomla with the game's catalogue, creates the purchase handler, connects to Tapjoy
 * for the current platform and asks for the point balance. Earned offer-wall points become gold.
 */
using UnityEngine;
using System.Collections.Generic;
using soomla = com.soomla.unity;

public class StoreManager : MonoBehaviour {
	
	private string FLURRY_API = "YOUR_FLURRY_API_KEY";

	/// <summary>
	/// Set by the first Awake; later copies see it non-null and remove themselves.
	/// </summary>
	private static StoreManager instance = null;

	void Start(){
		soomla.StoreController.Initialize(new soomla.gogoblins.GoGoblinsAssets());
		soomla.gogoblins.LocalStoreInfo.Init();

		// Start our event handler
		handler = new soomla.gogoblins.StoreEventHandler();

		if(Application.platform == RuntimePlatform.Android) {
			// On Android the current thread is attached to the Java VM before the Tapjoy plugin
			// calls that follow.
			AndroidJNI.AttachCurrentThread();
			
		}
		TapjoyPlugin.EnableLogging(true);
		
		if(Application.platform == RuntimePlatform.Android) {
			TapjoyPlugin.RequestTapjoyConnect("YOUR_ANDROID_TAPJOY_APP_ID", "YOUR_ANDROID_TAPJOY_SECRET_KEY");
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add ("TJC_OPTION_COLLECT_MAC_ADDRESS", "1");
			
			TapjoyPlugin.RequestTapjoyConnect("YOUR_IOS_TAPJOY_APP_ID", "YOUR_IOS_TAPJOY_SECRET_KEY", parameters);
		}
		
		TapjoyPlugin.GetTapPoints();
	}
	
	/// <summary>
	/// Held statically so the handler and its event subscriptions last for the whole run.
	/// </summary>
	private static soomla.gogoblins.StoreEventHandler handler;

	void Awake() {
		
	    if (instance == null) {
	        instance = this;
	        DontDestroyOnLoad(gameObject);

			TapjoyPlugin.getTapPointsSucceeded += HandleGetTapPointsSucceeded;
			TapjoyPlugin.getTapPointsFailed += HandleGetTapPointsFailed;
			TapjoyPlugin.spendTapPointsSucceeded += HandleSpendTapPointsSucceeded;
			TapjoyPlugin.spendTapPointsFailed += HandleSpendTapPointsFailed;
			TapjoyPlugin.awardTapPointsSucceeded += HandleAwardTapPointsSucceeded;
			TapjoyPlugin.awardTapPointsFailed += HandleAwardTapPointsFailed;
			TapjoyPlugin.tapPointsEarned += HandleTapPointsEarned;

		}
	 	else {
	        // Destroy(this) removes only this component; the duplicate's GameObject is left in
	        // place.
	        Destroy (this);
	    }
	}
	

	/// <summary>
	/// Removing a handler that was never added leaves the event as it was, so a removed duplicate
	/// running this changes nothing.
	/// </summary>
	void OnDisable() {
		TapjoyPlugin.getTapPointsSucceeded -= HandleGetTapPointsSucceeded;
		TapjoyPlugin.getTapPointsFailed -= HandleGetTapPointsFailed;
		TapjoyPlugin.spendTapPointsSucceeded -= HandleSpendTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsFailed -= HandleSpendTapPointsFailed;
		TapjoyPlugin.awardTapPointsSucceeded -= HandleAwardTapPointsSucceeded;
		TapjoyPlugin.awardTapPointsFailed -= HandleAwardTapPointsFailed;
		TapjoyPlugin.tapPointsEarned -= HandleTapPointsEarned;
	}

	public void OnApplicationPause(bool pause) {
	}
	
	public void OnApplicationQuit() {
	}
	
	private void OnDestroy () {
	
	}
	
	// Tap point functions
		
	private void HandleGetTapPointsSucceeded(int points) {
	}
	
	public void HandleGetTapPointsFailed() {
		print ("HandleGetTapPointsFailed");
	}
	
	public void HandleSpendTapPointsSucceeded(int points) {
		print ("HandleSpendTapPointsSucceeded: " + points);
	}
	
	public void HandleSpendTapPointsFailed() {
		print ("HandleSpendTapPointsFailed");
	}
	
	public void HandleAwardTapPointsSucceeded() {
		print ("HandleAwardTapPointsSucceeded ");
	}
		
	public void HandleAwardTapPointsFailed() {
		print ("HandleAwardTapPointsFailed");
	}
	
	/// <summary>
	/// Points are credited as gold one for one: 50 earned points add 50 gold, after which Tapjoy
	/// shows its standard earned-currency alert.
	/// </summary>
	public void HandleTapPointsEarned(int points) {
		print ("CurrencyEarned: " + points);
		
		PlayerInfo.Instance.addGold(points);
		
		TapjoyPlugin.ShowDefaultEarnedCurrencyAlert();		
	}

	void Update(){
	}
}
