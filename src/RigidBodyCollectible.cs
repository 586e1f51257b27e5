/*
 * Gives a collectible body collision reactions like PysicalObject's. A bounce collider pushes it
 * along the contact normal, a trempoline collider has its parent's scale punched, and a kill
 * collider always destroys it.
 */
using UnityEngine;

public class RigidBodyCollectible : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision collision) {
		ContactPoint contact = collision.contacts[0];
		
		if(collision.collider.CompareTag("bounce")){
			iTween.PunchScale(collision.collider.gameObject, iTween.Hash("amount", new Vector3(0.3f,0.3f,0), "time", 0.5f));
			
			// Unlike PysicalObject, this force is not scaled by mass, so heavier bodies are pushed
			// less.
			rigidbody.AddForce(contact.normal * 30000);
		}
		if(collision.collider.CompareTag("trempoline")){
			iTween.PunchScale(collision.collider.transform.parent.gameObject, iTween.Hash("amount", new Vector3(0.3f,0.3f,0), "time", 0.5f));
		}
		else if(collision.collider.CompareTag("kill")){
			die();
		}
	}
	
	public void die(){
		Destroy(gameObject);
	}

}
