/*
 * Drives one goblin through a physics level. Start gives it a hat and a random name. Collisions
 * and trigger zones then make it eat fruit, take pain, bounce, teleport, collect bonuses or die,
 * and each result is reported to the Game found in Awake and the GoblinLauncher found in Start.
 * The super, flying and rebound states share one countdown, superTimer; FixedUpdate lowers it and,
 * when it runs out, makeMeNormal ends all three at once. Five fruit bites switch on fury, which
 * raises the score multiplier after every later fruit eaten. launch uses the launcher and
 * animation that Start looks up, so it must come after Start.
 */
using UnityEngine;

public class Goblin : MonoBehaviour
{
	public Transform eatParticle;
	public Transform painParticle;
	public Transform deathParticle;
	public Transform furyParticle;
	
	public TrailRenderer trail;
	
	public exSprite hat;
	
	public AudioClip launchAudio;
	public AudioClip[] cryAudio;
	public AudioClip crunchAudio;
	public AudioClip superCrunchAudio;
	public AudioClip[] goodAudio;
	public AudioClip[] oufAudio;
	public AudioClip lastFruitMissedAudio;
	public AudioClip lastFruitZoneAudio;
	
	public AudioSource audio;

	/// <summary>
	/// -1 means no hat has been chosen yet, and Start then draws a random one. A hat stored before
	/// Start runs, for example by cloneMe, is kept.
	/// </summary>
	private int hatId = -1;
	
	private exSpriteAnimation exAnimation;
	
	private Game parentGame;
	private GoblinLauncher goblinLauncher;
	
	private bool isDead = false;
	private bool isSuper = false;
	private bool isFury = false;
	private bool isFlying = false;
	private bool isRebound = false;
	/// <summary>
	/// Ghost goblins get no name, and Start, OnCollisionEnter and OnTriggerEnter skip their
	/// handling, as do the pain, freeze and freezeFruit cases of OnTriggerExit.
	/// </summary>
	public bool isGhost = false;
	private string goblinName = string.Empty;

	/// <summary>
	/// Counts hits taken from fruit, not fruits. A fury bite on a fruit with three hit points adds
	/// three, and the fifth hit turns fury on.
	/// </summary>
	private short nbCrocs = 0;
	/// <summary>
	/// Multiplies the 10 points given per hit. It rises by one after each fruit eaten in fury and
	/// is copied to clones.
	/// </summary>
	public short scoreMultiplicator = 1;
	private int nbScore = 0;
	
	/// <summary>
	/// Remaining seconds shared by the super, flying and rebound states; it stays at -1 until one
	/// of them sets it.
	/// </summary>
	private float superTimer = -1;
	
	/// <summary>
	/// Set by the first super; any later super on the same goblin raises achievement 18.
	/// </summary>
	private bool wasSuperGoblin = false;

	/// <summary>
	/// Cleared by teleport and set again only in OnTriggerExit for a portal, so the exit portal's
	/// trigger can't send the goblin straight back.
	/// </summary>
	private bool canBeTeleported = true;
	
	void Awake() {
		// Found in Awake, before Start, because most handlers below call parentGame without a null
		// check.
		parentGame = FindObjectOfType(typeof(Game)) as Game;
	}

