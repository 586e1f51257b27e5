/*
 * Keeps scene navigation state in static fields and loads scenes through Unity's level loader.
 * changeScene records the scene being left before loading, and getPreviousScene uses that record
 * for some screens.
 */
using UnityEngine;

public class ScenesManager {
	private static readonly ScenesManager instance = new ScenesManager();
	public static string previousScene;
	private static string currentScene;
	public static string nextSceneToLoad;
	
	ScenesManager()
	{
	}
	
	public static ScenesManager Instance
	{
		get {return instance;}
	}
	
	public static string getNextSceneToLoad() {
		// One-shot request: the value is handed out once and cleared, so a second call returns
		// null until something sets it again.
		string nextSceneToLoad=ScenesManager.nextSceneToLoad;
		ScenesManager.nextSceneToLoad=null;
		return nextSceneToLoad;
	}
	
	/*
	 * Return the previous scene according to the choice graph 
	 */
	public static string getPreviousScene(string pCurrentSceneName)
	{
		// Names are matched by substring in this order. For example, "LevelSelectionScene" gives
		// "WorldSelectionScene" and "TitleScene" gives "Exit". A hat or achievements screen with
		// no recorded scene, or any unlisted name, falls back to "TitleScene".
		if (pCurrentSceneName.Contains("WorldSelectionScene"))
		{
			return "TitleScene";
		} else if (pCurrentSceneName.Contains("LevelSelectionScene"))
		{
			return "WorldSelectionScene";
		} else if (pCurrentSceneName.Contains("HatSelectionScreen") && previousScene!=null)
		{
			return previousScene;
		} else if (pCurrentSceneName.Contains("AchievementsScene") && previousScene!=null){
			return previousScene;
		}
		else if (pCurrentSceneName.Contains("TitleScreen") || pCurrentSceneName == "TitleScene")
		{
			return ("Exit");
		}
		return "TitleScene";
	}
	
	public void changeToPreviousScene(string pCurrentSceneName)
	{
		changeScene(getPreviousScene(pCurrentSceneName));
	}

	public void changeScene(string pNextSceneName){
		// Must run before LoadLevel, while loadedLevelName still names the scene being left.
		ScenesManager.previousScene=Application.loadedLevelName;
		currentScene=pNextSceneName;
		Application.LoadLevel(pNextSceneName);
	}
}
