/*
 * A switch flipped when a goblin's collision with it ends. It toggles every target's
 * InteractiveObject and flips isActivated and its sprite frame. It then ignores further goblin
 * exits for two seconds through the toggleDelay coroutine.
 */
using UnityEngine;
using System.Collections;

public class SwitchObject : MonoBehaviour {

	public bool isActivated = false;
	public Transform[] targets;

	private exSpriteAnimation exAnimation;
	private bool canToggle = true;

	// Use this for initialization
	void Start () {
		exAnimation = GetComponent<exSpriteAnimation>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnCollisionExit(Collision collision) {
		// The switch reacts on exit, not on enter, so it flips as the goblin leaves.
		if(collision.collider.CompareTag("goblin") && canToggle){
			toggleActivation();
		}
	}

	private void toggleActivation(){
		toggleTargets();
		isActivated = !isActivated;
		if(isActivated){
			exAnimation.SetFrame("SwitchAnimation", 1);
		}else{
			exAnimation.SetFrame("SwitchAnimation", 0);
		}

		StartCoroutine(toggleDelay());
	}
	
	IEnumerator toggleDelay()
	{
		// StartCoroutine runs this line before the first yield, so a second exit in the same frame
		// is already blocked.
		canToggle = false;
		yield return new WaitForSeconds(2);
		canToggle = true;
	}

	public void toggleTargets(){		
		foreach(Transform t in targets){
			t.GetComponent<InteractiveObject>().toggle();
		}
	}
}
