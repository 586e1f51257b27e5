/*
 * Slides a confirmation popup in from the left when it starts and handles clicks on its buttons
 * through a raycast. A hit on a button tagged button whose clickAction returns true starts a
 * coroutine that waits 0.1 s and then slides the popup off to the right, for both btClose and
 * btOk. When that tween completes, iTween calls destroyMe by name.
 */
using UnityEngine;
using System.Collections;

public class PopupConfirmation : MonoBehaviour {
	public exSpriteFont title;
	public exSpriteFont description;
	public exSpriteFont price;
	public exSprite goldSprite;

	void Start () {
		appear();
	}
	
	void Update () {
		if(Input.GetButtonDown("Fire1")) {
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 1000)){
				if(hit.transform.tag == "button"){
					Button button = hit.transform.GetComponent<Button>();
					
					if(button.clickAction()){
						string buttonName = hit.transform.name;
						StartCoroutine(buttonAction(buttonName));
					}
				}
			}
		}
	}

	IEnumerator buttonAction(string pButtonName){
		yield return new WaitForSeconds(0.1f);
		if(pButtonName == "btClose"){
			desappear();
		}else if(pButtonName == "btOk"){
			desappear();
		}
	}
	
	public void appear(){
		// MoveFrom starts two screen widths to the left at z -25 and tweens back to the placed
		// position after a 0.3 s delay.
		iTween.MoveFrom(gameObject, iTween.Hash("position", new Vector3(-Screen.width*2 ,transform.position.y,-25), "time",0.3f, "delay",0.3f));
	}
	public void desappear(){
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(Screen.width*2,transform.position.y,transform.position.z), "time",0.3f, "oncomplete","destroyMe"));
		// Normal game speed is restored as the popup leaves.
		Time.timeScale = 1;
	}

	public void hideGold(){
		// The price is always hidden, but the gold sprite only when it is assigned.
		price.renderer.enabled = false;
		if(goldSprite != null){
			goldSprite.renderer.enabled = false;
		}
	}

	/// <summary>
	/// The name must match the oncomplete string in desappear.
	/// </summary>
	public void destroyMe(){
		Destroy(gameObject, 0.1f);
	}
}
