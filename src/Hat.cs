/*
 * A tile of the hats screen: shows hat id's sprite (named as Goblin.changeHat names it) and
 * whether the hat is locked, unlocked or equipped.
 */
using UnityEngine;

public class Hat : Button {
	public exSprite hatSprite;
	public exSprite lockSprite;
	public exSprite equipedSprite;
	private short id;

	public void init(short pId){
		id = pId;
		hatSprite.SetSprite(hatSprite.atlas, hatSprite.atlas.GetIndexByName("hat_" + (id / 5).ToString("00") + "_0" + (id % 5)), false);
		updateDisplay();
	}

	public short getId(){
		return id;
	}

	public bool isHatUnlocked(){
		return PlayerInfo.Instance.isHatUnlocked(id);
	}

	public bool isHatEquiped(){
		return PlayerInfo.Instance.isHatEquiped(id);
	}

	// Locked: dark tile, black hat and the lock; unlocked: grey tile; equipped: bright tile and the mark.
	public void updateDisplay(){
		bool unlocked = isHatUnlocked();
		bool equiped = isHatEquiped();
		GetComponent<exSprite>().color = equiped ? new Color(1f, 1f, 1f) : (unlocked ? new Color(0.6f, 0.6f, 0.6f) : new Color(0.3f, 0.3f, 0.3f));
		hatSprite.color = unlocked ? new Color(1f, 1f, 1f) : new Color(0f, 0f, 0f);
		if(lockSprite != null){
			lockSprite.renderer.enabled = !unlocked;
		}
		if(equipedSprite != null){
			equipedSprite.renderer.enabled = equiped;
		}
		if(label != null){
			label.text = equiped ? LanguageManager.Instance.getString("hat_equiped") : (unlocked ? "" : LanguageManager.Instance.getString("hat_locked"));
		}
	}
}
