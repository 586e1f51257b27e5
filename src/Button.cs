/*
 * Gives clickable sprites a shared response: a tap on an enabled button punches its scale and
 * plays its sound if it has one. Toggle buttons also flip their active state, shown as full or
 * half brightness.
 */
using UnityEngine;

public class Button : MonoBehaviour {

	public bool isToggle;
	public exSpriteFont label;
	bool isActive = true;
	public bool isEnable = true;
	// Use this for initialization
	void Start () {	

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Callers act only when this returns true, so a disabled button ignores taps entirely.
	/// </summary>
	public bool clickAction(){
		if(isEnable){
			if(isToggle) {
				setActive(!isActive);
			
			}
			iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(0.1f, 0.1f, 0f), "time", 0.3f));
			if(GetComponent<AudioSource>() != null)
				gameObject.GetComponent<AudioSource>().Play();
			return true;
		}
		return false;
	}

	public void setActive(bool pIsActive) {
		isActive = pIsActive;
		changeActiveColor();
	}

	public bool isActivated(){
		return isActive;
	}

	void changeActiveColor() {
		exSprite sprite = GetComponent<exSprite>();
		if(isActive) {
			sprite.color = new Color(1, 1, 1);
		}
		else {
			sprite.color = new Color(0.5f, 0.5f, 0.5f);
		}
	}

	public void hide(){
		renderer.enabled = false;
		if(label != null){
			label.renderer.enabled = false;
		}
	}

}
