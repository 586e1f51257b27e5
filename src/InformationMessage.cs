/*
 * Animates a popup message in, keeps it up for two seconds, then shrinks it away. Half a second
 * later it destroys the message and asks the CameraAdapter to check for the next message.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Controla as mensagens de informação que aparecem na tela
/// para informar o que o jogador deve fazer ou informar o
/// resultado de uma ação
/// </summary>
public class InformationMessage : MonoBehaviour {

	public exSpriteFont message;	//!<texto da mensagem
	public exSpriteBorder exBorder; //!<cor de fundo da mensagem

	void Start () {
	
	}
	
	void Update () {
	
	}

	//exibe a mensagem com efeito de entrada
	//e agenda sua remoção
	public void display(){
		// Slides the message to x 0 in 0.1 s while its height springs up from 0 with an elastic
		// ease.
		iTween.MoveTo(gameObject, iTween.Hash("x",0f,"time",0.1f));
		iTween.ScaleFrom(gameObject, iTween.Hash("y",0f,"time",0.6f,"easeType","easeOutElastic"));

		StartCoroutine (hideAfterDisplay());
	}
	
	//destruir a mensagem com o efeito de ease
	public void hide(){
		iTween.ScaleTo(gameObject,iTween.Hash("y",0f,"time",0.3f));
		StartCoroutine(destroyMessage());
	}

	IEnumerator hideAfterDisplay(){
		yield return new WaitForSeconds(2f);
		hide();
	}

	IEnumerator destroyMessage(){
		// The 0.5 s wait outlasts the 0.3 s shrink in hide, so the object is removed only after it
		// has collapsed.
		yield return new WaitForSeconds(0.5f);
		DestroyImmediate(gameObject);
		Camera.main.GetComponent<CameraAdapter>().checkNextMessageToDisplay();
	}


}
