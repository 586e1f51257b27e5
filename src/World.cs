/*
 * A world entry on a map. Start reads saved progress from PlayerInfo to hide the price if the
 * world is unlocked, fill in the four medal counts and the score, and show the collected letters.
 * tuesdayButton is revealed only when the letter count reaches seven. Once unlocked, Update
 * brightens the sprite toward white, and unlock plays the effect and records the purchase.
 */
using UnityEngine;

public class World : MonoBehaviour {
	public int id;
	public exSpriteFont bronzeMedal;
	public exSpriteFont silverMedal;
	public exSpriteFont goldMedal;
	public exSpriteFont platinumMedal;
	public exSpriteFont score;
	public exSpriteFont price;
	
	public LetterCollectible letterT;
	public LetterCollectible letterU;
	public LetterCollectible letterE;
	public LetterCollectible letterS;
	public LetterCollectible letterD;
	public LetterCollectible letterA;
	public LetterCollectible letterY;
	
	public Button tuesdayButton;
	public ParticleSystem unlockParticle;
	private bool isUnlocked = false;
	
	void Start () {
		
		// Stopped here so the particle effect plays only through unlock.
		unlockParticle.Stop();
		if(PlayerInfo.Instance.isWorldUnlocked(id)){
			price.renderer.enabled=false;
			for(int i=0;i<price.transform.childCount;i++){
				price.transform.GetChild(i).renderer.enabled=false;
			}
			// An already unlocked world starts at full white, so the fade in Update has nothing
			// left to do.
			GetComponent<exSprite>().color=new Color(1f,1f,1f);
			isUnlocked=true;
		}
		
		// Medal type indexes 0 to 3 are read in the order bronze, silver, gold, platinum.
		bronzeMedal.text = PlayerInfo.Instance.getNumberOfMedalsTypeForThisWorld((short)id,0).ToString();
		silverMedal.text = PlayerInfo.Instance.getNumberOfMedalsTypeForThisWorld((short)id,1).ToString();
		goldMedal.text   = PlayerInfo.Instance.getNumberOfMedalsTypeForThisWorld((short)id,2).ToString();
		platinumMedal.text = PlayerInfo.Instance.getNumberOfMedalsTypeForThisWorld((short)id,3).ToString();
		score.text =       PlayerInfo.Instance.getScoreForThisWorld((short)id).ToString();
		
		letterT.hide();
		letterU.hide();
		letterE.hide();
		letterS.hide();
		letterD.hide();
		letterA.hide();
		letterY.hide();
		
		// The loop reads exactly seven entries, so the array must hold at least seven.
		char[] letters = PlayerInfo.Instance.getLettersForThisWorld(id);
		short nbTestLetterAlreadyTaken=0;
		// Every matching entry adds one to the count, including repeats, so seven T entries also
		// reach seven. Entries matching no letter are skipped.
		for (int i=0; i<7; i++)
		{
			if(letters[i]=='T'){
				letterT.display();
				letterT.hideParticle();
				nbTestLetterAlreadyTaken++;
			}else if(letters[i]=='U'){
				letterU.display();
				letterU.hideParticle();
				nbTestLetterAlreadyTaken++;
			}else if(letters[i]=='E'){
				letterE.display();
				letterE.hideParticle();
				nbTestLetterAlreadyTaken++;
			}else if(letters[i]=='S'){
				letterS.display();
				letterS.hideParticle();
				nbTestLetterAlreadyTaken++;
			}else if(letters[i]=='D'){
				letterD.display();
				letterD.hideParticle();
				nbTestLetterAlreadyTaken++;
			}else if(letters[i]=='A'){
				letterA.display();
				letterA.hideParticle();
				nbTestLetterAlreadyTaken++;
			}else if(letters[i]=='Y'){
				letterY.display();
				letterY.hideParticle();
				nbTestLetterAlreadyTaken++;
			}
		}
		
		if(nbTestLetterAlreadyTaken==7){
			tuesdayButton.renderer.enabled=true;
		}else{
			tuesdayButton.renderer.enabled=false;
		}
	}
	
	void Update(){
		if(isUnlocked){
			// Adds 0.01 per frame to each channel, so a sprite at grey 0.5 reaches white in about
			// 50 frames, however long those frames take.
			if(GetComponent<exSprite>().color.r<1f){
				float color=GetComponent<exSprite>().color.r+0.01f;
				GetComponent<exSprite>().color=new Color(color,color,color);
			}
		}
	}
	
	public int getPrice(){
		// Parses the label, so this throws if the price text is not an integer.
		return int.Parse(price.text);
	}
	
	/// <summary>
	/// Setting isUnlocked lets Update fade the sprite up from its current colour.
	/// </summary>
	public void unlock(){
		unlockParticle.Play();
		price.renderer.enabled=false;
		for(int i=0;i<price.transform.childCount;i++){
			price.transform.GetChild(i).renderer.enabled=false;
		}
		
		isUnlocked = true;
		
		// The unlock is saved through PlayerInfo only after the visual changes.
		PlayerInfo.Instance.unlockThisWorld(id);
	}
}
