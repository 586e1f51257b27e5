/*
 * The spring launcher at the bottom of a level ("GoblinLauncherPrefab", with a child "Propulsor").
 * One goblin waits in it from Awake on, before Game.Start; numberOfGoblinsLeft counts the goblins
 * still waiting after that one. Game sets actionDown when the Propulsor is pressed (the spring
 * charges) and actionUp when it is released (the goblin is launched with the charged strength).
 * A launched goblin that goes through the door, or dies before it, calls generateNewGoblin.
 */
using UnityEngine;

public class GoblinLauncher : MonoBehaviour {
	public Goblin goblinPrefab;
	public int numberOfGoblinsLeft = 5;
	public exSpriteFont numberOfGoblinsText;

	// Goblin.launch pushes with this force for one fixed step: a goblin of mass 1 leaves at
	// strength / 50 units per second (800 to 1200).
	public float minStrength = 40000f;
	public float maxStrength = 60000f;
	public float chargeTime = 1f;

	public bool actionDown = false;
	public bool actionUp = false;

	private Goblin goblinInLauncher;
	private bool isCharging = false;
	private float strength;

	void Awake () {
		goblinInLauncher = getNewGoblin();
		updateNumberOfGoblin();
	}

	void Update () {
		if(actionDown){
			actionDown = false;
			isCharging = !noGoblinInLauncher();
			strength = minStrength;
		}
		if(isCharging){
			strength = Mathf.Min(maxStrength, strength + (maxStrength - minStrength) * Time.deltaTime / chargeTime);
		}
		if(actionUp){
			actionUp = false;
			if(isCharging && !noGoblinInLauncher()){
				goblinInLauncher.launch(strength);
			}
			isCharging = false;
		}
	}

	public void updateNumberOfGoblin(){
		if(numberOfGoblinsText != null){
			numberOfGoblinsText.text = numberOfGoblinsLeft.ToString();
		}
	}

	public bool noGoblinInLauncher(){
		return goblinInLauncher == null;
	}

	// Puts the next goblin in an empty launcher while goblins are left.
	public void generateNewGoblin(bool pSuper){
		if(noGoblinInLauncher() && numberOfGoblinsLeft > 0){
			numberOfGoblinsLeft--;
			goblinInLauncher = getNewGoblin();
			if(pSuper){
				goblinInLauncher.makeMeSuper(10);
			}
		}
		updateNumberOfGoblin();
	}

	public void addNewGoblin(bool pSuper){
		numberOfGoblinsLeft++;
		generateNewGoblin(pSuper);
	}

	public void releaseLauncherWithGoblin(){
		goblinInLauncher = null;
	}

	public Goblin getNewGoblin(){
		return (Goblin)Instantiate(goblinPrefab, transform.position, Quaternion.identity);
	}
}
