/*
 * Pulls a registered set of rigidbodies toward this object's position. It applies one burst of
 * force every 0.1 seconds of physics time rather than on every fixed step.
 */
using UnityEngine;
using System.Collections.Generic;

public class GravityObject : MonoBehaviour {

	List<Rigidbody> listOfRigidbodies;
	public const float updateFrequencyInit = 0.1f;
	float updateFrequencyTime;
	public int strenght = 400;
	
	// Use this for initialization
	void Start () {
		updateFrequencyTime = updateFrequencyInit;
		listOfRigidbodies = new List<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate() {
		if(listOfRigidbodies.Count > 0){
			if(updateFrequencyTime > 0){
				// Counts down by the step length until it reaches zero, then applies one burst and
				// rearms the timer.
				updateFrequencyTime -= Time.deltaTime;
			}else{
				foreach(Rigidbody rb in listOfRigidbodies){
					if(rb != null){
						// The vector runs from the body to this object. The force is direction
						// times strength times mass divided by distance: at distance 10, mass 2
						// and the default 400, that gives 80.
						Vector3 distance = new Vector3((transform.position.x - rb.transform.position.x), (transform.position.y - rb.transform.position.y), (transform.position.z - rb.transform.position.z));
						rb.AddForce(distance.normalized * strenght / distance.magnitude * rb.mass);
					}
				}
				updateFrequencyTime = updateFrequencyInit;
			}
		}
	}

	public void addObjectToAttraction(Rigidbody pRigidBody){
		// Duplicates are skipped, so a body is pulled at most once per burst.
		if(!listOfRigidbodies.Contains(pRigidBody)){
			listOfRigidbodies.Add(pRigidBody);
		}
	}
	public void removeObjectFromAttraction(Rigidbody pRigidBody){
		if(listOfRigidbodies.Contains(pRigidBody)){
			listOfRigidbodies.Remove(pRigidBody);
		}
	}
}
