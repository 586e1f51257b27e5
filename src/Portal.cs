/*
 * Plays a portal's teleport animation: the entry scales to one with an elastic ease, and the exit
 * scales down from two over two seconds. isPlayingAnim blocks a new animation until iTween's
 * oncomplete calls hasFinishAnim.
 */
using UnityEngine;

public class Portal : MonoBehaviour {
	public Portal exitPortal;
	private bool isPlayingAnim = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void playTeleportAnimIn(){
		if(!isPlayingAnim){
			isPlayingAnim = true;
			iTween.ScaleTo(gameObject, iTween.Hash("x",1f, "y",1f, "time",0.7f, "easeType","easeOutElastic", "oncomplete","hasFinishAnim"));
		}
	}

	public void playTeleportAnimOut(){
		if(!isPlayingAnim){
			isPlayingAnim = true;
			iTween.ScaleFrom(gameObject, iTween.Hash("x",2f, "y",2f, "time",2f, "easeType","easeOutSine", "oncomplete","hasFinishAnim"));
		}
	}

	/// <summary>
	/// iTween calls this by name, so the name must match the oncomplete strings.
	/// </summary>
	private void hasFinishAnim(){ isPlayingAnim = false; }
}
