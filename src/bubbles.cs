using UnityEngine;

public class bubbles : MonoBehaviour {
	// Use this for initialization
	void Start () {
		iTween.MoveBy(gameObject, iTween.Hash("y",-100,"easeType","easeInOutExpo","loopType","pingPong","delay",.1));
	}

	// Update is called once per frame
	void Update () {
	
	}

}
