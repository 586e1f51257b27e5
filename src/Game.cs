/*
 * Runs one level of the game. At start it scans the scene to count fruit and coins and to find the
 * background and music manager. It picks Fruits mode when any fruit exists and Pain mode
 * otherwise, then shows an animated objective popup whose tween calls startTheGame to unlock
 * input. Each frame, Update raycasts from the pointer: a press picks the launcher, an interactive
 * object or a switch, and the release acts on it; buttons handle navigation, the shop and gold
 * purchases; any other press tilts the board. Gameplay objects report back through addOneFruit,
 * addOneCoin, addToPain and deleteGoblinFromBoard, which lead into the delayed win, recap or
 * game-over coroutines. canInteract, gameIsOver, currentPopup and Time.timeScale are shared state
 * switched by the popups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Constants;
using System;

/// <summary>
/// Expects FXManager and CameraAdapter on this same GameObject, because getFXManager and
/// displayShop fetch them with GetComponent on it.
/// </summary>
public class Game : MonoBehaviour {

	public Transform popupObjective;
	public Transform popupGameOver;
	public Transform popupWin;
	public Transform popupAddGoblin;
	public Transform popupPause;
    public Transform popupEndPain;

    /// <summary>
    /// The default is overwritten in Start from the fruit count.
    /// </summary>
    public TYPE_OF_GAME typeOfGame = TYPE_OF_GAME.Fruits;

    private int currentScore = 0;

    private exSprite backgroundSprite;

    public IncrementalText scoreValueText;
    public exSpriteFont scoreLabelText;

	public exSpriteFont juiceValueText;
	public Gauge juiceValueBar;

    public exSpriteFont highscoreText;

    public MiniMedals miniMedalsScript;

    public IncrementalText goldValueText;

    public exSprite bgJuice;

	/// <summary>
	/// The object picked on press and acted on at release; null when nothing is held.
	/// </summary>
	private Transform activeTransform = null;

	private GoblinLauncher goblinLauncher;

	/// <summary>
	/// Stays false until startGame runs, and gates the launcher, interactive objects, switches and
	/// tilting; buttons are not gated by it.
	/// </summary>
	private bool canInteract = false;

	/// <summary>
	/// The one tracked popup; displayPopup does not create another while this still refers to a
	/// live object.
	/// </summary>
	private Transform currentPopup;

    /// <summary>
    /// Fruit collected so far against fruit counted in Start; when the two meet, a Fruits game ends
    /// with the perfect bonus.
    /// </summary>
    private short nbStarsGet;
	private short nbStarsTotal;
	/// <summary>
	/// Stays -1 until Start sets it to 3000 plus every fruit's eatScore. For example, two fruits
	/// worth 500 each give 4000; the medal thresholds and the Pain gauge derive from this value.
	/// </summary>
	public int goldMedalPoints = -1;

    /// <summary>
    /// Counted from objects tagged coin1 and decremented per coin picked up; reaching zero pays a
    /// 2000 bonus and is needed for gold in Fruits mode.
    /// </summary>
    private short nbCoinsInBoard;

    private short nbJuiceFruitGet;
    /// <summary>
    /// Starts true so the pause and add-goblin buttons are ignored until startGame clears it.
    /// </summary>
    private bool gameIsOver = true;
	/// <summary>
	/// Juice needed in Fruits mode; the gauge maximum is set to it, and reaching it decides win
	/// over game over when the goblins run out.
	/// </summary>
	private short nbJuiceFruitTotal = 25;

    /// <summary>
    /// Null means no goblin has been recorded yet, which makes checkBestGoblin accept the first
    /// goblin.
    /// </summary>
    private string bestGoblinName = null;
    private int bestGoblinHat;
    private int bestGoblinScore;

    private short nbFruitsEatByBestGoblin;

    private Board board;

    private MusicManager musiqueManager;

	// Use this for initialization
	void Start ()
    {
        // Time.timeScale is static across scene loads and displayPopup sets it to 0, so it is
        // reset before anything animates.
        Time.timeScale = 1f;

        // Fixing the multiple background bug.
        Background[] multipleBackground = FindObjectsOfType(typeof(Background)) as Background[];
        // When more than one Background exists, the first one found is hidden.
        if (multipleBackground.Length > 1)
            multipleBackground[0].hide();

		highscoreText.text = PlayerInfo.Instance.getCurrentBestScore().ToString();

        board = Camera.main.GetComponent<Board>();

        
		goldMedalPoints = 3000;

		// Single pass over every GameObject; each object falls into the first matching branch
		// only.
		object [] allGameObjects = FindObjectsOfType(typeof(GameObject));
		foreach(object go in allGameObjects){
			GameObject fGo = (GameObject)go;

            if (fGo.tag == "fruit")
            {
				nbStarsTotal ++;
                // Fruits grow in after a random 2.5 to 3.5 second delay, while the objective popup
                // is on screen.
                iTween.ScaleFrom(fGo, iTween.Hash("x", 0f, "y", 0f, "easetype", "EaseOutElastic", "time", 1f, "delay", UnityEngine.Random.Range(2.5f, 3.5f)));
                // Every fruit-tagged object must carry a Collectible, since its eatScore raises
                // the gold threshold.
                goldMedalPoints += fGo.GetComponent<Collectible>().eatScore;
			}
            else if(fGo.tag == "coin1")
            {
                ++nbCoinsInBoard;
            }
			else if(fGo.transform.parent == null && (fGo.name == "StickLarge" || fGo.name == "StickPick")){
                iTween.RotateFrom(fGo, iTween.Hash("z", -90f, "easetype", "EaseOutBounce", "time", 1f, "delay", UnityEngine.Random.Range(2.1f, 3f)));
			}
            else if(fGo.name == "Background"){
                backgroundSprite = fGo.GetComponent<exSprite>();
            }
            else if(fGo.name == "MusicManager"){
                musiqueManager = fGo.GetComponent<MusicManager>();
            }
		}
		// Any fruit at all makes a Fruits level; a level with no fruit is a Pain level.
		if(nbStarsTotal >= 1){
            typeOfGame = TYPE_OF_GAME.Fruits;
        }
        else {
            typeOfGame = TYPE_OF_GAME.Pain;
		}

		// The popup's rotate tween calls startTheGame on this object when it finishes, which is
		// what first enables input.
		displayObjectivePopup(typeOfGame);
	
		// Must come before initialiseScoreLabelAndValue, which sets the goblin count on the
		// launcher in Pain mode.
		goblinLauncher = GameObject.Find("GoblinLauncherPrefab").GetComponent<GoblinLauncher>();

        initialiseScoreLabelAndValue(typeOfGame);

        // A positive currentTuesdayLevel marks challenge play, which also changes where the menu
        // and next buttons lead.
        if (PlayerInfo.Instance.currentTuesdayLevel > 0)
        {
            increaseAndCheckAchievement((int)ACHIEVEMENT_ID.CHALLENGE, 1);
        }
	}
	
    // Useful to avoir time scale error bugs.
    void OnDestroy()
    {
        // Resets the static time scale so a destroyed paused level does not leave the next scene
        // frozen, then saves player data.
        Time.timeScale = 1f;
        PlayerInfo.Instance.save();
    }

	void FixedUpdate () {
	}

    void Update()
    {
        // While a switch is held, the ray is checked each frame. If it now hits another object,
        // the switch is released and that point is handled as a fresh press; if it hits nothing,
        // the switch stays active.
        if (activeTransform != null && activeTransform.name == "SwitchButton")
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 1000))
            {
                if (hit.transform != activeTransform)
                {
                    activeTransform.GetComponent<SwitchButton>().desactivate();
                    activeTransform = null;
                    ButtonDownDetection();
                }
            }
        }

        //Mouse input
        if (Input.GetButtonDown("Fire1"))
        {
            ButtonDownDetection();
        }

        // Release acts only when input is enabled and something was picked. When canInteract is
        // false, the picked object is kept until a later release.
        if (Input.GetButtonUp("Fire1") && canInteract && activeTransform != null)
        {
            if (activeTransform.name == "Propulsor")
            {
                // Mirrors actionDown, which is set on press, so the launcher sees a press-release
                // pair.
                goblinLauncher.actionUp = true;
            }else if(activeTransform.name == "SwitchButton"){
                SwitchButton switchButton = activeTransform.GetComponent<SwitchButton>();
                switchButton.desactivate();
            }else if(activeTransform.tag == "interactive"){
                InteractiveObject interactiveScript = activeTransform.GetComponent<InteractiveObject>();
                interactiveScript.toggle();
            }
            activeTransform = null;
        }
    }
		
    /// <summary>
    /// Casts one ray up to 1000 units. Launcher, interactive objects and switches need canInteract,
    /// but buttons do not, so popup buttons still work while input is locked. A hit on anything
    /// else, or no hit at all, becomes a tilt at the ray origin.
    /// </summary>
    private void ButtonDownDetection()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out hit, 1000))
        {
            //Detection launcher
            if (hit.transform.name == "Propulsor" && canInteract)
            {
                activeTransform = hit.transform;
                goblinLauncher.actionDown = true;
            }
            else if (hit.transform.tag == "interactive" && canInteract)
            {
                activeTransform = hit.transform;
            }
            //Detection button
            else if (hit.transform.tag == "button")
            {
                Button buttonScript = hit.transform.GetComponent<Button>();
                // The button's own clickAction must return true before any action runs.
                if (buttonScript.clickAction())
                {
                    if (hit.transform.name == "btMenu")
                    {
                        // Play menu music.
                        if(musiqueManager != null) 
                        {
                            musiqueManager.playMenuMusic();
                        }

                        // Challenge play returns to world selection and normal play to level
                        // selection; both load TitleScene and leave the target in
                        // ScenesManager.nextSceneToLoad.
                        if (PlayerInfo.Instance.currentTuesdayLevel > 0)
                        {
                            Application.LoadLevel("TitleScene");
                            ScenesManager.nextSceneToLoad = "WorldSelectionScene";
                        }else {
                            Application.LoadLevel("TitleScene");
                            ScenesManager.nextSceneToLoad = "LevelSelectionScene";
                        }
                    }
                    else if (hit.transform.name == "btRetry")
                    {
                        // Reloads the current scene, restarting the level from Start.
                        Application.LoadLevel(Application.loadedLevel);
                    }
                    else if (hit.transform.name == "btShop")
                    {
                        displayShop();
                    }
                    else if (hit.transform.name == "btPause" && ! gameIsOver)
                    {
                        pause();
                    }
                    else if (hit.transform.name == "btNoThanks")
                    {
                        // Slides the popup off to the right, and iTween then calls displayRecap on
                        // this object.
                        iTween.MoveTo(currentPopup.gameObject, iTween.Hash("position", new Vector3(Screen.width*2, currentPopup.transform.position.y, currentPopup.transform.position.z), "time", 0.3f, "oncomplete", "displayRecap", "onCompleteTarget", gameObject));
                    }
                    else if (hit.transform.name == "btNext")
                    {
						// Level ids that are multiples of 20, or challenge play, return to world
						// selection. Otherwise the next id is loaded by name; for example, level 7
						// in world 2 loads World2Level8.
						if(PlayerInfo.Instance.getCurrentLevelId()%20 == 0 || PlayerInfo.Instance.currentTuesdayLevel > 0){

                            // Play menu music.
                            if(musiqueManager != null) 
                            {
                                musiqueManager.playMenuMusic();
                            }

                            Application.LoadLevel("TitleScene");
                            ScenesManager.nextSceneToLoad = "WorldSelectionScene";
						}else{
							short nextLevelId = (short)(PlayerInfo.Instance.getCurrentLevelId()+1);
							PlayerInfo.Instance.setCurrentLevel(nextLevelId);
							Application.LoadLevel("World"+PlayerInfo.Instance.currentWorld+"Level"+nextLevelId);
						}
                    }
                    else if (hit.transform.name == "btAddGoblin" && ! gameIsOver)
                    {
                        // Costs 30 gold; with less, the shop opens instead.
                        if(PlayerInfo.Instance.getGold() >= 30){
							spendGold(30);
		                    goblinLauncher.addNewGoblin(false);
                        }else{
                            displayShop();
                        }
                    }
                    else if (hit.transform.name == "btAddGoblinGameOver")
                    {
						if(PlayerInfo.Instance.getGold() >= 30){
							spendGold(30);
	                        getFXManager().hideMedals();
	                        iTween.MoveTo(currentPopup.gameObject, iTween.Hash("position", new Vector3(Screen.width * 2, currentPopup.transform.position.y, currentPopup.transform.position.z), "time", 0.3f, "oncomplete", "startGame", "onCompleteTarget", gameObject));
	    
	                        gameIsOver = false;
	    
	                        goblinLauncher.addNewGoblin(false);
	    
	                        startTheGame();
						}else{
							displayShop();
						}
                    }
                    else if (hit.transform.name == "btAddSuperGoblin")
                    {
						// Same as the game-over retry but costs 100 gold and adds a super goblin.
						if(PlayerInfo.Instance.getGold() >= 100){
							spendGold(100);
	                        getFXManager().hideMedals();
	                        iTween.MoveTo(currentPopup.gameObject, iTween.Hash("position", new Vector3(Screen.width * 2, currentPopup.transform.position.y, currentPopup.transform.position.z), "time", 0.3f, "oncomplete", "startGame", "onCompleteTarget", gameObject));
	    
	                        gameIsOver = false;
	    
	                        goblinLauncher.addNewGoblin(true);
	                        
	                        startTheGame();
						}else{
							displayShop();
						}
                    }
                }
            }
            else if (hit.transform.name == "SwitchButton" && canInteract)
            {
                SwitchButton switchButton = hit.transform.GetComponent<SwitchButton>();
                switchButton.activate();
                activeTransform = hit.transform;
            }
            else
            {
                // Any non-button, non-interactive hit becomes a tilt; tilt itself still checks
                // canInteract.
                tilt(ray.origin.x, ray.origin.y);
            }
        }
        else
        {
            tilt(ray.origin.x, ray.origin.y);
        }
    }

    /// <summary>
    /// Reuses a popup that is still tracked instead of creating one, but always pauses time and
    /// locks input.
    /// </summary>
    private void displayPopup(Transform pPopup)
{
        if (currentPopup == null)
        {
            //Create popup
            currentPopup = (Transform)Instantiate(pPopup, new Vector3(0, 100, -40), Quaternion.identity);
        }
        //Pause game
        Time.timeScale = 0;
        //Lock Launcher
        canInteract = false;
    }

    private void displayShop()
{
        // The shop popup is not stored in currentPopup, so it does not pause the game or lock
        // input.
        Instantiate(gameObject.GetComponent<CameraAdapter>().popupShop, new Vector3(0, 0, -50), Quaternion.identity);
    }

    /// <summary>
    /// Destroy is deferred, so the field is not cleared here; after destruction it compares equal
    /// to null through UnityEngine.Object's equality, which lets displayPopup create a new popup
    /// later.
    /// </summary>
    private void hideCurrentPopup()
{
        if (currentPopup != null)
        {
            Destroy(currentPopup.gameObject);
        }
        //unPause game
        Time.timeScale = 1;
        //Unlock Launcher
        canInteract = true;
    }

    private void pause()
{
        // Toggles on the time scale, so any nonzero value, including the 0.1 slow motion, counts
        // as running and opens the pause popup.
        if (Time.timeScale != 0)
        {
            displayPopup(popupPause);
            backgroundToBlack();
        }else{
            hideCurrentPopup();
            backgroundToNormal();
        }
    }

    private void tilt(float pX, float pY)
{
        // Counts toward ITS_TILT_DAY, by 1, only when input is enabled and board.tilt returns
        // true.
        if (canInteract && board.tilt(pX, pY))
        {
            increaseAndCheckAchievement((int)ACHIEVEMENT_ID.ITS_TILT_DAY, 1);
        }
    }

    /// <summary>
    /// Must run after Start's scan, since Pain mode sizes the gauge from goldMedalPoints. Pain mode
    /// hides the juice display and sets zero goblins left, but still sets the gauge maximum because
    /// addToPain keeps filling it.
    /// </summary>
    void initialiseScoreLabelAndValue(TYPE_OF_GAME pType)
{
        scoreValueText.setText(0);

        if (pType == TYPE_OF_GAME.Pain)
        {
            juiceValueBar.renderer.enabled = false;
            juiceValueText.renderer.enabled = false;
            bgJuice.renderer.enabled = false;

            goblinLauncher.numberOfGoblinsLeft = 0;
            goblinLauncher.updateNumberOfGoblin();

            juiceValueBar.setMaxValue(getBronzePainScore());
        }
        else {
            juiceValueBar.setMaxValue(nbJuiceFruitTotal);
        }

        // Mini medals stay hidden until something sets their type.
        miniMedalsScript.transform.renderer.enabled = false;

        // Sets the gold text directly to the stored amount, unlike setText used for later changes.
        goldValueText.setTextDirect(PlayerInfo.Instance.getGold());
    }

    /// <summary>
    /// Ends the game only when no goblins are left to launch, the launcher is empty, the board has
    /// no goblins and the game is still running. Pain always wins; Fruits wins if the juice target
    /// was reached and otherwise shows game over after 1 second. The return value is true whenever
    /// the game is already over.
    /// </summary>
    bool checkGameOver()
{
        if ((goblinLauncher.numberOfGoblinsLeft <= 0) && goblinLauncher.noGoblinInLauncher() && board.getNumberOfGoblin() <= 0 && gameIsOver == false)
        {
            gameIsOver = true;

            if (typeOfGame == TYPE_OF_GAME.Pain)
            {
                displayWin();
            }else{
				if (nbJuiceFruitGet >= nbJuiceFruitTotal)
                {
					displayWin();
				}else{
					StartCoroutine(waitForGameOver());
				}
			}
        }

        return gameIsOver;
    }

    public bool isGameOver()
{
        return gameIsOver;
    }

    /// <summary>
    /// Timeline at normal speed: the popup scales in after 0.5 s and scales out at 2.5 s, the 0.3 s
    /// rotation then calls startTheGame at about 2.8 s, and the object is destroyed at 3.5 s.
    /// </summary>
    private void displayObjectivePopup(TYPE_OF_GAME pType)
{
        backgroundToBlack();
        currentPopup = (Transform)Instantiate(popupObjective, new Vector3(0, 0, -25), Quaternion.identity);
        ObjectivePopup popupScript = currentPopup.GetComponent<ObjectivePopup>();

        popupScript.initialize(pType);

        iTween.ScaleFrom(currentPopup.gameObject, iTween.Hash("x", 0f, "y", 2f, "time", 0.5f, "delay", 0.5f, "easeType", "easeOutElastic"));
        iTween.ScaleTo(currentPopup.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f, "delay", 2.5f, "easeType", "easeOutElastic"));
        iTween.RotateTo(currentPopup.gameObject, iTween.Hash("z", 180f, "time", 0.3f, "delay", 2.5f, "oncomplete", "startTheGame", "onCompleteTarget", gameObject));

        Destroy(currentPopup.gameObject, 3.5f);
    }

    /// <summary>
    /// Music and background are restored before startGame unlocks input.
    /// </summary>
    private void startTheGame()
{
        playInGameMusic();
        backgroundToNormal();
        startGame();
    }

    #region Display win part
    /// <summary>
    /// The win effects start 1.5 seconds later, through waitForWin.
    /// </summary>
    void displayWin()
{
        StartCoroutine(waitForWin());
    }
    /// <summary>
    /// Three outcomes. In Fruits with every fruit collected, the recap follows after 4 s, with
    /// victory particles when the mini medal type is 3 or more. In Fruits with fruit left, the
    /// add-goblin popup slides in from the left. In Pain, the recap follows after 1 s.
    /// </summary>
    void displayWinFX()
{
        // Background to black
        backgroundToBlack();

        // Stop music
        if(musiqueManager != null) 
        {
            musiqueManager.stopMusic();
        }

        canInteract = false;
        // Medal effects use the mini medal type set when the juice target was reached.
        getFXManager().displayMedals(miniMedalsScript.getType());

        if (typeOfGame == TYPE_OF_GAME.Fruits)
        {
            if (nbStarsGet >= nbStarsTotal)
            {
                StartCoroutine(waitForRecap());
                if (miniMedalsScript.getType() >= 3)
                {
                    getFXManager().displayVictoryParticles();
                }
            }
            else
            {
                //Display popup add goblin
                currentPopup = (Transform)Instantiate(popupAddGoblin, new Vector3(0, 300, -30), Quaternion.identity);

                iTween.MoveFrom(currentPopup.gameObject, iTween.Hash("position", new Vector3(-Screen.width * 2, currentPopup.transform.position.y, currentPopup.transform.position.z), "time", 0.3f, "delay", 0.5f));
            }
        }
        else {
            StartCoroutine(waitForEndPain());
        }
	}
    IEnumerator waitForWin()
{
        yield return new WaitForSeconds(1.5f);
        displayWinFX();
    }
    IEnumerator waitForRecap()
{
        yield return new WaitForSeconds(4f);
        displayRecap();
    }
    IEnumerator waitForEndPain()
{
        yield return new WaitForSeconds(1f);
        displayRecap();
    }
    IEnumerator waitForGameOver()
{
        yield return new WaitForSeconds(1f);
        displayGameOver();
    }

    /// <summary>
    /// Runs 1 second after the recap popup appears. Any Tuesday bonus is added before
    /// setScoreForCurrentLevel, so the stored score includes it. Then the ticket, interstitial,
    /// achievements and the save follow.
    /// </summary>
    IEnumerator waitForInsideRecap(PopupWin pPopupScript, int pTuesdayScore, bool pDisplayTicket)
{
        yield return new WaitForSeconds(1f);
		// TODAY CHECKING
		if(typeOfGame == TYPE_OF_GAME.Pain){
			// One fo the day of the week for the points.
			if(System.DateTime.Now.DayOfWeek.ToString() == "Tuesday")
            {
                getFXManager().displayPoints(pPopupScript.score.transform.position, pTuesdayScore);
                getFXManager().displayTxt(pPopupScript.score.transform.position, "itstuesday");
                currentScore += pTuesdayScore;
                pPopupScript.score.setText(currentScore);
			}

			// Replace achievement for just for high pain chocolate cookies
			replaceAndCheckAchievement((int)ACHIEVEMENT_ID.CHOCOLATE_COOKIE, currentScore);
		}

        if (PlayerInfo.Instance.setScoreForCurrentLevel(currentScore))
        {
            pPopupScript.displayNewHighScore();
        }
        if (pDisplayTicket)
        {
            PlayerInfo.Instance.addTicket(1);
            pPopupScript.displayTicket();
        }

        PlayerInfo.Instance.displayInterstitial();

		//Achievement best pain goblin
        replaceAndCheckAchievement((int)ACHIEVEMENT_ID.BEST_PAIN_GOBLIN, bestGoblinScore);
        // Achievement high cruncher
        replaceAndCheckAchievement((int)ACHIEVEMENT_ID.HIGH_CRUNCHER, bestGoblinScore);
        // Achievement Game time tally
        replaceAndCheckAchievement((int)ACHIEVEMENT_ID.GAME_TIME_TALLY, PlayerInfo.Instance.getTotalScore());
        // Achievement Game score tally
        replaceAndCheckAchievement((int)ACHIEVEMENT_ID.GAME_SCORE_TALLY, PlayerInfo.Instance.getTotalScore());
        
		// Check Nugget for bestgoblin achievement.
		if(bestGoblinScore + 10000 + 2000 == currentScore){
			replaceAndCheckAchievement((int)ACHIEVEMENT_ID.NUGGET, 1);
		}
        

		// Save datas
		PlayerInfo.Instance.saveAfterWinCurrentLevel();
	}


    /// <summary>
    /// Removes any tracked popup first; the recap is built only when the game is over, so a late
    /// callback during a restarted game does nothing further.
    /// </summary>
    void displayRecap()
{
        if (currentPopup != null)
        {
            Destroy(currentPopup.gameObject);
        }

        if (gameIsOver)
        {
            // Play inter music
            if(musiqueManager != null) 
            {
                musiqueManager.playInterMusic();
            }

            scoreValueText.setTextDirect(currentScore);

            //Affichage score
            if (typeOfGame == TYPE_OF_GAME.Fruits)
            {
                currentPopup = (Transform)Instantiate(popupWin, new Vector3(0, 300, -30), Quaternion.identity);
            }
            else
            {
                currentPopup = (Transform)Instantiate(popupEndPain, new Vector3(0, 300, -30), Quaternion.identity);
            }
			// Applies on a first completion (best score not above 0) of a level whose id is a
			// multiple of 20, outside challenge play: shows the world-over message and grants 2
			// tickets.
			if(PlayerInfo.Instance.getCurrentBestScore() <= 0 && PlayerInfo.Instance.getCurrentLevelId()%20 == 0 && PlayerInfo.Instance.currentTuesdayLevel <= 0)
			{
				Camera.mainCamera.GetComponent<CameraAdapter>().createNewWorldOverMessage(PlayerInfo.Instance.currentWorld);
                PlayerInfo.Instance.addTicket(2);	
			}
			PopupWin popupScript = currentPopup.GetComponent<PopupWin>();
			
            popupScript.setScore(currentScore);
            bool displayTicket = false;
            if (typeOfGame == TYPE_OF_GAME.Fruits)
            {
                //Affichage medailles
                short medalType = getMedaleTypeByScore(currentScore);
                popupScript.setMedalsType(medalType);

                //Affichage best goblins
                popupScript.setBestGoblin(bestGoblinName, bestGoblinHat, bestGoblinScore);

                //Affichage coin par rapport a la medaille
                short goldForMedal = getGoldByMedalType(medalType);
                popupScript.displayGoldWin(goldForMedal);
                addGold(goldForMedal);

				// Gold achievement for this level (nb of time gold obtained)
				if(medalType == 3 && PlayerInfo.Instance.getMedalsForCurrentLevel() != 3){
					increaseAndCheckAchievement((int)ACHIEVEMENT_ID.I_LIKE_GOLD, 1);
					increaseAndCheckAchievement((int)ACHIEVEMENT_ID.LAST_PERFECTION, 1);
					increaseAndCheckAchievement((int)ACHIEVEMENT_ID.PAIN_GENIUS, 1);
				}

                // A ticket is shown only when setMedalsForCurrentLevel returns true for a gold
                // medal.
                if (PlayerInfo.Instance.setMedalsForCurrentLevel(medalType))
                {
                    if (medalType == 3)
                    {
                        displayTicket = true;
                    }
                }

            }

			// Integer arithmetic truncates: a score of 1234 gives 12340/100 = 123.
			int tuesdayScore = currentScore*10/100;

			StartCoroutine(waitForInsideRecap(popupScript, tuesdayScore, displayTicket));
        }
    }

	#region Achievements
    /// <summary>
    /// When the manager reports true, pays that achievement's gold plus one ticket.
    /// </summary>
    public void increaseAndCheckAchievement(int pAchievementId, int pValue)
{
        if (AchievementsManager.Instance.increaseAndCheckAchievement(pAchievementId, pValue))
        {
            addGold(AchievementsManager.Instance.getGold(pAchievementId));
            PlayerInfo.Instance.addTicket(1);
        }
	}
    /// <summary>
    /// Same reward as increaseAndCheckAchievement, but the manager is given a replacement value
    /// instead of an increment.
    /// </summary>
    public void replaceAndCheckAchievement(int pAchievementId, int pValue)
{
        if(AchievementsManager.Instance.checkAndReplaceAchievement(pAchievementId, pValue)){
            addGold(AchievementsManager.Instance.getGold(pAchievementId));
            PlayerInfo.Instance.addTicket(1);
        }
    }
	#endregion

    //Score en Param
    //Pre condition: goldMedalPoints doit etre renseigné
    private short getMedaleTypeByScore(int pScore)
{
        if (pScore >= goldMedalPoints)
        {
            if ((typeOfGame != TYPE_OF_GAME.Fruits)
                || (nbStarsGet >= nbStarsTotal && nbCoinsInBoard == 0))
            {
                return 3;
            }else{
                return 2;
            }
        }
        else if (pScore >= goldMedalPoints * 0.8)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    private short getBronzePainScore()
{
        // Half the gold threshold, truncated: 4000 gives 2000, and 3001 gives 1500.
        return (short)(goldMedalPoints * 0.5f);
    }

    /// <summary>
    /// Medal 3 gives 100 gold, 2 gives 50, 1 gives 20, and any other value, including 0, gives 5.
    /// </summary>
    private short getGoldByMedalType(short pMedalType)
{
        if (pMedalType == 3)
        {
            return 100;
        }
        if (pMedalType == 2)
        {
            return 50;
        }
        if (pMedalType == 1)
        {
            return 20;
        }
        return 5;
    }

    void displayGameOver()
{
        // Input is locked here but time is not paused, so the game-over buttons still run through
        // button handling.
        canInteract = false;
        currentPopup = (Transform)Instantiate(popupGameOver, new Vector3(0, 300, -25), Quaternion.identity);

        iTween.MoveFrom(currentPopup.gameObject, iTween.Hash("position", new Vector3(-Screen.width * 2, currentPopup.transform.position.y, currentPopup.transform.position.z), "time", 0.3f));

        backgroundToBlack();
    }

    void backgroundToBlack()
{
        // Dims to grey and moves to z -24, just behind popups created at z -25 and further
        // forward.
        backgroundSprite.color = new Color(0.329f, 0.329f, 0.329f);
        backgroundSprite.transform.position = new Vector3(backgroundSprite.transform.position.x, backgroundSprite.transform.position.y, -24);
    }

    void backgroundToNormal()
{
        backgroundSprite.color = new Color(1f, 1f, 1f);
        // Restores full color and pushes the background back to z 10.
        backgroundSprite.transform.position = new Vector3(backgroundSprite.transform.position.x, backgroundSprite.transform.position.y, 10);
    }

    void reinitPopup()
{
        // Requires a tracked popup; unlike hideCurrentPopup, it also clears the field.
        Destroy(currentPopup.gameObject);
        currentPopup = null;
    }

    /// <summary>
    /// Reached from startTheGame and as the iTween oncomplete of the add-goblin popups, so it can
    /// run twice in a row; both runs set the same state.
    /// </summary>
    void startGame()
{
        canInteract = true;
        gameIsOver = false;

        if (currentPopup != null)
        {
            Destroy(currentPopup.gameObject);
        }
    }
    #endregion

    #region communication with Game Object

    public void addToScore(int pScoreToAdd)
{
        // Adds to the running total without a floating-points effect.
        currentScore += pScoreToAdd;

        scoreValueText.setText(currentScore);
    }

    /// <summary>
    /// Acts only in Pain mode: damage counts as score and fills the gauge, and the juice label
    /// shows the running score next to the bar's end.
    /// </summary>
    public void addToPain(Vector3 pPos, int pDamage)
{
        if (typeOfGame == TYPE_OF_GAME.Pain)
        {
            getFXManager().displayDamage(pPos, pDamage);
            addToScore(pDamage);
            juiceValueBar.addValue(pDamage);
			juiceValueText.text = currentScore.ToString();
			juiceValueText.transform.position = juiceValueBar.getTextRightPosition();
			iTween.PunchScale(juiceValueText.gameObject, iTween.Hash("amount", new Vector3(0.6f, 0.6f, 0f), "time", 0.5f));
			iTween.PunchScale(juiceValueBar.gameObject, iTween.Hash("amount", new Vector3(0f, 0.6f, 0f), "time", 0.5f));

            if (goldMedalPoints == -1)
            {
                print("Attention goldMedalPoints n'est pas renseigné...");
            }
        }
    }

    public void addGold(int pGold)
{
        PlayerInfo.Instance.addGold(pGold);
        goldValueText.setText(PlayerInfo.Instance.getGold());
	}
    private void spendGold(int pGold)
{
        PlayerInfo.Instance.spendGold(pGold);
        goldValueText.setText(PlayerInfo.Instance.getGold());
    }

    /// <summary>
    /// Each coin gives 1 gold. The last coin adds 2000 points, which is the coin bonus counted in
    /// the NUGGET check.
    /// </summary>
    public void addOneCoin(Vector3 pPosition)
{
        addGold(1);
        --nbCoinsInBoard;

        if(nbCoinsInBoard == 0){
            getFXManager().displayPoints(pPosition, 2000);
            getFXManager().displayTxt(pPosition, "all_coins");
            currentScore += 2000;
            scoreValueText.setText(currentScore);
        }
    }

    public void biteOneFruit(Vector3 pPosition, int pPointsToAdd)
{
        getFXManager().displayPoints(pPosition, pPointsToAdd);

        currentScore += pPointsToAdd;
        scoreValueText.setText(currentScore);
    }

    /// <summary>
    /// Every call counts one fruit, whatever its juice value. The last fruit gives a brief slow
    /// motion and a 10000 point bonus, and it ends the game directly without checkGameOver; setting
    /// gameIsOver first keeps checkGameOver from firing a second time. Once the juice target is
    /// met, each fruit refreshes the mini medal from the current score.
    /// </summary>
    public void addOneFruit(Vector3 pPosition, int pPointsToAdd, short pJuiceScore)
{
        nbStarsGet++;
        nbJuiceFruitGet += pJuiceScore;
		juiceValueText.text = nbJuiceFruitGet.ToString();
		juiceValueBar.addValue(pJuiceScore);
		juiceValueText.transform.position = juiceValueBar.getTextRightPosition();
		iTween.PunchScale(juiceValueText.gameObject, iTween.Hash("amount", new Vector3(0.6f, 0.6f, 0f), "time", 0.5f));
		iTween.PunchScale(juiceValueBar.gameObject, iTween.Hash("amount", new Vector3(0f, 0.6f, 0f), "time", 0.5f));
        if (pPointsToAdd > 0)
        {
            getFXManager().displayEatPoints(pPosition, pPointsToAdd);

            currentScore += pPointsToAdd;
            scoreValueText.setText(currentScore);
        }

        if (nbStarsGet >= nbStarsTotal) {
			StartCoroutine(waitAndFreezeLittleTime());
            getFXManager().displayPerfectPoints(pPosition, 10000);
            currentScore += 10000;
            scoreValueText.setText(currentScore);

            gameIsOver = true;
            displayWin();
        }

		if (nbJuiceFruitGet >= nbJuiceFruitTotal) {
			miniMedalsScript.setType(getMedaleTypeByScore(currentScore));
        }
	}

    public bool onlyOneFruitInBoard()
{
        // True when exactly one counted fruit remains; with 5 total and 4 collected, it returns
        // true.
        return nbStarsGet == nbStarsTotal - 1;
    }

    /// <summary>
    /// Every goblin added also counts once toward GOBLIN_RAIN and GOBLIN_TALLY.
    /// </summary>
    public void addNewGoblinInBoard(Goblin pGoblin)
{
        board.addGoblin(pGoblin);
		
		// Achievement Goblin rain 
        increaseAndCheckAchievement((int)ACHIEVEMENT_ID.GOBLIN_RAIN, 1);
        // Achievement Goblin tally 
        increaseAndCheckAchievement((int)ACHIEVEMENT_ID.GOBLIN_TALLY, 1);
    }

    public void deleteGoblinFromBoard(Goblin pGoblin)
{
        board.removeGoblin(pGoblin);
        // Removing a goblin is the point where running out of goblins is detected.
        checkGameOver();
    }

    public void newLetterFound(char pLetter)
{
		PlayerInfo.Instance.setLetterForCurrentLevel(pLetter);
	}

	#endregion

	public FXManager getFXManager(){
		// Looks the component up on every call instead of caching it.
		return GetComponent<FXManager>();
	}

    //Check if the goblin is the new best goblin
    public void checkBestGoblin(Goblin pGoblin)
{
        if (bestGoblinName == null || bestGoblinScore < pGoblin.getScore())
        {
            bestGoblinName = pGoblin.getGoblinName();
            bestGoblinHat  = pGoblin.getHatid();
            bestGoblinScore = pGoblin.getScore();
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so after 0.1 s the game runs at 10% speed for 0.1 scaled
    /// seconds, about 1 real second, before returning to normal.
    /// </summary>
    public IEnumerator waitAndFreezeLittleTime()
{
		yield return new WaitForSeconds(0.1f);
        Time.timeScale = 0.1f;
        yield return new WaitForSeconds(0.1f);
        Time.timeScale = 1f;
	}

    /// <summary>
    /// Same slow motion as waitAndFreezeLittleTime, without the initial delay.
    /// </summary>
    public IEnumerator freezeLittleTime()
{
        Time.timeScale = 0.1f;
        yield return new WaitForSeconds(0.1f);
        Time.timeScale = 1f;
    }


    /// <summary>
    /// These music wrappers do nothing when Start found no MusicManager.
    /// </summary>
    public void playSuperMusic()
{
        if (musiqueManager != null)
        {
            musiqueManager.playSuperGoblinMusic();
        }
    }

    public void playInGameMusic()
{
        if (musiqueManager != null)
        {
            musiqueManager.playIngameMusic();
        }
    }

    public void pauseMusic()
{
        if (musiqueManager != null)
        {
            musiqueManager.pauseMusic();
        }
    }

    public void resumeMusic()
{
        if (musiqueManager != null)
        {
            musiqueManager.resumeMusic();
        }
	}
}
