/*
 * A bubble collectible that adds a horizontal ping-pong drift to the vertical bob and always uses
 * the spin-and-shrink death, whatever its tag.
 */
using UnityEngine;

public class CollectibleInBubble : Collectible {
	void Start () {
		iTween.MoveAdd(gameObject, iTween.Hash("y",Random.Range(5f,10f),"time",Random.Range(3f,6f),"easetype","EaseOutSine","looptype","PingPong"));
		iTween.MoveBy(gameObject, iTween.Hash("x",Random.Range(2f,7f),"time",Random.Range(1.5f,2.5f),"easetype","EaseOutSine","looptype","PingPong"));
		// Recorded here just as in the base Start, because eat and getJuiceScore read it.
		initialHitPoint=hitPoint;
	}
	
	public override void die(){
		isDead=true;
		
		if(audioSource!=null)
			audioSource.Play();
		if(dieEffectParticle!=null){
			Transform particles = Object.Instantiate(dieEffectParticle,transform.position,dieEffectParticle.rotation) as Transform;
			Object.Destroy(particles.gameObject,particles.particleSystem.duration);
		}

		iTween.MoveAdd(gameObject, iTween.Hash("y",20f,"time",0.05f,"easetype","EaseOutSine"));
		iTween.RotateAdd(gameObject,iTween.Hash("y",360f,"time",0.05f,"easeType","linear","loopType","loop"));
		iTween.ScaleTo(gameObject,iTween.Hash("x",0f,"y",0f,"delay",0.25f,"time",0.15f,"easetype","EaseOutSine"));
		// Removed after 1 second, well after the 0.40 s the shrink needs.
		Object.Destroy(gameObject,1f);
	}
}
