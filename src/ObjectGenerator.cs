/*
 * Spawns clones of generatedObject at this object's x and y, with z set to 0, every frequency
 * seconds, objectsAtTheSameTime per burst. Each burst first plays the foreground object's
 * shootTweenEvent and the audio source when they are set. Each clone with a rigidbody gets a force
 * taken from the direction ranges, rotated by this object's rotation and scaled by its mass.
 * Clones are destroyed after lifeDuration when that value is positive.
 */
using UnityEngine;

public class ObjectGenerator : MonoBehaviour {
	public bool hisHidden = false;
	public float frequency;
	public Transform generatedObject;

	public float xDirection1 = 50000;
	public float xDirection2;
	public float yDirection1;
	public float yDirection2;
	
	private float strength = 1;

	public int objectsAtTheSameTime = 1;

	private float frequencyTimer;
	public float lifeDuration;

	public Transform foregroundObject;
	public AudioSource audioSource;
	private bool hasPlayedForgroundAnim;

	// Use this for initialization
	void Start () {
		if(hisHidden){
			transform.renderer.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The timer resets to zero rather than subtracting frequency, so time past the threshold
		// is dropped. A frequency of zero or less spawns every frame.
		frequencyTimer += Time.deltaTime;
		if(frequencyTimer >= frequency){
			generateNewObject();
			frequencyTimer = 0;
		}
	}

	void generateNewObject(){
		// jouer annimation
		if(foregroundObject != null){
			iTweenEvent.GetEvent(foregroundObject.gameObject, "shootTweenEvent").Play();
		}

		if(audioSource != null){
			audioSource.Play();
		}

		for(int i=0; i<objectsAtTheSameTime; i++){
			Transform newObj = Instantiate(generatedObject, new Vector3(transform.position.x, transform.position.y, 0), transform.rotation) as Transform;
			
			if(newObj.rigidbody != null){
				
				// A second bound of zero makes that axis use the first value as is; otherwise a
				// random value between the two bounds is used. With the defaults, x is 50000 every
				// time.
				Vector3 dir = new Vector3((xDirection2 != 0) ? Random.Range(xDirection1 ,xDirection2) : xDirection1,
				                          (yDirection2 != 0) ? Random.Range(yDirection1 ,yDirection2) : yDirection1, 0);
				dir = transform.rotation * dir;
				// Scaling by mass gives light and heavy clones the same acceleration.
				newObj.rigidbody.AddForce(dir*strength* newObj.rigidbody.mass);
			}

			if(lifeDuration > 0){
				Destroy(newObj.gameObject, lifeDuration);
			}
		}
	}
}
