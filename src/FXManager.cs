/*
 * Spawns short-lived visual effects at given positions: coloured pop-up numbers and texts,
 * particle bursts, punch sprites and an end-of-round medal banner. Every text pop-up is a copy of
 * the damageTxt prefab whose exSpriteFont gets its text, colours and scale set, then an iTween
 * motion, then a timed Destroy, so nothing needs cleaning up by the caller. The only state kept
 * between calls is boing, which blocks overlapping boing sprites, and gameOverMedal, which links
 * displayMedals to hideMedals.
 */
using UnityEngine;

public class FXManager : MonoBehaviour 
{
	public Transform 		boingSprite;
	public Transform		boing;
	public Transform		poufSprite;
	public exSprite			miamSprite;
	public ParticleSystem	furyParticle;
	public ParticleSystem	catchLetterParticle;
	public ParticleSystem	focusParticle;
	public ParticleSystem	tiltGoblinParticle;
	public Transform		damageTxt;
	public Transform		gameOver;
	public Transform 		victory1Particle;
	public Transform 		victory2Particle;
	private Transform		gameOverMedal;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void displayDamage(Vector3 pPosition, int pDamagePoint)
	{
		// Spawns 50 units above the hit. Random.Range with ints gives a whole-degree tilt from -20
		// to 19.
		Transform 	_damageTxt = (Transform)Instantiate(damageTxt, new Vector3(pPosition.x, pPosition.y + 50, -15), Quaternion.identity);
		_damageTxt.Rotate(0, 0, Random.Range(-20, 20));
		
		exSpriteFont _damageTxtFont 	= _damageTxt.GetComponent<exSpriteFont>();
		_damageTxtFont.topColor 		= new Color(1.0f,0.5f,0.5f);
		_damageTxtFont.botColor 		= new Color(1.0f,0,0);
		
		// Damage divided by 50, clamped to 0.5..1. For example, 10 gives 0.5, 40 gives 0.8 and 100
		// gives 1.
		float _scale 					= (pDamagePoint / 50.0f);
		if(_scale < 0.5f)
		{
			_scale = 0.5f;
		}
		
		else if(_scale > 1.0f)
		{
			_scale = 1.0f;
		}
		
		_damageTxtFont.scale			= new Vector2(_scale, _scale);
		_damageTxtFont.text 			= pDamagePoint.ToString();		
		iTween.PunchScale(_damageTxt.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0), "time", 0.2f));
		Destroy(_damageTxt.gameObject, 0.5f);
	}
	
	public void displayPoints(Vector3 pPosition, int pPoints)
	{
		Transform 	_damageTxt = (Transform)Instantiate(damageTxt, new Vector3(pPosition.x, pPosition.y + 50, -45), Quaternion.identity);

		// Same as displayDamage but with a floor of 0.7, so 20 points gives 0.7 and 45 gives 0.9.
		float _scale 					= (pPoints / 50.0f);
		if(_scale < 0.7f)
		{
			_scale = 0.7f;
		}
		
		else if(_scale > 1.0f)
		{
			_scale = 1.0f;
		}
		
		exSpriteFont _damageTxtFont 	= _damageTxt.GetComponent<exSpriteFont>();
		_damageTxtFont.text 			= pPoints.ToString();		
		_damageTxtFont.scale			= new Vector2(_scale, _scale);
		
		// Floats up 40 units over the same second the object lives.
		iTween.MoveAdd(_damageTxt.gameObject, iTween.Hash("y", 40f, "time", 1.0f));
		Destroy(_damageTxt.gameObject, 1.0f);
	}
	
	public void displayFuryParticle(Vector3 pPosition)
	{
		ParticleSystem _furyParticle = Instantiate(furyParticle, new Vector3(pPosition.x, pPosition.y, 1), Quaternion.identity) as ParticleSystem;
		_furyParticle.Play();
		// The object is destroyed once one cycle of the system's duration has passed.
		Destroy(_furyParticle.gameObject, _furyParticle.particleSystem.duration);
	}
	
	public void displayFocusParticle(Vector3 pPosition)
	{
		ParticleSystem _focusParticle = Instantiate(focusParticle, new Vector3(pPosition.x, pPosition.y, -10), Quaternion.identity) as ParticleSystem;
		_focusParticle.Play();
		Destroy(_focusParticle.gameObject, _focusParticle.particleSystem.duration);
	}
	
	public void displayTiltGoblinParticle(Vector3 pPosition)
	{
		ParticleSystem _tiltGoblinParticle = Instantiate(tiltGoblinParticle, new Vector3(pPosition.x, pPosition.y, -10), Quaternion.identity) as ParticleSystem;
		_tiltGoblinParticle.Play();
		Destroy(_tiltGoblinParticle.gameObject, _tiltGoblinParticle.particleSystem.duration);
	}
	
	public void displayCatchLetterParticle(Vector3 pPosition)
	{
		ParticleSystem _catchLetterParticle = Instantiate(catchLetterParticle, new Vector3(pPosition.x, pPosition.y, -10), Quaternion.identity) as ParticleSystem;
		_catchLetterParticle.Play();
		Destroy(_catchLetterParticle.gameObject, _catchLetterParticle.particleSystem.duration);
	}
	
	public void displayEatPoints(Vector3 pPosition, int pPoints)
	{
		Transform 	_pointsTxt 						= (Transform)Instantiate(damageTxt, new Vector3(pPosition.x, pPosition.y + 100, -15), Quaternion.identity);
		
		// Only capped at 1, with no lower bound: 25 points gives 0.5 and 0 points gives scale 0.
		float _scale 								= (pPoints / 50.0f);
		if(_scale > 1.0f)
		{
			_scale = 1.0f;
		}
		
		exSpriteFont _pointsTxtFont 				= _pointsTxt.GetComponent<exSpriteFont>();
		_pointsTxtFont.topColor 					= new Color(0.5f,1.0f,0.5f);
		_pointsTxtFont.botColor 					= new Color(0,1.0f,0);
		_pointsTxtFont.text 						= "+" + pPoints.ToString();
		_pointsTxtFont.scale						= new Vector2(_scale, _scale);
		
		iTween.MoveAdd(_pointsTxt.gameObject, iTween.Hash("y", 40f, "time", 1.0f));
		Destroy(_pointsTxt.gameObject, 1.5f);
	}
	
	/// <summary>
	/// Keeps the prefab's own scale, and lives 2 seconds, longer than the other point texts.
	/// </summary>
	public void displayPerfectPoints(Vector3 pPosition, int pPoints)
	{
		Transform 	_bonusTxt 						= (Transform)Instantiate(damageTxt, new Vector3(pPosition.x, pPosition.y + 100, -15), Quaternion.identity);
		exSpriteFont _pointsTxtFont 				= _bonusTxt.GetComponent<exSpriteFont>();
		_pointsTxtFont.topColor 					= new Color(1.0f,0.5f,0.5f);
		_pointsTxtFont.botColor 					= new Color(1.0f,0,0);
		_pointsTxtFont.text 						= "+" + pPoints.ToString();

		iTween.PunchScale(_bonusTxt.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0), "time", 0.5f));
		Destroy(_bonusTxt.gameObject, 2.0f);
	}
	
	public void displayBonusMessage(Vector3 pPosition, string pMessage)
	{
		Transform 	_bonusTxt 					= (Transform)Instantiate(damageTxt, new Vector3(pPosition.x, pPosition.y + 100, -15), Quaternion.Euler(0, 0, Random.Range(-10f, 10f)));
		exSpriteFont _bonusTxtFont 				= _bonusTxt.GetComponent<exSpriteFont>();
		_bonusTxtFont.text 						= pMessage;
		// The same greens as displayEatPoints but with top and bottom swapped.
		_bonusTxtFont.botColor 					= new Color(0.5f,1.0f,0.5f);
		_bonusTxtFont.topColor 					= new Color(0,1.0f,0);
		
		iTween.MoveAdd(_bonusTxt.gameObject, iTween.Hash("y", 40f, "time", 1.0f));
		Destroy(_bonusTxt.gameObject, 1.5f);
	}
	
	public void displayAie(Vector3 pPosition)
	{
		Transform 	_aieTxt 					= (Transform)Instantiate(damageTxt, new Vector3(pPosition.x, pPosition.y + 100, -15), Quaternion.Euler(0, 0, Random.Range(-10f, 10f)));
		exSpriteFont _aieTxtFont 				= _aieTxt.GetComponent<exSpriteFont>();
		// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
		// length-1 of the "damage_txt" array.
		_aieTxtFont.text 						= LanguageManager.Instance.getStringArray("damage_txt", Random.Range(0, LanguageManager.Instance.getArrayLength("damage_txt")));
		_aieTxtFont.scale						= new Vector2(0.7f, 0.7f);
		
		iTween.MoveAdd(_aieTxt.gameObject, iTween.Hash("y", 40f, "time", 1.0f));
		Destroy(_aieTxt.gameObject, 1.0f);
	}
	
	public void displayOuf(Vector3 pPosition)
	{
		Transform 	_oufTxt 					= (Transform)Instantiate(damageTxt, new Vector3(pPosition.x, pPosition.y + 100, -15), Quaternion.identity);
		exSpriteFont _oufTxtFont 				= _oufTxt.GetComponent<exSpriteFont>();
		_oufTxtFont.text 						= LanguageManager.Instance.getStringArray("ouf_txt", Random.Range(0, LanguageManager.Instance.getArrayLength("ouf_txt")));
		_oufTxtFont.scale						= new Vector2(0.7f, 0.7f);
		
		iTween.MoveAdd(_oufTxt.gameObject, iTween.Hash("y", 40f, "time", 1.0f));
		Destroy(_oufTxt.gameObject, 1.0f);
	}
	
	public void displayLaunch(Vector3 pPosition, string pName)
	{
		// x is forced to 0, so launch messages are centred horizontally whatever pPosition.x is.
		Transform 	_launchMsg 					= (Transform)Instantiate(damageTxt, new Vector3(0, pPosition.y + 100, -45), Quaternion.identity);
		exSpriteFont _launchMsgFont 				= _launchMsg.GetComponent<exSpriteFont>();
		_launchMsgFont.text 						= pName + " " + LanguageManager.Instance.getString("isLaunched");
		
		// Starts squashed to width 0 and height 3, then springs elastically back to the prefab
		// scale while rising 100 units.
		iTween.ScaleFrom(_launchMsg.gameObject, iTween.Hash("x", 0.0f, "y", 3.0f, "time", 1.0f, "easeType", "easeOutElastic"));
		iTween.MoveAdd(_launchMsg.gameObject, iTween.Hash("y", 100f, "time", 1.0f, "easeType", "easeOutElastic"));
		Destroy(_launchMsg.gameObject, 2.0f);
	}
	
	public void displayTxt(Vector3 pPosition, string pText)
	{
		Transform 	_msg 					= (Transform)Instantiate(damageTxt, new Vector3(pPosition.x, pPosition.y + 100, -45), Quaternion.identity);
		exSpriteFont _txtFont 				= _msg.GetComponent<exSpriteFont>();
		// pText is a LanguageManager key, not the text shown.
		_txtFont.text 						= LanguageManager.Instance.getString(pText);
		_txtFont.scale						= new Vector2(0.7f, 0.7f);
		
		iTween.MoveAdd(_msg.gameObject, iTween.Hash("y", 40f, "time", 1.0f));
		Destroy(_msg.gameObject, 1.0f);
	}
	
	public void displayBoing(Vector3 pPosition)
	{
		// Only one boing exists at a time. Once Destroy removes it after 1 second, Unity's null
		// comparison lets the next call create a new one.
		if(boing == null)
		{
			boing = (Transform)Instantiate(boingSprite, new Vector3(pPosition.x, pPosition.y, -15), Quaternion.identity);
			iTween.PunchPosition(boing.gameObject, iTween.Hash("amount", new Vector3(0, -100, 0), "time", 0.5f));
			Destroy(boing.gameObject, 1.0f);
		}
	}
	
	public void displayPouf(Vector3 pPosition)
	{
		Transform	 _poufEffect = (Transform)Instantiate(poufSprite, new Vector3(pPosition.x, pPosition.y, -15), Quaternion.identity);
		iTween.PunchScale(_poufEffect.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0), "time", 0.5f));
		Destroy(_poufEffect.gameObject, 1.0f);
	}
	
	public void displayMiam(Vector3 pPosition)
	{
		exSprite 	_miamEffect = (exSprite)Instantiate(miamSprite, new Vector3(pPosition.x, pPosition.y, -15), Quaternion.Euler(0, 0, Random.Range(-20f, 20f)));
		
		// Random.Range(0, 5) yields 0..4, so the atlas must hold those five numbered names.
		string _miamSprite =  "GFX_miam_0" + Random.Range(0, 5).ToString();
		_miamEffect.SetSprite(_miamEffect.atlas, _miamEffect.atlas.GetIndexByName(_miamSprite), false);
		
		iTween.MoveAdd(_miamEffect.gameObject, iTween.Hash("y", 40f, "x", Random.Range(-40f, 40f), "time", 0.5f));
		Destroy(_miamEffect.gameObject, 0.5f);
	}
	
	public void displayVictoryParticles()
	{
		// Both copies keep the prefab's own position and rotation and live for its particle
		// startLifetime.
		Transform _victory1ParticleT = (Transform)Instantiate(victory1Particle, victory1Particle.position, victory1Particle.rotation);
		Destroy(_victory1ParticleT.gameObject, _victory1ParticleT.particleSystem.startLifetime);
		
		Transform _victory2ParticleT = (Transform)Instantiate(victory2Particle);
		Destroy(_victory2ParticleT.gameObject, _victory2ParticleT.particleSystem.startLifetime);
	}
	
	public void hideMedals()
	{
		if(gameOverMedal != null)
		{
			// Shrinks to nothing in 0.2 s. The object is destroyed a second later.
			iTween.ScaleTo(gameOverMedal.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.2f));
			Destroy(gameOverMedal.gameObject, 1);
		}
	}
	
	public void displayMedals(short pMedalType)
	{
		// Only the latest banner is tracked, so call hideMedals before showing another one, or the
		// previous banner stays on screen.
		gameOverMedal 										= (Transform)Instantiate(gameOver, new Vector3(0, 300, -40), Quaternion.identity);
		exSprite _sprite 									= gameOverMedal.GetComponent<exSprite>();
		
		// 3 or more shows perfect, 2 awesome and 1 great; 0 or below keeps the prefab's default
		// sprite.
		if(pMedalType >= 3)
		{
			_sprite.SetSprite(_sprite.atlas, _sprite.atlas.GetIndexByName("message_perfect"), false);
		}
		
		else if(pMedalType >= 2)
		{
			_sprite.SetSprite(_sprite.atlas, _sprite.atlas.GetIndexByName("message_awesome"), false);
		}
		
		else if(pMedalType >= 1)
		{
			_sprite.SetSprite(_sprite.atlas, _sprite.atlas.GetIndexByName("message_great"), false);
		}
	}
}
