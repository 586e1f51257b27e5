/*
 * A brick loses one hit point each time a goblin-tagged collider leaves contact with it, pushing
 * that goblin back along the contact normal; it is destroyed at zero hit points or on touching
 * anything tagged kill.
 */
using UnityEngine;

public class Brick : MonoBehaviour {
	public int hitPoint =2;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnCollisionExit(Collision collision) {
        if (collision.collider.CompareTag("goblin")){
			collision.collider.gameObject.rigidbody.AddForce(-collision.contacts[0].normal*50000);
			hitPoint--;
			iTween.PunchScale(gameObject,iTween.Hash("amount",new Vector3(0.2f,0.2f,0),"time", 0.3f));
			if(hitPoint<=0){
				die();
			}
		}
    }
	
	void OnCollisionEnter(Collision collision) {
        if (collision.collider.CompareTag("kill")){
           die();
        }
    }
	
	public void die(){
		Object.Destroy(gameObject);
	}
}