	// Use this for initialization
	void Start ()
	{
		// Both effects stay off until a bite or fury plays them.
		eatParticle.particleSystem.Stop();
		furyParticle.particleSystem.Stop();

		exAnimation = GetComponent<exSpriteAnimation>();

		// Without the launcher object in the scene, goblinLauncher stays null. Otherwise a goblin
		// not yet on layer 10, the layer goblins get once they are on the board, starts shaking.
		if(GameObject.Find("GoblinLauncherPrefab") != null){
			goblinLauncher = GameObject.Find("GoblinLauncherPrefab").GetComponent<GoblinLauncher>();
			
			if(gameObject.layer != 10){
				playAnimation("shakeAnimation");
			}
		}
		
		if(hatId == -1) {
			hatId = PlayerInfo.Instance.getRandomHat();
		}	
		
		changeHat(hatId);

		if(!isGhost) {
			// Random.Range with int bounds excludes the upper bound, so each index stays below its
			// array's length.
			goblinName =	LanguageManager.Instance.getStringArray("firstNames", Random.Range(0, LanguageManager.Instance.getArrayLength("firstNames")))
				+ " " + LanguageManager.Instance.getStringArray("lastNames", Random.Range(0, LanguageManager.Instance.getArrayLength("lastNames")));
			
			
			// The tens test reads the tens digit: a current value of 24 gives 2, which is even, so
			// Peter Parker adds 10; a value of 37 gives 3 and adds nothing.
			int nbCurrentGoblin = AchievementsManager.Instance.getAchievement(4).currentValue;
			if(goblinName == "Mario Bros" && nbCurrentGoblin%2 == 0){
				parentGame.increaseAndCheckAchievement(4,1);
			}else if(goblinName == "Peter Parker" && nbCurrentGoblin/10%2 == 0){
				parentGame.increaseAndCheckAchievement(4,10);
			}else if(goblinName == "Mario Bros" && nbCurrentGoblin/100%2 == 0){
				parentGame.increaseAndCheckAchievement(4,100);
			}
		}
	}
	
	void Update()
	{

	}
	
	void FixedUpdate () {
		// Each physics step lowers the countdown, pushes a flying goblin up or spins a rebounding
		// one. At zero or below, makeMeNormal clears every flag, so it runs once.
		if(isSuper || isFlying || isRebound) {
			if(superTimer > 0) {
		 	 	superTimer -= Time.deltaTime;
			
		 	 	if(isFlying) {
			 	 	rigidbody.AddForce(Vector3.up * 5000);
			 	}else if(isRebound){
					rigidbody.AddRelativeTorque(new Vector3(0, 0, 10000000));
				}
			} else {
				makeMeNormal();
			}
		}	
		
		// Caps speed but keeps direction: a velocity of magnitude 1500 is scaled down to 1200.
		if(rigidbody != null){
			if(rigidbody.velocity.magnitude > 1200) {
				rigidbody.velocity = rigidbody.velocity.normalized * 1200;
			}
		}
	}
	
	/// <summary>
	/// Only the renderers are turned off; the collider and rigidbody stay active.
	/// </summary>
	public void hide() {
		renderer.enabled = false;
		
		if(hat != null){
			hat.renderer.enabled = false;
		}
	}
	
	public void changeHat(int pHatId) {
		setHatId(pHatId);
		
		if (hat != null && pHatId >= 0) {
			string hatname;
			// Hats sit in rows of five: id 23 gives row 4, column 3 and "hat_04_03"; id 57 gives
			// "hat_11_02". The column is always one digit, hence the fixed "_0". A negative id is
			// stored but leaves the sprite unchanged.
			int hatRowId = Mathf.FloorToInt(pHatId/5);
			int hatRowMod = Mathf.FloorToInt(pHatId%5);
			if(hatRowId <= 9)	
				hatname = "hat_0" + hatRowId.ToString() + "_0" + hatRowMod.ToString();
			else
				hatname = "hat_" + hatRowId.ToString() + "_0" + hatRowMod.ToString();
	
			hat.SetSprite(hat.atlas, hat.atlas.GetIndexByName(hatname), false);
		}
	}
	
	public void setHatId(int pHatId) {
		hatId = pHatId;
	}

