/*
 * Shows a medal sprite whose frame setType chooses. A negative type hides the renderer. A changed
 * non-negative type picks a frame from the mini or the full clip and punches the scale, and the
 * full version also plays a particle effect and its sound.
 */
using UnityEngine;

public class MiniMedals : MonoBehaviour {
	public bool mini = true;
	public ParticleSystem newMedalParticle;

	/// <summary>
	/// -1 means no medal, so the first non-negative setType always counts as a change.
	/// </summary>
	private short medalsType = -1;
	
	private exSpriteAnimation exAnimation;

	void Start () {
		exAnimation = GetComponent<exSpriteAnimation>();
		if(newMedalParticle != null){
			newMedalParticle.particleSystem.Stop();
		}
	}
	
	void Update () {
	}

	public void setType(short pType){
		if(pType >= 0){
			transform.renderer.enabled = true;
			// Repeating the current type only re-enables the renderer, without replaying the
			// frame, punch or particle.
			if(medalsType != pType){

				if(mini){
					exAnimation.SetFrame("MiniMedalsAnimation", pType);

					iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(1.2f,1.2f,0), "time", 0.5f));
				}else{
					if(newMedalParticle != null){
						newMedalParticle.particleSystem.Play();
						newMedalParticle.GetComponent<AudioSource>().Play();				}

					// This branch fetches the animation itself in case setType runs before Start
					// has cached it.
					if(exAnimation == null){
						exAnimation = GetComponent<exSpriteAnimation>();
					}

					exAnimation.SetFrame("MedalsAnimation", pType);

					iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(1.2f,1.2f,0), "time", 0.5f));
				}

			}
		}else{
			transform.renderer.enabled = false;
		}

		// Negative types are stored too, so a call with 2, then -1, then 2 replays the medal
		// effect.
		medalsType = pType;
	}

	public short getType(){ return medalsType; }
}
