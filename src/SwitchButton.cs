/*
 * A two-state button that drives its targets' InteractiveObject components. activate shows frame 1
 * and starts action 1 or 2 on every target according to idAction. desactivate shows frame 0 and
 * calls stopAllAction on each target.
 */
using UnityEngine;

public class SwitchButton : MonoBehaviour {
	public Transform[] targets;
	public int idAction;
	private exSpriteAnimation exAnimation;

	// Use this for initialization
	void Start () {
		exAnimation = GetComponent<exSpriteAnimation>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void activate(){
		if(exAnimation != null){
			exAnimation.SetFrame("ButtonSwitchAnimation", 1);
		}

		foreach(Transform t in targets){
			// Any idAction other than 2, including 0, starts action 1.
			switch(idAction)
		    {
			case 1:t.GetComponent<InteractiveObject>().startAction1(); break;
			case 2:t.GetComponent<InteractiveObject>().startAction2(); break;
			default:t.GetComponent<InteractiveObject>().startAction1(); break;
			}
		}
	}
	
	public void desactivate(){
		if(exAnimation != null){
			exAnimation.SetFrame("ButtonSwitchAnimation", 0);
		}
		
		// Targets that are not on/off are toggled by stopAllAction rather than stopped.
		foreach(Transform t in targets){
			t.GetComponent<InteractiveObject>().stopAllAction();
		}
	}
}
