/*
 * MonoBehaviour exposing a fadeIn method that has no effect when called.
 */
using UnityEngine;

public class TuesdayScene : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void fadeIn()
	{
	}
}
