/*
 * Shows the level grid for the current world: it creates 20 level buttons in 4 columns, each
 * initialised from PlayerInfo with its letter, unlocked flag and medals. Start resets the current
 * level, finds the HUD by name and may show a one-time rate-it popup. Clicking an unlocked level
 * stores it as the current level, slides the scene's objects left and then loads that level's
 * scene. A rate-it button opens the game's store page and dismisses the popup.
 */
using System;
using UnityEngine;
using System.Collections;

public class LevelSelectionScene : MonoBehaviour 
{
	public Level LevelPrefab;
	
	private float levelPrefabWidth;
	private float levelPrefabHeight;
	private float margeX = 10.0f;
	private float margeY = 10.0f;
	
	private Background background;
	private HudButtons hudButtons;
	private PopupConfirmation currentPopup;
	public PopupConfirmation rateItPopup;

	// Use this for initialization
	void Start()
	{	
		// -1 marks that no level is selected; setCurrentLevel(-1) below does the same for the
		// regular level.
		PlayerInfo.Instance.currentTuesdayLevel = -1;

		// Takes the first GameObject named "HUDButton"; its popup state later gates clicks in
		// Update.
		object[] data = FindObjectsOfType(typeof(GameObject));

		foreach (object o in data) 
		{
			GameObject obj = (GameObject)o;
			if(obj.name == "HUDButton")
			{
				hudButtons = obj.GetComponent<HudButtons>();
				break;
			}
		}

		PlayerInfo.Instance.setCurrentLevel(-1);
		
		levelPrefabHeight = LevelPrefab.GetComponent<exSprite>().height;
		levelPrefabWidth = LevelPrefab.GetComponent<exSprite>().width;
						
		// Creates levels 1 to 20 inclusive.
		for(short level = 1; level < 21; level++)
		{
			createNewLevel(level);
		}

		// Shown at most once: only when it has not been shown before and the total score is over
		// 100000; the flag is stored right away.
		if(!PlayerInfo.Instance.hasShownRateIt() && PlayerInfo.Instance.getTotalScore() > 100000)
		{
			currentPopup = Instantiate(this.rateItPopup, new Vector3(0, 0, -25), Quaternion.identity) as PopupConfirmation;
			PlayerInfo.Instance.setHasShownRateItPopupUp();
			currentPopup.transform.parent = this.gameObject.transform;
		}

		Camera.mainCamera.GetComponent<CameraAdapter>().background.setToLightBlack();
	}
	
	// Update is called once per frame
	void Update () 
	{	
		// Level clicks are ignored while either the HUD popup or this scene's own popup is open.
		if(hudButtons.currentPopup == null && Input.GetButtonDown("Fire1"))
		{
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit, 100))
			{
				if(hit.transform.tag == "level" && currentPopup == null) // level button clicked
				{
					Button button = hit.transform.GetComponent<Button>();
					if(button.clickAction())
					{
						Level level = hit.transform.GetComponent<Level>();
						
						// Locked levels react to the click but do not load.
						if(level.isUnlocked)
						{
							goToSelectLevel(level.getId());
						}
					}
				}
				else if(hit.transform.name == "btRateIt")
				{
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.calralor.gogoblins");
					currentPopup.desappear();
				}
			}
		}
	}

	private void goToSelectLevel(short plevel)
	{
		PlayerInfo.Instance.setCurrentLevel (plevel);
		StartCoroutine(launcheLevel(plevel));		
	}

	IEnumerator launcheLevel(short plevel)
	{
		goAway();
		yield return new WaitForSeconds(0.3f);	
		// The scene name is built from the world and level numbers; for example, world 2, level 7
		// loads "World2Level7".
		ScenesManager.Instance.changeScene("World" + PlayerInfo.Instance.currentWorld.ToString() + "Level" + plevel.ToString());
	}
	
	private void createNewLevel(short pId)
	{
		// Column is (pId − 1) % 4 and row is (pId − 1) / 4. x is -2 + column × (width + margin) +
		// width / 2, and y steps down one cell pitch per row from the top border minus one level
		// height. For example, level 6 is in column 1, row 1.
		Level level = (Level) Instantiate(LevelPrefab, 
		                                  new Vector3((-2 + (((pId-1)%4)) * (levelPrefabWidth + margeX) + (levelPrefabWidth/2)), 
		                                              CameraAdapter.getYTopBorder() - levelPrefabHeight - ((levelPrefabHeight + margeY) * ((pId-1)/4)),
		                                              0),
		                                  Quaternion.identity);
		level.transform.parent = this.gameObject.transform;
		level.inititialize(pId, 0, PlayerInfo.Instance.getLetterForThisLevel(pId), PlayerInfo.Instance.isLevelUnlocked(pId));
		level.setMedalsType(PlayerInfo.Instance.getMedalsForThisLevel(pId));
		
		// Staggered slide-in from x = 1000: level 1 starts after 0.35 s, level 20 after 1.3 s.
		iTween.MoveFrom(level.gameObject, iTween.Hash("position", new Vector3(1000, level.transform.position.y, level.transform.position.z), "time", 0.3f, "delay", 0.3f + (0.05 * pId)));
	}
	
	private void goAway()
	{
		object[] data = FindObjectsOfType(typeof(GameObject));
		
		foreach (object o in data) 
		{
			GameObject obj = (GameObject) o;

			// Slides backgrounds, world and level objects and the HUD left over 0.3 s, matching
			// the 0.3 s wait in launcheLevel before the scene changes.
			if(obj.name.Contains("Background") || obj.name.Contains("World") || obj.name.Contains("Level") || obj.name == "HUDButton")
			{
				iTween.MoveTo(obj, iTween.Hash("position",new Vector3(-1000, obj.transform.position.y, obj.transform.position.z), 
					                                                      "time", 0.3f, 
					                                                      "delay", 0.01f));
			}
		}
	}
}
