/*
 * A collectible bobs up and down endlessly and is consumed bit by bit through eat, each bite
 * swapping in a more-eaten sprite and blocking further bites for 0.1 seconds. When its hit points
 * run out, or it touches a kill-tagged collider named aie, die plays the sound and particles and
 * destroys it. Objects tagged coin1 or collectible spin and shrink first.
 */
using UnityEngine;
using System.Collections;

public class Collectible : MonoBehaviour {
	public int hitPoint = 1;
	public string textureName="apple";
	public bool canBeEatten =true;
	public AudioSource audioSource;
	public Transform dieEffectParticle;
	public int eatScore;
	/// <summary>
	/// Captured in Start, so it holds the starting hit points that frame names and the juice score
	/// read.
	/// </summary>
	protected int initialHitPoint;
	protected bool isDead=false;
	
	void Start () {
		iTween.MoveAdd(gameObject, iTween.Hash("y",Random.Range(5f,10f),"time",Random.Range(3f,6f),"easetype","EaseOutSine","looptype","PingPong"));
		initialHitPoint=hitPoint;
	}
	
	void Update () {
	
	}
	
	void OnCollisionEnter(Collision collision) {
        if (collision.collider.CompareTag("kill")&& collision.collider.name=="aie"){
          die();
        }
    }
	
	public bool eat(int pnbCrocPoint){
		if(!isDead && canBeEatten){
			hitPoint-=pnbCrocPoint;
	
			iTween.PunchScale(gameObject,iTween.Hash("amount",new Vector3(0.30f,0.30f,0),"time", 0.5f));
			if(hitPoint<=0){
				
				
				die();
				return true;
			}else{
				exSprite sprite = GetComponent<exSprite>();
				// The suffix counts the hit points removed so far: with apple, initialHitPoint 3
				// and hitPoint 1, the frame is apple_02.
				string textureName = this.textureName+"_0"+(initialHitPoint-hitPoint);
				sprite.SetSprite(sprite.atlas,sprite.atlas.GetIndexByName(textureName));
			
				// Returns true only for the bite that kills it.
				StartCoroutine(eatDelay());
				return false;
			}
		}else{
			return false;
		}
	}
	
	private IEnumerator eatDelay(){
		canBeEatten=false;
		yield return new WaitForSeconds(0.1f);
		canBeEatten=true;
	}
	
	public short getJuiceScore(){
		
		return (short)initialHitPoint;
	}
	
	public bool canBeCaught(){
		return !isDead;
	}
	
	public virtual void die(){
		isDead=true;
		
		if(audioSource!=null)
			audioSource.Play();
		if(dieEffectParticle!=null){
			Transform particles = Object.Instantiate(dieEffectParticle,transform.position,dieEffectParticle.rotation) as Transform;
			Object.Destroy(particles.gameObject,particles.particleSystem.duration);
		}
		
		if(gameObject.tag=="coin1" || gameObject.tag=="collectible"){
			iTween.MoveAdd(gameObject, iTween.Hash("y",20f,"time",0.05f,"easetype","EaseOutSine"));
			iTween.RotateAdd(gameObject,iTween.Hash("y",360f,"time",0.05f,"easeType","linear","loopType","loop"));
			iTween.ScaleTo(gameObject,iTween.Hash("x",0f,"y",0f,"delay",0.25f,"time",0.15f,"easetype","EaseOutSine"));
			// The delay covers the 0.25 s wait plus the 0.15 s shrink, so the object is removed
			// just as it reaches zero scale.
			Object.Destroy(gameObject,0.40f);
		}else{
			Object.Destroy(gameObject);
		}
	}
}