	void OnCollisionEnter (Collision collision)
	{
		if(!isDead && !isGhost){
			// Only the first contact point is used for effects and push direction.
			ContactPoint contact = collision.contacts[0];
			Vector3 contactPoint = contact.point;
		
			// Kill-tagged colliders and the spike collider are ignored while super. A fireball
			// that kills is destroyed as well.
			if (collision.collider.CompareTag("kill") && !isSuper) {
				die();
			
				if(collision.collider.name.Contains("FireBall")){
					collision.collider.GetComponent <PysicalObject>().die();
				}
			}
			
			if(collision.collider.name =="SpikeCollider" && !isSuper){
				die();
			}
			
			// On layer 10, super and rebound goblins get an extra push along the contact normal,
			// the super push being five times stronger.
			if(isSuper && gameObject.layer == 10){
				rigidbody.AddForce(contact.normal * 500000);
			}else if (isRebound && gameObject.layer == 10){
				rigidbody.AddForce(contact.normal * 100000);
			}
			
			if (collision.collider.CompareTag("fruit")) {
				Collectible collectible = collision.collider.transform.GetComponent<Collectible>();
				if(collectible.canBeEatten){
					eatParticle.particleSystem.Play();
					// A normal bite takes one hit, a fury bite takes all of the fruit's hit
					// points. For example, fury with multiplier 2 on a 3-point fruit gives three
					// calls of 20 points each, adding 60 to nbScore.
					int hitToTake = 1;
					if(isFury){hitToTake = collectible.hitPoint;}
					for(int i = 0 ; i< hitToTake;i++){
						parentGame.biteOneFruit(collision.collider.transform.position, 10 * scoreMultiplicator);
						nbCrocs++;
						nbScore += 10 * scoreMultiplicator;
					}
			
					// When eat returns true, the whole-fruit score and juice are also counted and
					// achievements 8 and 9 advance.
					if(collectible.eat(hitToTake)){
						parentGame.addOneFruit(collision.collider.transform.position, collectible.eatScore, collectible.getJuiceScore());
						nbScore += collectible.eatScore;
				
						parentGame.increaseAndCheckAchievement(8,1);
						parentGame.increaseAndCheckAchievement(9,1);
					
						if(collectible.eatScore>0){audio.PlayOneShot(goodAudio[Random.Range(0,goodAudio.Length)],1);}
					}
			
					// Fury starts on the fifth hit and is never switched off here, so this runs
					// once per goblin.
					if(!isFury && nbCrocs >=5) {
						makeMeFury();
						parentGame.getFXManager().displayBonusMessage(transform.position, LanguageManager.Instance.getString("furry"));
						audio.pitch = 1;
						audio.PlayOneShot(goodAudio[Random.Range(0,goodAudio.Length)],1);
						parentGame.increaseAndCheckAchievement(19,1);
					}
			
					if(isFury){
						parentGame.getFXManager().displayMiam(transform.position);
						// The multiplier rises after this fruit's hits are scored, so only later
						// bites earn more.
						scoreMultiplicator++;
						audio.pitch = Random.Range(0.8f, 1.3f);
						audio.PlayOneShot(superCrunchAudio,1);
					} else {
						audio.pitch = Random.Range(0.8f, 1.3f);
						audio.PlayOneShot(crunchAudio,1);
					}
					playAnimation("eatAnimation");
					parentGame.checkBestGoblin(this);
				}
			}
			else if (collision.collider.CompareTag("goblin")) {
				// Electricity spreads by contact: touching an electric goblin makes this one
				// electric with 200 pain. Any other goblin hit gives 50 pain and a hit animation.
				Goblin otherGoblin = collision.collider.GetComponent<Goblin>();
				if(otherGoblin.exAnimation.IsPlaying("electricAnimation") && !exAnimation.IsPlaying("electricAnimation")){
					playAnimation("electricAnimation");
					if(parentGame != null){
						parentGame.addToPain(contactPoint, 200);
					}
				}else {
					if(parentGame != null){
						parentGame.addToPain(contactPoint, 50);
					}
					playAnimation("hitAnimation");
				}
			}else if(collision.collider.CompareTag("bounce")){
				// Bouncers push the goblin 300000 along the contact normal unless it is super. A
				// mine adds 200 pain and is hidden at once but destroyed one second later, so its
				// particles can play. Other bouncers punch-scale and add 100 pain.
				Collider col = collision.collider;
				if(col.GetComponent<AudioSource>() != null) {col.GetComponent<AudioSource>().Play();}
				
				if(!isSuper){
					rigidbody.AddForce(contact.normal * 300000);
				}
				
				if(col.name == "Mine"){
					if(parentGame != null){
						parentGame.addToPain(contactPoint, 200);
					}
					col.GetComponent<ParticleSystem>().Play();
					col.collider.enabled = false;
					col.renderer.enabled = false;
					Destroy(col.gameObject, 1);
				}else{
					iTween.PunchScale(col.gameObject, iTween.Hash("amount", new Vector3(0.3f,0.3f,0), "time", 0.5f));
					playAnimation("startAnimation");
					if(parentGame != null){
						parentGame.getFXManager().displayBoing(contactPoint);
						parentGame.addToPain(contactPoint, 100);
					}
				}
			}
			else if (collision.collider.CompareTag("bounce")) {
				if(collision.collider.GetComponent<AudioSource>() != null) {collision.collider.GetComponent<AudioSource>().Play();}
				
				iTween.PunchScale(collision.collider.gameObject, iTween.Hash("amount", new Vector3(0.3f,0.3f,0), "time", 0.5f));
				if(!isSuper){
					rigidbody.AddForce(contact.normal * 300000);
				}
				playAnimation("startAnimation");
				if(parentGame != null){
					parentGame.getFXManager().displayBoing(contactPoint);
					parentGame.addToPain(contactPoint, 200);
				}
			}
			else if (collision.collider.CompareTag("trempoline") && !isSuper) {
				if(collision.collider.GetComponent<AudioSource>() != null) {collision.collider.GetComponent<AudioSource>().Play();}
				iTween.PunchScale(collision.collider.transform.parent.gameObject, iTween.Hash("amount", new Vector3(0.3f,0.3f,0), "time", 0.5f));
			}else{
				if(parentGame != null){
					// Only impacts with a relative speed above 400 cause pain, a particle burst
					// and a sound. The particle object is destroyed after its start lifetime.
					if(collision.relativeVelocity.magnitude > 400){
						Transform pain = Instantiate(painParticle, new Vector3(contactPoint.x,contactPoint.y, -20),transform.rotation) as Transform;
						Destroy(pain.gameObject, pain.particleSystem.startLifetime);
					
						parentGame.addToPain(contactPoint,5);	
						playAnimation("hitAnimation");
					
						AudioSource sounds = GetComponents<AudioSource>()[0];
						sounds.pitch = Random.Range(0.8f, 1.3f);
						sounds.Play();
						
						//random scream
						if(Random.Range(0,10)<=2){
							sounds.pitch = 1;
							sounds.PlayOneShot(cryAudio[Random.Range(0,cryAudio.Length)],1);
						}
					}
				}
			}
		}
	}

