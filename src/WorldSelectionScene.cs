/*
 * Runs the world-picking screen. Start restores the carousel to the saved world and shows a
 * tutorial popup to players with no score. Update then turns touch drags into carousel steps and
 * taps into raycast hits. A tapped world is centred first, then opened if unlocked, or offered in
 * a buy popup whose OK button spends gold through unlockWorld. Input is ignored while the HUD has
 * a popup open, and swiping also stops while this scene's own popup exists.
 */
using UnityEngine;
using System.Collections;


public class WorldSelectionScene : MonoBehaviour {

	public Carroussel carroussel;
    public Transform lightHalo;
			
	private static float screenWidth = 985;
	
	public PopupConfirmation buyPopup;

	World currentWorld = null;
	PopupConfirmation currentPopup = null;
	HudButtons hudButtons;

	float xTouchInit;
	bool hasMoveCarroussel = false;
	bool mustMoveCarroussel = false;
	bool canMoveCarroussel = true;
	Background background;

	void Start(){
		// -1 marks that no bonus level is being played; the bonus buttons below set 1 to 4 before
		// loading their scene.
		PlayerInfo.Instance.currentTuesdayLevel = -1;
		
		Background background = (Background)FindObjectOfType(typeof(Background));
		background.setToLightBlack();
		hudButtons = (HudButtons)FindObjectOfType(typeof(HudButtons));
		
		// Worlds are numbered from 1 and carousel slots from 0, so saved world 3 shows slot 2.
		carroussel.setCurrentElementIndex(PlayerInfo.Instance.currentWorld - 1);
		
		// A total score of zero or less is taken as a first run. The popup is parented to this
		// scene, so it goes when CameraAdapter destroys the scene.
		if(PlayerInfo.Instance.getTotalScore() <= 0){
			currentPopup = (PopupConfirmation)Instantiate(Camera.mainCamera.GetComponent<CameraAdapter>().tutorialPopup, new Vector3(0, 0, -25), Quaternion.identity);
			currentPopup.transform.parent = this.gameObject.transform;
		}
	}
	
