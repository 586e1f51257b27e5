using UnityEngine;
using System.Collections.Generic;

public class GravityObject : MonoBehaviour {

	List<Rigidbody> listOfTransforms;
	public const float updateFrequencyInit = 0.1f;
	float updateFrequencyTime;
	public int strenght = 400;
	
	// Use this for initialization
	void Start () {
		updateFrequencyTime = updateFrequencyInit;
		listOfTransforms = new List<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate() {
		if(listOfTransforms.Count > 0){
			if(updateFrequencyTime > 0){
				updateFrequencyTime -= Time.deltaTime;
			}else{
				foreach(Rigidbody t in listOfTransforms){
					if(t != null){
						Vector3 distance = new Vector3((transform.position.x - t.transform.position.x), (transform.position.y - t.transform.position.y), (transform.position.z - t.transform.position.z));
						t.AddForce(distance.normalized * strenght / distance.magnitude * t.mass);
					}
				}
				updateFrequencyTime = updateFrequencyInit;
			}
		}
	}

	public void addObjectToAttraction(Rigidbody pRigidBody){
		if(!listOfTransforms.Contains(pRigidBody)){
			listOfTransforms.Add(pRigidBody);
		}
	}
	public void removeObjectFromAttraction(Rigidbody pRigidBody){
		if(listOfTransforms.Contains(pRigidBody)){
			listOfTransforms.Remove(pRigidBody);
		}
	}
}