	public void die() {
		// isDead is set only at the end, but the guard still blocks repeated calls from later
		// collisions and triggers. A goblin not yet on layer 10 makes the launcher generate a new
		// goblin.
		if (!isDead){
	
			parentGame.getFXManager().displayAie(transform.position);
			audio.pitch = 1;
			audio.PlayOneShot(cryAudio[Random.Range(0,cryAudio.Length)],1);
			
			if(gameObject.layer != 10){
				goblinLauncher.generateNewGoblin(false);
			}
			parentGame.addToPain(transform.position, 500);

			transform.renderer.enabled = false;
			hat.renderer.enabled = false;

			// The hat is copied, given a rigidbody and a random upward fling, and destroyed after
			// two seconds. The goblin itself is destroyed after half a second.
			Transform hatClone = Instantiate(hat.transform, new Vector3(transform.position.x, transform.position.y, 0), transform.rotation) as Transform;
			Rigidbody rb = hatClone.gameObject.AddComponent<Rigidbody>();
			rb.mass = 1;
			rb.AddForce(Random.Range(-10000f,10000f),Random.Range(10000f,30000f) , 0);
			rb.AddTorque(0, 0, Random.Range(-1000f,1000f));
			Destroy(hatClone.gameObject,2);
			
			furyParticle.particleSystem.Stop();
			
			parentGame.getFXManager().displayPouf(transform.position);
			
			Transform death = Instantiate(deathParticle, new Vector3(transform.position.x,transform.position.y, -20),transform.rotation) as Transform;
			Destroy(death.gameObject, death.particleSystem.startLifetime);
			
			Destroy(gameObject, 0.5f);
			
			parentGame.deleteGoblinFromBoard(this);
			isDead = true;
		}
	}
	
