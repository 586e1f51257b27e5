/*
 * Drives a two-state animated object through two iTween events on its own game object, twinAction1
 * and twinAction2, tracking whether it is active and which action runs. Start plays the first
 * event when isActiveAtStart is set, and the switches call toggle, startAction1, startAction2 and
 * stopAllAction to change state.
 */
using UnityEngine;

public class InteractiveObject : MonoBehaviour {
	public bool isActiveAtStart;
	public bool isActiveByTouch = true;
	private bool isActive;

	public bool isOnOff = true;
	private bool isCurrentActionIsAction1;

	// Use this for initialization
	void Start () {

		isActive = isActiveAtStart;
		isCurrentActionIsAction1 = isActiveAtStart;

		if(isActive){
			startAction1();
		}


	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// An inactive object always starts action 1. An active on/off object stops, and any other
	/// active object alternates between the two actions.
	/// </summary>
	public void toggle(){
		if(!isActive){
			startAction1();
		}else{
			if(isOnOff){
				stopAction();
			}else{
				if(isCurrentActionIsAction1){
					startAction2();
				}else{
					startAction1();
				}
			}
		}
	}

	public void startAction1(){
		if(isActive && !isCurrentActionIsAction1){
			iTweenEvent.GetEvent(gameObject, "twinAction2").Stop();
		}
		isActive = true;
		isCurrentActionIsAction1 = true;
		iTweenEvent.GetEvent(gameObject, "twinAction1").Play();
	}
	public void startAction2(){
		isActive = true;
		isCurrentActionIsAction1 = false;

		iTweenEvent.GetEvent(gameObject, "twinAction1").Stop();
		iTweenEvent.GetEvent(gameObject, "twinAction2").Play();
	}

	void stopAction(){
		isActive = false;
		isCurrentActionIsAction1 = false;
		iTweenEvent.GetEvent(gameObject, "twinAction1").Stop();
	}

	/// <summary>
	/// On/off objects are fully stopped. Other objects are toggled instead, which switches the
	/// action or, if inactive, starts action 1.
	/// </summary>
	public void stopAllAction(){
		if(isOnOff){
			isActive = false;
			isCurrentActionIsAction1 = false;
			
			iTweenEvent.GetEvent(gameObject, "twinAction1").Stop();
			iTweenEvent.GetEvent(gameObject, "twinAction2").Stop();
		}else{
			toggle();
		}
	}

}
