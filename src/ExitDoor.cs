/*
 * Counts goblins through the door: each exitGoblin call decrements the count, plays catchGoblin
 * and returns true while some remain, and closes the door at zero. Starting with 2, the second
 * call closes it.
 */
using UnityEngine;

public class ExitDoor : MonoBehaviour {
	public int numberOfGoblin=2;
	public bool isActivated = true;
	private exSpriteAnimation exAnimation;
	
	void Start () {
		exAnimation = GetComponent<exSpriteAnimation>();
		
		if(numberOfGoblin<=0 || !isActivated){
			close();
		}
	}
	
	void Update () {
	
	}
	
	public void close(){
		isActivated=false;
		exAnimation.PlayDefault();
		iTweenEvent.GetEvent(gameObject,"catchGoblin").Play();
	}
	
	public bool exitGoblin(){
		if(--numberOfGoblin>0){
			iTweenEvent.GetEvent(gameObject,"catchGoblin").Play();
			return true;
		}else{
			close();
			return false;
		}
	}
}