	public void teleport(Portal pPortal){
		canBeTeleported = false;
		// canBeTeleported is cleared before moving, so the exit portal's trigger is ignored until
		// the goblin leaves it.
		transform.position = pPortal.transform.position;
		pPortal.playTeleportAnimOut();
	}

	void OnTriggerEnter(Collider other) {
		if(!isDead && !isGhost){
			// Freeze zones trigger a short pause unless the goblin is super.
			if(other.CompareTag("freeze") && !isSuper){
				StartCoroutine(parentGame.freezeLittleTime());
			}else if (other.CompareTag("freezeFruit") && parentGame.onlyOneFruitInBoard())	{
				parentGame.pauseMusic();				
				audio.pitch = 1;
				audio.PlayOneShot(lastFruitZoneAudio,1);
				if(!isSuper){	playAnimation("lastEatAnimation");	}
				
				StartCoroutine(parentGame.freezeLittleTime());
			}
			else if (other.CompareTag("portal") && canBeTeleported)
			{
				Portal currentPortal = other.transform.GetComponent<Portal>();
				currentPortal.playTeleportAnimIn();
				teleport(currentPortal.exitPortal);
			}
			else if (other.CompareTag("coin1"))
			{
				Collectible coinInBubble = other.transform.GetComponent<Collectible>();
				// The coin is counted only once canBeCaught allows it, and then die is called on
				// it.
				if(coinInBubble.canBeCaught()){
					audio.pitch = 1;
					audio.PlayOneShot(goodAudio[Random.Range(0,goodAudio.Length)],1);
					parentGame.addOneCoin(other.transform.position);
					coinInBubble.die();
				}
			}else if(other.CompareTag("doorTrigger") && gameObject.layer != 10){
				gameObject.layer = 10;
				parentGame.addNewGoblinInBoard(this);
				goblinLauncher.generateNewGoblin(false);
				if(isSuper){superTimer = 10;}

			}else if(other.CompareTag("collectible")){
				// Bonus bubbles are told apart by object name. SuperSlip is ignored while super
				// and the bubble is left alive. PotionClonage calls cloneMe twice, making two
				// copies.
				CollectibleInBubble bubble = other.gameObject.transform.GetComponent<CollectibleInBubble>();
				if(bubble.canBeCaught()){
					audio.pitch = 1;
					audio.PlayOneShot(goodAudio[Random.Range(0,goodAudio.Length)],1);
				
					if(other.name == "ExtraLife"){
						goblinLauncher.addNewGoblin(false);
						parentGame.getFXManager().displayBonusMessage(transform.position, LanguageManager.Instance.getString("one_up"));
						bubble.die();
					}else if(other.name == "SuperSlip" && !isSuper){
						StartCoroutine(parentGame.freezeLittleTime());
						parentGame.getFXManager().displayBonusMessage(transform.position, LanguageManager.Instance.getString("potion_super_goblin"));
						makeMeSuper(10);
						bubble.die();
					}
					else if(other.name == "PotionClonage"){
						bubble.die();
						StartCoroutine(parentGame.freezeLittleTime());
						parentGame.getFXManager().displayBonusMessage(transform.position, LanguageManager.Instance.getString("potion_clone"));
						cloneMe();
						cloneMe();
					}else if(other.name == "PotionGravity"){
						bubble.die();
						StartCoroutine(parentGame.freezeLittleTime());
						parentGame.getFXManager().displayBonusMessage(transform.position, LanguageManager.Instance.getString("potion_gravity"));
						makeMeFly(15);
					}else if(other.name == "PotionRebound"){
						bubble.die();
						StartCoroutine(parentGame.freezeLittleTime());
						parentGame.getFXManager().displayBonusMessage(transform.position, LanguageManager.Instance.getString("potion_rebound"));
						makeMeRebound(15);
					}else if(other.name == "Letter"){
						LetterCollectible letter = other.gameObject.transform.GetComponent<LetterCollectible>();
						parentGame.getFXManager().displayCatchLetterParticle(letter.transform.position);
						parentGame.getFXManager().displayBonusMessage(transform.position, LanguageManager.Instance.getString("new_letter"));
						parentGame.increaseAndCheckAchievement(3,1);
						parentGame.newLetterFound(letter.getLetterChar());
						bubble.die();
					}
				}
			}
			else if (other.CompareTag("gravity"))
			{
				// Gravity objects get this rigidbody on entry; OnTriggerExit removes it again.
				GravityObject gravityObject = other.gameObject.transform.GetComponent<GravityObject>();
				gravityObject.addObjectToAttraction(rigidbody);
			}
		}
	}

