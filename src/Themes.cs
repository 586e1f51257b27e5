/*
 * A theme button whose hats, price and gold icon are shown and hidden together. Once the theme is
 * unlocked, show leaves the price and gold icon hidden.
 */
using UnityEngine;

public class Themes : Button {
	public int id;
	public exSpriteFont priceSprite;
	public exSprite goldSprite;
	public exSprite[] hats;
	private bool isUnlocked=false;
	
	void Start () {
	
	}
	public void init(int pId){
		id = pId;
	}
	public string getName(){
		return LanguageManager.Instance.getStringArray("theme_names", id);
	}
	
	public short getPrice(){
		// The price is parsed from the label text, so this throws if that text is not a number in
		// short range.
		return short.Parse(priceSprite.text);
	}
	
	public void hide(){
		for(int i=0,length=hats.Length;i<length;i++){
			hats[i].renderer.enabled=false;
		}
		priceSprite.renderer.enabled=false;
		goldSprite.renderer.enabled=false;
	}
	
	public void show(){
		foreach(exSprite hat in hats){
			hat.renderer.enabled=true;
		}
		if(!isUnlocked){
			goldSprite.renderer.enabled=true;
			priceSprite.renderer.enabled=true;
		}
	}
	
	public bool isLocked(){
		return !isUnlocked;
	}
	
	public void unlock(){
		isUnlocked=true;
		priceSprite.renderer.enabled=false;
		// The price label's child renderers are hidden as well. goldSprite keeps its current state
		// until the next hide.
		foreach(Transform child in priceSprite.transform){
			child.renderer.enabled=false;
		}
	}
}
