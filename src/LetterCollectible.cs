/*
 * Sets up a floating letter pickup. In Start it removes itself when the player already has the
 * current level's letter and the main camera holds a Game component. Otherwise it swaps its sprite
 * to match the letter field and starts two looping iTween drifts. hide, hideParticle and display
 * switch the renderer and the particle emission.
 */
using UnityEngine;

public class LetterCollectible : CollectibleInBubble {
	public string letter = "T";
	public ParticleSystem particle;

		// Use this for initialization
		new void Start () {
		if(PlayerInfo.Instance.haveFoundLetterForCurrentLevel() && Camera.main.GetComponent<Game>() != null){
			Destroy(gameObject);
		}else{

			// Only an uppercase T skips this block. Other letters map case-insensitively to an
			// atlas sprite, and any unmatched letter, lowercase t included, logs a message and
			// keeps collectible_t.
			if(letter != "T"){
				exSprite s = GetComponent<exSprite>();
				string spriteName = "collectible_t";
				if(letter == "U" || letter == "u"){ spriteName = "collectible_u"; }
				else if(letter == "e" || letter == "E"){ spriteName = "collectible_e"; }
				else if(letter == "s" || letter == "S"){ spriteName = "collectible_s"; }
				else if(letter == "d" || letter == "D"){ spriteName = "collectible_d"; }
				else if(letter == "a" || letter == "A"){ spriteName = "collectible_a"; }
				else if(letter == "y" || letter == "Y"){ spriteName = "collectible_y"; }
				else{ Debug.Log("LetterCollectible : mauvaise lettre"); }
				
				s.SetSprite(s.atlas, s.atlas.GetIndexByName(spriteName), false);
			}

			// Random amplitudes and periods keep each collectible's vertical and horizontal
			// ping-pong out of step with the others.
			iTween.MoveAdd(gameObject, iTween.Hash("y",Random.Range(5.0f,10.0f), "time",Random.Range(3.0f,6.0f), "easetype", "EaseOutSine", "looptype", "PingPong"));
			iTween.MoveBy(gameObject, iTween.Hash("x",Random.Range(2.0f,7.0f), "time",Random.Range(1.5f,2.5f), "easetype", "EaseOutSine", "looptype", "PingPong"));
		}

	}

	public void hide(){
		renderer.enabled = false;
		particle.enableEmission = false;
	}
	public void hideParticle(){ particle.enableEmission = false; }
	public void display(){
		renderer.enabled = true;
		particle.enableEmission = true;
	}

	public char getLetterChar(){
		// Only the first character counts, and an empty letter string throws here.
		return letter[0];
	}

}