	/// <summary>
	/// The clone gets this goblin's hat, position, multiplier, board layer and launch constraints,
	/// and the same remaining time for each active timed state. Fury, bite count and score start
	/// fresh. hatId is set directly, so a clone whose Start has not yet run keeps this hat.
	/// </summary>
	void cloneMe(){
		Transform death = Instantiate(deathParticle, new Vector3(transform.position.x,transform.position.y, -20),transform.rotation) as Transform;
		Destroy(death.gameObject, death.particleSystem.startLifetime);
		
		Goblin goblinClone = goblinLauncher.getNewGoblin();
		
		goblinClone.hatId = hatId;
		goblinClone.superTimer = superTimer;
		goblinClone.transform.position = transform.position;
		goblinClone.gameObject.layer = 10;
		goblinClone.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		goblinClone.scoreMultiplicator = scoreMultiplicator;
		parentGame.addNewGoblinInBoard(goblinClone);
		if(isSuper)	{
			parentGame.increaseAndCheckAchievement(16,1);
			goblinClone.makeMeSuper(superTimer);
		}
		if(isFlying)	{goblinClone.makeMeFly(superTimer);}
		if(isRebound)	{goblinClone.makeMeRebound(superTimer);}
	}
	
	/// <summary>
	/// Fury has no timer and isn't cleared by makeMeNormal.
	/// </summary>
	public void makeMeFury()
	{
		isFury = true;
		furyParticle.particleSystem.Play();
		parentGame.getFXManager().displayFuryParticle(transform.position);
	}
	
	/// <summary>
	/// Only sets the flag and timer; FixedUpdate applies the upward force each step.
	/// </summary>
	void makeMeFly(float pTimer)
	{
		isFlying = true;
		Transform death = Instantiate(deathParticle, new Vector3(transform.position.x,transform.position.y, -20),transform.rotation) as Transform;
		Destroy(death.gameObject, death.particleSystem.startLifetime);
		superTimer = pTimer;
	}
	
	void makeMeRebound(float pTimer)
	{
		isRebound = true;
		Transform death = Instantiate(deathParticle, new Vector3(transform.position.x,transform.position.y, -20),transform.rotation) as Transform;
		Destroy(death.gameObject, death.particleSystem.startLifetime);
		superTimer = pTimer;
	}

	/// <summary>
	/// The null check covers a call made before Start has assigned exAnimation. The longer, wider
	/// trail marks the super state until makeMeNormal restores it.
	/// </summary>
	public void makeMeSuper(float pTimer)
	{
		isSuper = true;
		parentGame.playSuperMusic();
		Transform death = Instantiate(deathParticle, new Vector3(transform.position.x,transform.position.y, -20),transform.rotation) as Transform;
		Destroy(death.gameObject, death.particleSystem.startLifetime);
		superTimer = pTimer;

		if(exAnimation == null){
			exAnimation = GetComponent<exSpriteAnimation>();
		}
		exAnimation.Play("superAnimation");
		
		TrailRenderer trail = GetComponent<TrailRenderer>();
		trail.time = 1.5f;
		trail.startWidth = 20;
		trail.endWidth = 100;
		
		if(wasSuperGoblin){
			parentGame.increaseAndCheckAchievement(18,1);
		}
		
		wasSuperGoblin = true;
	}
	
