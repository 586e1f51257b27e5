/*
 * A persistent full-screen sprite whose grey level eases toward a target: dimmed to 0.42 for menus
 * such as world selection, or brought back to full brightness.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	exSprite backgroundSprite;
	float targetedColor;
	// Use this for initialization
	void Start () {
		backgroundSprite = GetComponent<exSprite>();
	}
	
	// Update is called once per frame
	void Update () {
		// Moves 0.01 a frame and stops once within 0.01 of the target, so going from 1 to 0.42
		// takes about 58 frames. All three channels are set equal, keeping the sprite grey.
		if(backgroundSprite.color.r + 0.01f < targetedColor){
			float color = backgroundSprite.color.r + 0.01f;
			backgroundSprite.color = new Color(color, color, color);
		}
		else if(backgroundSprite.color.r - 0.01f > targetedColor){
			float color = backgroundSprite.color.r - 0.01f;
			backgroundSprite.color = new Color(color, color, color);
		}
	}	

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}	

	public void setToLightBlack(){
		transform.position = new Vector3(0, 0, 10);
		targetedColor = 0.42f ;
		backgroundSprite.Invoke("Awake", 0);
	}	
		
	public void setToNormal(){
		targetedColor = 1f ;
		backgroundSprite.Invoke("Awake", 0);
		transform.position = new Vector3(0, 0, 10);
	} 
	
	public void hide(){
		this.renderer.enabled = false;
	}
	
	public void show(){
		this.renderer.enabled = true;
	}
}