	void Update(){
		if(hudButtons.currentPopup == null){
			if(currentPopup == null){
				if(Input.GetButtonDown("Fire1")) {
					xTouchInit = Input.mousePosition.x;
					mustMoveCarroussel = true;
					hasMoveCarroussel = false;
				}		
				
				if(mustMoveCarroussel){
					// The anchor moves to the current x after each step, so one long drag can step
					// several times: pressing at 300 and dragging right to 520 steps back at 401
					// and again at about 502.
					if(Input.mousePosition.x > xTouchInit + 100f){
						hasMoveCarroussel = true;
						carroussel.gotoPrev();
						xTouchInit = Input.mousePosition.x;
					}
					else if(Input.mousePosition.x < xTouchInit - 100f){
						hasMoveCarroussel = true;
						carroussel.gotoNext();
						xTouchInit = Input.mousePosition.x;
					}
				}
			}
		
			if(Input.GetButtonUp("Fire1")) {
				mustMoveCarroussel = false;
				if(!hasMoveCarroussel){
					RaycastHit hitInfo;
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					if (Physics.Raycast (ray, out hitInfo, 1000f)) {
						if(hitInfo.transform.tag == "world" && currentPopup == null && !hasMoveCarroussel){
							Button bouton = hitInfo.transform.GetComponent<Button>();
							if(bouton.clickAction()) {
								World world = hitInfo.transform.GetComponent<World>();
								// The first tap on an off-centre world only centres it; a second
								// tap on the centred world opens it or offers it for sale.
								if(carroussel.getCurrentElement() != world.transform){
									carroussel.gotoThisElement(world.transform);
								}
								else if(PlayerInfo.Instance.isWorldUnlocked(world.id)) {
									goToSelectLevel(world.id);
								}
								else {
									// currentWorld is kept so the OK button in this popup knows
									// which world to unlock and charge.
									currentPopup = (PopupConfirmation)Instantiate(buyPopup, new Vector3(0, 0, -25), Quaternion.identity);
									currentPopup.title.text = LanguageManager.Instance.getString("buy_new_world");
									currentPopup.description.text = LanguageManager.Instance.getString("buy_new_world_desc");
									currentPopup.price.text = world.getPrice().ToString();
									currentWorld = world;
									currentPopup.transform.parent = this.gameObject.transform;
								}
							}
						}
						if(hitInfo.transform.tag == "button" && currentPopup == null && !hasMoveCarroussel){
							Button bouton = hitInfo.transform.GetComponent<Button>();
							if(bouton.clickAction()) {
								if(hitInfo.transform.name == "ButtonNext"){
									carroussel.gotoNext();
								}	
								else if(hitInfo.transform.name == "ButtonPrev"){
									carroussel.gotoPrev();
								}
								else if(hitInfo.transform.name.Contains("tuesdayButton") && hitInfo.transform.renderer.enabled){
									if(hitInfo.transform.name == "tuesdayButton1"){
										PlayerInfo.Instance.currentTuesdayLevel = 1;
										Application.LoadLevel("TuesdayLevel1");	
									}
									else if(hitInfo.transform.name == "tuesdayButton2"){
										PlayerInfo.Instance.currentTuesdayLevel = 2;
										Application.LoadLevel("TuesdayLevel2");	
									}
									else if(hitInfo.transform.name == "tuesdayButton3"){
										PlayerInfo.Instance.currentTuesdayLevel = 3;
										Application.LoadLevel("TuesdayLevel3");	
									}
									else if(hitInfo.transform.name == "tuesdayButton4"){
										PlayerInfo.Instance.currentTuesdayLevel = 4;
										Application.LoadLevel("TuesdayLevel4");	
									}
								}
							}
						}
						if(hitInfo.transform.tag == "button" && currentPopup != null && !hasMoveCarroussel){
							Button bouton = hitInfo.transform.GetComponent<Button>();
							if(bouton.clickAction()) {
								if(hitInfo.transform.name == "btOk"){
									unlockWorld();
								}
							}
						}
					}
					hasMoveCarroussel = false;
				}
			}
		}
	}

	void carrousselHaveMoved(){
		canMoveCarroussel = true;
	}
		
	void goToSelectLevel(int pWorld) {
		PlayerInfo.Instance.currentWorld = pWorld;
        StartCoroutine(launcheLevel());
	}

    /// <summary>
    /// goAway shrinks the element over 0.2 s after a 0.09 s delay, ending at 0.29 s, so the 0.3 s
    /// wait lets the shrink finish before the scene is swapped.
    /// </summary>
    IEnumerator launcheLevel() {
        goAway();
        yield return new WaitForSeconds(0.3f);
        Camera.mainCamera.GetComponent<CameraAdapter>().changeScene("LevelSelectionScene");

    }

	void unlockWorld() {
		if(currentWorld != null){
			// Gold is checked before anything changes. When the price is met, the world is
			// unlocked on screen, saved as unlocked, paid for and the HUD refreshed. Otherwise a
			// queued message and the shop popup appear and nothing is changed.
			if(PlayerInfo.Instance.getGold() >= currentWorld.getPrice()){
				currentWorld.unlock();
				PlayerInfo.Instance.unlockThisWorld(currentWorld.id);
				PlayerInfo.Instance.spendGold(currentWorld.getPrice());
				hudButtons.updateGold();
			}
			else{
				Camera.main.GetComponent<CameraAdapter>().createNewInformationMessage(LanguageManager.Instance.getString("need_more_gold"));
				hudButtons.displayShopPopup();
			}
		}
	}

	void goAway(){
		Transform c = carroussel.getCurrentElement();
		iTween.ScaleTo(c.gameObject, iTween.Hash("x", 0.0F, "y", 0.0F, "time", 0.2F, "delay", 0.09F));
	}
}
