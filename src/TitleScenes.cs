/*
 * Runs the title screen. Start reports the total score to the leaderboard when signed in and
 * forwards any pending scene request. It also either hides the premium button or, once per
 * PlayerInfo instance, sets up a banner and interstitial ads. Clicks on visible "button" objects
 * are mapped by name to scene changes, the premium popup, the no-ads purchase or the leaderboard.
 * The Android back key quits. The rank coroutines post a form with the player name, then parse the
 * XML reply into the rank text and league image, or record the uploaded score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using com.soomla.unity;
using com.soomla.unity.gogoblins;


public class TitleScenes : MonoBehaviour {
	
	public IncrementalText rankValue;
	public exSprite rankImage;
    public PopupConfirmation premiumPopup;
	public Button buttonPremium;
    public Button buttonMoreGames;

    private PopupConfirmation currentPopup;

	// Use this for initialization
	void Awake () {
		
	}

    void Start()
    {
        Camera.main.GetComponent<CameraAdapter>().currentScene = transform;
		Camera.main.GetComponent<CameraAdapter>().background.setToNormal();
		// The rank image stays hidden until getRank has a rank to show.
		rankImage.renderer.enabled = false;
		Debug.Log ("Prime31 is signed in? " + PlayGameServices.isSignedIn());
		
		if (PlayGameServices.isSignedIn())
		{
			PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", PlayerInfo.Instance.getTotalScore());
		}
		/*
		 * Load new scene if any
		 */
		string nextSceneToLoad = ScenesManager.getNextSceneToLoad();
		if (nextSceneToLoad!=null)
		{
			Camera.main.GetComponent<CameraAdapter>().changeScene(nextSceneToLoad);
		}
		
		// When ads are off, the premium button is hidden and deactivated. Update also ignores
		// buttons whose renderer is disabled.
		if (!PlayerInfo.Instance.shouldDisplayAds())
		{
			buttonPremium.renderer.enabled=false;
			buttonPremium.label.renderer.enabled=false;
			buttonPremium.setActive(false);
		} else if (!PlayerInfo.Instance.hasInitAds)
		{
			// Set before the calls below, so returning to this scene does not create a second
			// banner.
			PlayerInfo.Instance.hasInitAds = true;
			// Screens wider than 768 px get the larger banner unit.
			if (Screen.currentResolution.width > 768)
			{
				MoPubAndroid.createBanner("YOUR_MOPUB_BANNER_AD_UNIT_LARGE", MoPubAdPlacement.BottomCenter);	
			} else {
				MoPubAndroid.createBanner("YOUR_MOPUB_BANNER_AD_UNIT_SMALL", MoPubAdPlacement.BottomCenter);
			}
			ChartBoostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
			ChartBoostAndroid.onStart();
			ChartBoostAndroid.cacheInterstitial();
		}
    }
	
	IEnumerator displayRank()
	{
		string urlplayerRank="https://www.scoreoid.com/api/getPlayerRank";
		WWWForm form = new WWWForm();
		form.AddField("api_key", "YOUR_SCOREOID_API_KEY");
		form.AddField("game_id", "YOUR_SCOREOID_GAME_ID");
		form.AddField("response", "xml");
		form.AddField("username", PlayerInfo.Instance.getPlayerName());
		WWW www = new WWW(urlplayerRank,form);
		
		yield return www;
		// Only a reply with no transport error is parsed.
		if (www.error==null)
		{
			Debug.Log("request completed!: "+www.text);
			getRank(www.text);
		}
	    else
	    {
	        Debug.Log("WWW Error: "+ www.error);
	    }
	}
	
	IEnumerator createScore()
	{
		int score = PlayerInfo.Instance.getTotalScore();
		// Uploads only for a named player and when mustUploadScore accepts this total.
		if (PlayerInfo.Instance.getPlayerName() != "default" && PlayerInfo.Instance.mustUploadScore(score)){
			string urlCreateScore="https://www.scoreoid.com/api/createScore";
			WWWForm form = new WWWForm();
			form.AddField("api_key", "YOUR_SCOREOID_API_KEY");
			form.AddField("game_id", "YOUR_SCOREOID_GAME_ID");
			form.AddField("response", "xml");
			form.AddField("username", PlayerInfo.Instance.getPlayerName());
			form.AddField("score", score);
			
			WWW www = new WWW(urlCreateScore,form);
			
			yield return www;
			if (www.error==null)
			{
				// The last uploaded score is recorded only after the request succeeds, so a failed
				// upload can be sent again.
				PlayerInfo.Instance.setLastScoreUploaded(score);
				Debug.Log("request completed!: "+www.text);
			}
		    else
		    {
		        Debug.Log("WWW Error: "+ www.error);
		    }
		}
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetButtonDown("Fire1")) {
			RaycastHit hit;
			Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(mouseRay, out hit, 100f)
				&& hit.transform.tag == "button"){
				Button button = hit.transform.GetComponent<Button>();
				// The renderer check makes hidden buttons, such as the premium button when ads are
				// off, ignore clicks.
				if(button.clickAction() && button.transform.renderer.enabled){
					string nameButton = hit.transform.name;
					buttonAction(nameButton);
				}
			}
		}
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                 Application.Quit();
            }
         }
	}
	
	void buttonAction(string pButtonName){
		if (pButtonName == "btArcade" && currentPopup==null){
			// goAway closes the store before each scene change away from this screen.
			goAway();
			Camera.mainCamera.GetComponent<CameraAdapter>().changeScene("WorldSelectionScene");
		}
		else if (pButtonName == "btPremium" && currentPopup==null){
                // Opens the store to match the popup, whose btPremiumOk button buys the no-ads
                // item.
                StoreController.StoreOpening();
                currentPopup =(PopupConfirmation)GameObject.Instantiate(premiumPopup, new Vector3(0,0,-25), Quaternion.identity);
                currentPopup.transform.parent=gameObject.transform;
		}
		else if (pButtonName == "btOptions" && currentPopup==null){
			goAway();
			Camera.mainCamera.GetComponent<CameraAdapter>().changeScene("OptionsScene");
            
		} else if (pButtonName == "btHighScore" && currentPopup==null){
            // When not signed in, authentication is requested and the score is submitted before
            // the leaderboard is shown.
            if (!PlayGameServices.isSignedIn())
            {
                PlayGameServices.authenticate();
				PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", PlayerInfo.Instance.getTotalScore());
            }
			PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID",GPGLeaderboardTimeScope.AllTime);
        }
		else if (pButtonName == "btMoreGames" && currentPopup==null){
            goAway();
            Camera.mainCamera.GetComponent<CameraAdapter>().changeScene("MoreGamesScene");
        } else if (pButtonName == "btPremiumOk" && currentPopup!=null){
            StoreInventory.BuyItem(GoGoblinsAssets.NO_ADDS.ItemId);
        }
	}

	
	void goAway(){
        StoreController.StoreClosing();
	}
	
	public void getRank(string pXmlFile){
		XmlDocument xmlDocument=new XmlDocument();
		// With no resolver, the parser does not fetch external resources referenced by the reply.
		xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(pXmlFile);
        // Selects rank elements at any depth, but the break means only the first is used.
        // Int32.Parse throws if its text is not a whole number.
        XmlNodeList nodeList=xmlDocument.SelectNodes ("//rank");
        foreach (XmlNode node in nodeList) 
		{
			int rank = System.Int32.Parse(node.InnerText);
			rankValue.setText(rank);
        	// The image name is "rank_" followed by the league that Constants.getLeague returns
        	// for the rank.
        	rankImage.SetSprite(rankImage.atlas, rankImage.atlas.GetIndexByName("rank_" + Constants.getLeague(rank)), false);
			rankImage.renderer.enabled=true;
			break;
		}
        
	}
	

}
