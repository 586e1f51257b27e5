/*
 * Plays background music through a single looping AudioSource on an object kept across scene
 * loads. Every play method stops the source, swaps the clip and calls resumeMusic. Playback starts
 * only if PlayerInfo has music switched on, so a muted player still gets the right clip set for
 * later.
 */
using UnityEngine;

//! Músicas de fundo de cada mundo. O mundo 1 usa o index 0 do musicInGameClip, etc...
public class MusicManager : MonoBehaviour
{
	public AudioClip musicMenuClip;	//!< Música do menu
	public AudioClip [] musicInGameClip;//!< Lista de Músicas dos mundos

	public AudioClip musicSuperGoblinClip; //!< Música do super goblin

	private AudioSource soundSource; //!< Referência para o emissor de som do gameObject

	//Cria o emissor de som
	void Awake() {

		// Kept alive across scene loads so the music is not cut when scenes change.
		DontDestroyOnLoad(gameObject);
		
		soundSource = gameObject.AddComponent<AudioSource>();
		soundSource.loop = true;
		soundSource.playOnAwake = false;
		soundSource.rolloffMode = AudioRolloffMode.Logarithmic;
	}
		
	//!<Inicia tocando a música do menu
	void Start ()
	{
		soundSource.clip = musicMenuClip;
		resumeMusic();
	}
	
	void Update ()
	{
		
	}


	void OnDestroy() {
		soundSource.Stop();
		Destroy(soundSource.gameObject);
	}
	
	
	//!< Dá play na música do mundo atual (currentWorld - 1 na lista musicInGameClip)
    public void playIngameMusic() {
		//o Stop para e também faz com que o audio volte a começar, pois ele reseta a musica para o comeco
		soundSource.Stop();
		// currentWorld is 1-based, so world 1 plays musicInGameClip[0]. A world of 0, or one above
		// the array length, throws an out-of-range error.
		soundSource.clip = musicInGameClip[getCurrentWorldIndex()];
		resumeMusic();
	}

	//!< Dá play na música do super goblin
	public void playSuperGoblinMusic() {
		//o Stop para e também faz com que o audio volte a começar, pois ele reseta a musica para o comeco
		soundSource.Stop();
		soundSource.clip = musicSuperGoblinClip;
		resumeMusic();
	}

	//!< Dá play na música do menu
    public void playMenuMusic() {
		//o Stop para e também faz com que o audio volte a começar, pois ele reseta a musica para o comeco
		soundSource.Stop();
		soundSource.clip = musicMenuClip;
		resumeMusic();
	}

	//!< Dá play na música do menu
	public void playInterMusic() {
		//o Stop para e também faz com que o audio volte a começar, pois ele reseta a musica para o comeco
		soundSource.Stop();
		// Uses the menu clip, the same as playMenuMusic.
		soundSource.clip = musicMenuClip;
		resumeMusic();
	}

	private int getCurrentWorldIndex(){
		return PlayerInfo.Instance.currentWorld - 1;
	}

	public void pauseMusic(){
		soundSource.Pause();
	}
	public void resumeMusic(){
		// Pause and Stop take effect whatever the setting; only starting playback is gated here.
		if(PlayerInfo.Instance.isMusicOn()){
			soundSource.Play();
		}
		
	}
	public void stopMusic(){
		soundSource.Stop();
	}
} 