	/// <summary>
	/// Clears all three timed states together and restores the default animation, the trail and the
	/// in-game music.
	/// </summary>
	void makeMeNormal(){
		Transform death = Instantiate(deathParticle, new Vector3(transform.position.x,transform.position.y, -20),transform.rotation) as Transform;
		Destroy(death.gameObject, death.particleSystem.startLifetime);
		isSuper = false;
		isFlying = false;
		isRebound = false;
		
		exAnimation.PlayDefault();

		TrailRenderer trail = GetComponent<TrailRenderer>();
		trail.time = 1.0f;
		trail.startWidth = 10;
		trail.endWidth = 0;
		parentGame.playInGameMusic();
	}

	void OnTriggerExit(Collider other) {
		if(other.CompareTag("pain") && !isGhost && !isDead){
			// The lightning box hurts on exit and only if the goblin isn't already electric.
			if(other.name == "LightningBox" && !exAnimation.IsPlaying("electricAnimation")){
				playAnimation("electricAnimation");
				if(parentGame != null){
					parentGame.addToPain(other.transform.position, 200);
				}
			}
		}
		else if (other.CompareTag("gravity"))
		{
			GravityObject gravityObject = other.gameObject.transform.GetComponent<GravityObject>();
			gravityObject.removeObjectFromAttraction(rigidbody);
		}
		else if (other.CompareTag("portal"))
		{
			// Re-enables teleporting that was cleared by teleport.
			canBeTeleported = true;
		}
		else if(other.CompareTag("freeze") && !isDead && !isSuper && !isGhost) {
			parentGame.getFXManager().displayOuf(transform.position);
			audio.pitch = 1;
			audio.PlayOneShot(oufAudio[Random.Range(0,oufAudio.Length)],1);
		} else if (other.CompareTag("freezeFruit") && !isDead && !isGhost && parentGame.onlyOneFruitInBoard()) {
			parentGame.getFXManager().displayTxt(transform.position, "zut");
			audio.pitch = 1;
			audio.PlayOneShot(lastFruitMissedAudio,1);
			parentGame.resumeMusic();
			playAnimation("defaultAnimation");
		}
	}

	public void launch(float pStrength) {
		// A zero or negative strength does nothing. The constraints keep the goblin moving in the
		// XY plane and turning only about Z.
		if(pStrength>0)	{
			rigidbody.AddForce(Vector3.up * pStrength);
			rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			
			goblinLauncher.releaseLauncherWithGoblin();
			
			if(!isSuper){	exAnimation.Play("startAnimation");}

			parentGame.getFXManager().displayLaunch(transform.position, goblinName);
			audio.PlayOneShot(launchAudio,1);
		}
	}
	
	public void playAnimation(string pAnimationName)
	{
		// Nothing changes while the electric or shake animation plays or while the goblin is
		// super. A hit picks one of three variants, hitAnimation_0 to _2; other animations are not
		// restarted if already playing.
		if(canChangeAnimation() && !isSuper){
			if(pAnimationName == "hitAnimation"){
				int index = Random.Range(0,3);
				exAnimation.Play(pAnimationName + "_" + index);
			}else if(!exAnimation.IsPlaying(pAnimationName)){
				exAnimation.Play(pAnimationName);
			}
		}
	}

	public void tilt(float pStrenght, float pYStrenght)
	{
		// The torque's sign is opposite to the horizontal push: a push to the left spins the
		// goblin with positive Z torque.
		rigidbody.AddForce(new Vector3(pStrenght,pYStrenght,transform.position.z));
		
		if(pStrenght<0){
			rigidbody.AddTorque(new Vector3(0, 0, 1080*1000));
		}else{
			rigidbody.AddTorque(new Vector3(0, 0, -1080*1000));
		}
		parentGame.getFXManager().displayTiltGoblinParticle(transform.position);
	}
	
	/// <summary>
	/// The electric and shake animations can't be interrupted by playAnimation.
	/// </summary>
	bool canChangeAnimation() {
		return !exAnimation.IsPlaying("electricAnimation") && !exAnimation.IsPlaying("shakeAnimation");
	}

	public int getScore(){
		return nbScore;
	}
	
	public int getHatid() {
		return hatId;
	}
	
	public float getSuperTimer() {
		return superTimer;
	}
	
	public string getGoblinName() {
		return goblinName;
	}
}
