/*
 * Runs the menu flow from the camera object. changeScene destroys the current menu prefab, records
 * its name for going back, instantiates the next one and sets the HUD buttons to match. It also
 * queues pop-up notices so that only one shows at a time, and sets the sound volume from the
 * player's setting on Awake. Static screen-edge values support layout, leaving room at the bottom
 * when ads show.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraAdapter : MonoBehaviour {
	public ShopScene popupShop;
	public AchievementMessage achievementMessagePrefab;
	public InformationMessage informationMessage;
	public Transform informationPopup;
	public PopupConfirmation confirmationPopup;
	public Background background;
	public WorldOverMessage worldOverMessage;
	public PopupConfirmation tutorialPopup;
	public TitleScenes titleScene;
	public OptionsScenes optionsScene;
	public WorldSelectionScene worldScene;
	public LevelSelectionScene levelScene;
	public AchievementsScenes achievementScene;
	public HatSelectionScene themeScene;
	public HighscoresScenes highScoreScene;
    public MoreGamesScene moreGamesScene;
	public HudButtons hudButtons;
	public Transform currentScene;
	/// <summary>
	/// Notices waiting while currentMessage is showing.
	/// </summary>
	List<InformationMessage> listOfMessages;
	InformationMessage currentMessage;
	
	// Use this for initialization
	void Start () {
		// The create methods below also build the list if it is missing, so they work even if
		// called before Start.
		listOfMessages = new List<InformationMessage>();
		if(hudButtons != null){
			hudButtons.setAllBottomButtons(false);
		}
	}

	void Awake() {
		mustDisableSound();
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
	/// <summary>
	/// Prefabs are matched by substring because instantiated objects get a "(Clone)" suffix, so a
	/// name read back such as "WorldSelectionScene(Clone)" still picks the right branch. The old
	/// scene's name is saved before it is destroyed so changeToPreviousScene can find where to
	/// return.
	/// </summary>
	public void changeScene(string pNextScene) {
		if(currentScene != null){
			ScenesManager.previousScene = currentScene.name;
			Destroy(currentScene.gameObject);
		}
		
		if(pNextScene.Contains("OptionsScene")){
			OptionsScenes newScene = Instantiate(optionsScene) as OptionsScenes;
			currentScene = newScene.transform;
			hudButtons.hideAchievementAndThemeButtons();
		}
		else if(pNextScene.Contains("TitleScene")){
			TitleScenes newScene = Instantiate(titleScene) as TitleScenes;
			currentScene = newScene.transform;
			hudButtons.setAllBottomButtons(false);
		}	
		else if(pNextScene.Contains("WorldSelectionScene")){
			WorldSelectionScene newScene = Instantiate(worldScene) as WorldSelectionScene;
			currentScene = newScene.transform;
			hudButtons.setAllBottomButtons(true);
		}
		else if(pNextScene.Contains("LevelSelectionScene")){
			LevelSelectionScene newScene = Instantiate(levelScene) as LevelSelectionScene;
			currentScene = newScene.transform;
			hudButtons.setAllBottomButtons(true);
		}
		else if(pNextScene.Contains("ThemesScene")){
			HatSelectionScene newScene = Instantiate(themeScene) as HatSelectionScene;
			currentScene = newScene.transform;
			hudButtons.hideAchievementAndThemeButtons();
		}
		else if(pNextScene.Contains("HighScoreScene")){
			HighscoresScenes newScene = Instantiate(highScoreScene) as HighscoresScenes;
			currentScene = newScene.transform;
			hudButtons.hideAchievementAndThemeButtons();
		}
		else if(pNextScene.Contains("MoreGamesScene")){
			MoreGamesScene newScene = Instantiate(moreGamesScene) as MoreGamesScene;
			currentScene = newScene.transform;
			hudButtons.hideAchievementAndThemeButtons();
		}
		else if(pNextScene.Contains("AchievementsScene")){
			AchievementsScenes newScene = Instantiate(achievementScene) as AchievementsScenes;
			currentScene = newScene.transform;
			hudButtons.hideAchievementAndThemeButtons();
		}else if(pNextScene.Contains("Exit")){
			Destroy(gameObject, 0.1f);
			Application.Quit();
		}
	}	
	
	public string getCurrentSceneName(){
		if(currentScene != null){
			return currentScene.gameObject.name;
		}
		// With no scene loaded yet, the title scene is reported as current.
		return "TitleScene";
	}
	
	public void changeToPreviousScene(){
		changeScene(ScenesManager.getPreviousScene(getCurrentSceneName()));
	}
	
	public void displayShop() {
	}
	
	public void mustDisableSound(){
		if(PlayerInfo.Instance.isSoundOn()){
			AudioListener.volume = 1;
		}
		else{
			AudioListener.volume = 0;
		}
	}
	
	public static float getCameraSize(){
		return Camera.main.orthographicSize;
	}
	
	public static float getXLeftBorder(){
		// Screen.width is an int, so the halving truncates: a width of 1025 gives -512 here and
		// 512 on the right.
		return (-Screen.width/2);
	}
	
	public static float getXRightBorder(){
		return (Screen.width/2);
	}
	
	public static float getYTopBorder(){
		return Camera.main.orthographicSize;
	}
	
	public static float getYBottomBorder(){
		float margin = 0f;
		
		// With ads showing, the bottom is raised by 100 units: an orthographic size of 480 gives
		// -380 instead of -480.
		if(PlayerInfo.Instance.shouldDisplayAds()){
			margin = 100f;
		}
		return (-Camera.main.orthographicSize + margin);
	}

	/// <summary>
	/// Only when nothing is current does this show the first non-null queued notice, which becomes
	/// current. A destroyed notice compares equal to null in Unity, so the list is cleared once every
	/// entry is gone.
	/// </summary>
	public void checkNextMessageToDisplay(){
		if(currentMessage == null){
			if(listOfMessages != null && listOfMessages.Count > 0){
				bool hasSomethingToDisplay = false;
				foreach (InformationMessage message in listOfMessages) {
					if(message != null){
						currentMessage = message;
						message.display();
						hasSomethingToDisplay = true;
						break;
					}
				}
				if(!hasSomethingToDisplay){
					listOfMessages.Clear();
				}
			}

		}
	}

	public InformationMessage createNewInformationMessage(string pMessage){
		// Each notice spawns at x -1000 and z -45, keeping the prefab's y. The first becomes
		// current and shows at once; later ones wait in the list.
		InformationMessage newMessage = (InformationMessage)Instantiate(informationMessage, new Vector3(-1000, informationMessage.transform.position.y, -45), Quaternion.identity);
		newMessage.message.text = pMessage;
		if(currentMessage == null){
			currentMessage = newMessage;
			newMessage.display();
		}
		else{
			if(listOfMessages == null){
				listOfMessages = new List<InformationMessage> ();
			}
			listOfMessages.Add(newMessage);
		}
		return newMessage;
	}

	public WorldOverMessage createNewWorldOverMessage(int pWorldId){
		WorldOverMessage newMessage = (WorldOverMessage)Instantiate(worldOverMessage, new Vector3(-1000, worldOverMessage.transform.position.y, -45), Quaternion.identity);
		// World ids start at 1 while the message takes a 0-based index, so world 1 passes 0.
		newMessage.initialize(pWorldId - 1);
		if(currentMessage == null){
			currentMessage = newMessage;
			newMessage.display();
		}
		else{
			if(listOfMessages == null){
				listOfMessages = new List<InformationMessage> ();
			}
			listOfMessages.Add(newMessage);
		}
		return newMessage;
	}
	
	
	public AchievementMessage createNewAchievement(Achievements pAchievement){
		AchievementMessage newMessage = (AchievementMessage)Instantiate(achievementMessagePrefab, new Vector3(-1000, achievementMessagePrefab.transform.position.y, -45), Quaternion.identity);
		newMessage.initialize(pAchievement);
		if(currentMessage == null){
			currentMessage = newMessage;
			newMessage.display();
		}
		else{
			if(listOfMessages == null){
				listOfMessages = new List<InformationMessage> ();
			}
			listOfMessages.Add(newMessage);
		}
		return newMessage;
	}


}
