/*
 * Shows the splash screen for about a second while it loads the language tables and reads the
 * player name, then loads the title scene.
 */
using UnityEngine;

public class SplashScene : MonoBehaviour {

    public TextAsset languageEnglish;
    public TextAsset languageFrench;
    private float waitTime = 1.0f;
	// Use this for initialization
	void Awake () {
	    loadLanguages();
        PlayerInfo.Instance.getPlayerName();
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void FixedUpdate () {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so at 0.02 s the
        // countdown takes about 50 steps.
        if (waitTime > 0) {
			waitTime-=Time.deltaTime;
		} else {
			Application.LoadLevel("TitleScene");
		}
	}

    private void loadLanguages() {
            string languageName=Application.systemLanguage.ToString();
            // English is always passed as the first table. French becomes the second only when the
            // system language is French and its asset is assigned; otherwise English fills both.
            if (languageName == "English")
            {
                LanguageManager.Instance.loadLanguages(languageEnglish, languageEnglish);
            } else if (languageName == "French" && languageFrench!=null)
            {
                LanguageManager.Instance.loadLanguages(languageEnglish, languageFrench);
            } else {
                LanguageManager.Instance.loadLanguages(languageEnglish, languageEnglish);
            }
    }

}
