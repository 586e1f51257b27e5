/*
 * Reacts to collisions and triggers for a physics object. A bounce collider has its scale punched
 * and pushes this body along the contact normal. A trempoline collider has its parent punched, and
 * a kill collider destroys the body when isKilleable is set. Gravity triggers add the body to or
 * remove it from the zone's attraction list. A portal trigger moves the body to the paired exit
 * portal and plays both portal animations.
 */
using UnityEngine;

public class PysicalObject : MonoBehaviour {
	public bool isKilleable = true;
	private bool canBeTeleported = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision collision) {
		// Only the first contact point is used, for the bounce normal.
		ContactPoint contact = collision.contacts[0];

		if(collision.collider.CompareTag("bounce")){
			iTween.PunchScale(collision.collider.gameObject, iTween.Hash("amount", new Vector3(0.3f,0.3f,0), "time", 0.5f));
			
			// Scaling by mass gives the push the same acceleration for any body mass.
			rigidbody.AddForce(contact.normal * rigidbody.mass * 30000);
		}
		// This is an if, not an else if, so a bounce collider is checked here as well. The kill
		// check is skipped only for a trempoline.
		if(collision.collider.CompareTag("trempoline")){
			iTween.PunchScale(collision.collider.transform.parent.gameObject, iTween.Hash("amount", new Vector3(0.3f,0.3f,0), "time", 0.5f));
		}
		else if(isKilleable && collision.collider.CompareTag("kill")){
			die();
		}
	}

	void OnTriggerEnter(Collider other){
		if(other.CompareTag("gravity")){
			GravityObject gravityObj = other.gameObject.transform.GetComponent<GravityObject>();
			gravityObj.addObjectToAttraction(rigidbody);
		}else if(other.CompareTag("portal") && canBeTeleported){
			Portal portal = other.transform.GetComponent<Portal>();

			portal.playTeleportAnimIn();

			teleport(portal.exitPortal);
		}
	}
	void OnTriggerExit(Collider other){
		if(other.CompareTag("gravity")){
			GravityObject gravityObj = other.gameObject.transform.GetComponent<GravityObject>();
			gravityObj.removeObjectFromAttraction(rigidbody);
		}else if(other.CompareTag("portal")){
			canBeTeleported = true;

		}
	}

	public void teleport(Portal pPortal){
		// The flag is cleared before moving, so a portal trigger entered at the destination does
		// not teleport again until OnTriggerExit from a portal sets it back.
		canBeTeleported = false;
		transform.position = pPortal.transform.position;
		pPortal.playTeleportAnimOut();
	}

	public void die(){
		Destroy(gameObject);
	}

}
