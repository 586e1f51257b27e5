/*
 * Runs the options screen: on start it dims the background and sets the music and sound toggles
 * from the saved player settings, and each frame it turns a click into a raycast against objects
 * tagged "button". A button whose clickAction returns true starts a coroutine keyed on the
 * object's name. That coroutine saves a toggle, switches its label, plays or pauses menu music,
 * opens the credits popup or asks the store to restore purchases. Every action is skipped once a
 * popup created here exists. The store is opened in Start and closed by goAway.
 */
using UnityEngine;
using System.Collections;
using com.soomla.unity.gogoblins;
using com.soomla.unity;

public class OptionsScenes : MonoBehaviour {
	private MusicManager musicManager;
	private PopupConfirmation currentPopup;

	public PopupConfirmation creditPopup;
	public Button musicButton;
	public Button soundButton;
	
    // Use this for initialization
	void Start () {
		Background background=FindObjectOfType(typeof(Background)) as Background;
		background.setToLightBlack();
		
		musicManager=FindObjectOfType(typeof(MusicManager)) as MusicManager;


        // Only the "off" labels are written here, so an active button keeps the text it already
        // has in the scene.
        musicButton.setActive(PlayerInfo.Instance.isMusicOn());
        StoreController.StoreOpening();
        if (!musicButton.isActivated())
        {
            musicButton.label.text = LanguageManager.Instance.getString("music_off");
        } 
        
        soundButton.setActive(PlayerInfo.Instance.isSoundOn());
        if (!soundButton.isActivated()) {
            soundButton.label.text=LanguageManager.Instance.getString("sound_off");
        } 
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetButtonDown("Fire1")) {
			RaycastHit hit;
			Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(mouseRay, out hit, 100f)
				&& hit.transform.tag == "button"){
				Button button = hit.transform.GetComponent<Button>();
				if(button.clickAction()){
					string nameButton = hit.transform.name;
					StartCoroutine(buttonAction(nameButton));
				}
			}
		}
	}

	
	System.Collections.IEnumerator buttonAction(string pButtonName)
	{
		if (pButtonName == "btMusic" && currentPopup==null)
		{
			// The saved setting follows whatever state the button reports after clickAction has
			// handled the press, and the label and music are then made to match it.
			PlayerInfo.Instance.setMusicOn(musicButton.isActivated());
	        if (musicButton.isActivated()){
                musicButton.label.text=LanguageManager.Instance.getString("music_on");
                musicManager.playMenuMusic();
            } else
            {
                musicButton.label.text=LanguageManager.Instance.getString("music_off");
                musicManager.pauseMusic();
            }
		}
		
		else if (pButtonName == "btSound" && currentPopup==null)
		{
			PlayerInfo.Instance.setSoundOn(soundButton.isActivated());
            if (soundButton.isActivated()){
                soundButton.label.text=LanguageManager.Instance.getString("sound_on");
            } else
            {
                soundButton.label.text=LanguageManager.Instance.getString("sound_off");
            }
			// Runs after setSoundOn, so the new preference is already stored when the camera
			// adapter is called.
			Camera.mainCamera.GetComponent<CameraAdapter>().mustDisableSound();
		}
		else if (pButtonName == "btCredits" && currentPopup==null) {
			// This is the only branch that yields: the 0.3 s wait delays the popup, which is then
			// placed at z -25 under this object so it moves with the screen.
			yield return new WaitForSeconds(.3f);
            currentPopup=(PopupConfirmation)Instantiate(creditPopup, new Vector3(0,0,-25), Quaternion.identity);
			currentPopup.transform.parent=gameObject.transform;
		} else if (pButtonName == "btRestore" && currentPopup==null)
        {
            StoreController.RestoreTransactions();
            Debug.Log("btRestore");
        }
	}
	
	void goAway(){
        StoreController.StoreClosing();
	}
}
