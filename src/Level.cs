/*
 * A tile of the level screen: the level number (in the button's label), the letter found in the
 * level, a lock when the level is locked and the best medal won.
 */
using UnityEngine;

public class Level : Button {
	public exSpriteFont letter;
	public exSprite lockSprite;
	public MiniMedals medals;
	private short id;

	public bool isUnlocked { get; private set; }

	// pScore is not shown: the level screen passes 0.
	public void inititialize(short pId, int pScore, char pLetter, bool pIsUnlocked){
		id = pId;
		isUnlocked = pIsUnlocked;
		if(label != null){
			label.text = pId.ToString();
		}
		if(letter != null){
			letter.text = pLetter == ' ' ? "" : pLetter.ToString();
		}
		if(lockSprite != null){
			lockSprite.renderer.enabled = !pIsUnlocked;
		}
		GetComponent<exSprite>().color = pIsUnlocked ? new Color(1f, 1f, 1f) : new Color(0.5f, 0.5f, 0.5f);
	}

	public short getId(){
		return id;
	}

	// -1 (no medal) hides it, 0 to 3 bronze to platinum.
	public void setMedalsType(short pMedalType){
		if(medals != null){
			medals.setType(pMedalType);
		}
	}
}
