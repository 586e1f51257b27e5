/*
 * Fills the end-of-level popup through its public setters: medal, score, gold, ticket, high score
 * and the best goblin. Start hides the high-score text, the ticket label and the ticket sprite. It
 * also hides the VIP card unless the store inventory holds the EARN_TWICE non-consumable.
 * setBestGoblin scales the goblin up from zero and stores its name and hat. When that tween ends,
 * finishInitGoblin writes the name, puts on the hat and plays the eat animation.
 */
using UnityEngine;
using com.soomla.unity;
using com.soomla.unity.gogoblins;

public class PopupWin : MonoBehaviour {

	public MiniMedals miniMedals;
	public exSpriteFont titleLevel;
	public IncrementalText score;
	public exSpriteFont newHighScore;
	public exSpriteFont gold;
	public exSpriteFont ticketFont;
	public exSprite ticketSprite;
	public exSpriteFont goblinScore;
	public exSpriteFont goblinName;
	public exSprite vipCard;

	public Goblin bestGoblin;
	private string nameGoblin;
	private int hatId;

	// Use this for initialization
	void Start () {
		if(newHighScore != null){
			newHighScore.renderer.enabled = false;
		}

		// Owning EARN_TWICE is what keeps the VIP card visible; the same check doubles the gold
		// shown in displayGoldWin.
		if(!StoreInventory.NonConsumableItemExists(GoGoblinsAssets.EARN_TWICE.ItemId)){
			if(vipCard != null){
				vipCard.renderer.enabled = false;
			}
		}

		if(ticketFont != null){
			ticketFont.renderer.enabled = false;
		}
		if(ticketSprite != null){
			ticketSprite.renderer.enabled = false;
		}	
	}
	
	void Awake () {
	}

	void Update () {
	}


	public void setMedalsType(short pMedalType){
		if(miniMedals != null){
			miniMedals.setType(pMedalType);
		}
	}

	public void setScore(int pScore){
		if(score != null){
			score.setTextDirect(pScore);
		}
	}
	public void setBestGoblin(string pGoblinName, int pGoblinHat, int pGoblinScore){

		iTween.ScaleFrom(bestGoblin.gameObject, iTween.Hash("x",0f, "y",0f, "time", 0.5f, "delay",0.2f, "oncomplete","finishInitGoblin", "onCompleteTarget", gameObject, "easetype","EaseOutElastic"));

		nameGoblin = pGoblinName;
		hatId = pGoblinHat;
		// The score text is set at once, while the name and hat wait for the end of the tween.
		goblinScore.text = pGoblinScore.ToString()+" pts";
	}

	/// <summary>
	/// Although private, this is reached by name through iTween's oncomplete, with this object
	/// given as the onCompleteTarget.
	/// </summary>
	private void finishInitGoblin(){
		goblinName.text = nameGoblin;
		bestGoblin.changeHat(hatId);
		bestGoblin.playAnimation("eatAnimation");
	}

	public void displayGoldWin(short pGold){
		gold.text = "+"+pGold.ToString();

		if(StoreInventory.NonConsumableItemExists(GoGoblinsAssets.EARN_TWICE.ItemId)){
			// For example, pGold 150 shows +150, or +300 with EARN_TWICE. The product is an int,
			// so it does not wrap at the range of short.
			gold.text = "+"+(pGold*2).ToString();
		}
	}

	public void displayTicket(){
		ticketFont.renderer.enabled = true;
		ticketSprite.renderer.enabled = true;
	}
	
	public void displayNewHighScore(){
		newHighScore.renderer.enabled = true;
	}
	public void displayTotalHighScore(){
	
	}
}
