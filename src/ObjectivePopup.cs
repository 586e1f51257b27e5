/*
 * Fills an objective popup: initialize sets the message sprite for the game type and writes the
 * localized level label.
 */
using UnityEngine;

public class ObjectivePopup : MonoBehaviour {
	public exSprite sprite;
	public exSpriteFont levelNumber;

	void Start () {
	
	}

	void Update () {
	
	}

	public void initialize(Constants.TYPE_OF_GAME pType){
		switch(pType)
		{
		// Only the catch type changes the sprite; other types keep the current one.
		case Constants.TYPE_OF_GAME.TYPE_CATCH:{	 
			sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName("message_catchfruits"), false);
			}
			break;
		}
		
		// For world 2, level 5, this shows the localized word for level followed by 2-5.
		levelNumber.text = LanguageManager.Instance.getString("level")+" "+PlayerInfo.Instance.currentWorld.ToString()+"-"+PlayerInfo.Instance.getCurrentLevelId().ToString();

	}
}
