/*
 * Drives a secondary camera whose viewport slides in from the left to zoom on a gameplay position.
 * It stays for the given time, then slides back out and is switched off.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Camera secundária usada para zoom em alguns acontecimentos
/// durante o gameplay
/// </summary>
public class ZoomCamera : MonoBehaviour {

	bool mustAppear, mustDisAppear;
	Camera myCamera;

	void Start () {
		myCamera = camera;
		camera.enabled = false;
	
	}
	
	void Update () {
		if(mustAppear){
			// Moves the viewport 0.1 per frame: starting at x -1, it steps through -0.9 and onward
			// up to about 0.1, then stops once the next step would reach 0.2.
			float nextX = myCamera.rect.x + 0.1f;

			if(nextX < 0.2f){
				myCamera.rect = new Rect(nextX,0.3f,0.5f,0.5f);
			}else{
				mustAppear = false;
			}

		}else if(mustDisAppear){
			float nextX = myCamera.rect.x - 0.1f;
			
			// Slides back 0.1 per frame and disables the camera once the next step would reach -1.
			if(nextX > -1f){
				myCamera.rect = new Rect(nextX,0.3f,0.5f,0.5f);
			}else{
				mustDisAppear = false;
				camera.enabled = false;
			}

		}
	}
	
	//posiêona faz um efeito de zoom de câmera
	//na posição do elemento inserido
	public void zoomTo(Vector3 pPostion, float pTime){
		mustAppear = true;

		camera.enabled = true;
		
		iTween.MoveTo(myCamera.gameObject,
		              iTween.Hash("position",new Vector3(pPostion.x,pPostion.y,myCamera.transform.position.z),"time",0.01f));
		
		myCamera.rect = new Rect(-1f,0f,0.5f,0.5f);
		
		StartCoroutine(hideCamera(pTime));
	}
	
	public IEnumerator hideCamera(float pTime){
		
		yield return new WaitForSeconds(pTime);
		dispapear();
	}
	
	//Desativa a câmera e volta do zoom feito
	public void dispapear(){
		mustAppear = false;
		mustDisAppear = true;
	}
	
}
