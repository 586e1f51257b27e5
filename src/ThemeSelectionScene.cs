/*
 * Runs the hat theme screen: a carousel of theme tiles, five goblins that wear the hats of the
 * centred theme, and a buy popup for locked themes. Start tags each tile with its index, gives
 * each tile its five hat sprites and centres the saved theme. Update reads one press-and-release
 * at a time. A horizontal drag of 50 px or more steps the carousel. A release without a drag
 * raycasts for a button and runs buttonAction after 0.1 s. Nothing is handled while the HUD shows
 * a popup.
 */
using UnityEngine;
using System.Collections;
using System;

public class ThemeSelectionScene : MonoBehaviour {
	
	public exSpriteFont titleTheme;
	public Carroussel carroussel;
	public PopupConfirmation buyPopup;
	private Goblin[] goblins=new Goblin[5]; //position 1 à 5
	private Transform activeTransform;
	private HudButtons hudButtons;
	private Themes currentTheme;
	private PopupConfirmation currentPopup;
	private float xTouchInit;
	private bool hasMoveCarroussel;
	private bool mustMoveCarroussel;
	// Use this for initialization
	void Start () {
		// Sets the scene's physics gravity along -Y at 500 units per second squared.
		Physics.gravity=new Vector3(0, -500, 0);
		object[] listObject=FindObjectsOfType(typeof(GameObject));
		int i=0;
		// Goblins are stored in the order FindObjectsOfType returns them, and the array holds
		// five, one for each hat in a theme.
		foreach(object o in listObject){
			GameObject obj=(GameObject) o;
			if (obj.tag == "goblin")
			{
				goblins[i] = obj.GetComponent<Goblin>();
				i++;
			} else if (obj.name == "HUDButton")
			{
				hudButtons = obj.GetComponent<HudButtons>();
			}
			
		}
		
		Transform[] elements = carroussel.getElements();
		foreach(Transform element in elements){
			Themes theme = element.GetComponent<Themes>();
			theme.init(Array.IndexOf(elements,element));
			for (int j = 0; j < 5; j ++){
				exSprite hatItem = theme.hats[j];
				string nameSprite;
				// The tile index is written with a leading zero and the hat number always with
				// "_0". For example, tile 3, hat 2 gives "hat_03_02", and tile 12, hat 4 gives
				// "hat_12_04".
				if (Array.IndexOf(elements,element) <= 9)
				{
					nameSprite = "hat_0" + Array.IndexOf(elements,element) +"_0"+ j;					
				} else 
				{
					nameSprite = "hat_" + Array.IndexOf(elements,element) +"_0"+ j;					
				} 
				hatItem.SetSprite(hatItem.atlas, hatItem.atlas.GetIndexByName(nameSprite), false);
			}
		}
		/*
		 * init Select current Theme
		 */
		carroussel.setCurrentElementIndex(PlayerInfo.Instance.currentHatTheme);
		changeHatForAllGoblins();
		titleTheme.text = carroussel.getCurrentElement().GetComponent<Themes>().getName();
	}
	
	// Update is called once per frame
	void Update () {
		if (hudButtons.currentPopup == null){
			if (Input.GetButtonDown("Fire1") && currentPopup==null) {
				RaycastHit hit;
				Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(mouseRay, out hit, 1000f)
					&& hit.transform.tag == "interactive"
					&& hit.transform.name == "SwitchButton"){
					SwitchButton switchButton = hit.transform.GetComponent<SwitchButton>();
					switchButton.activate();
					activeTransform = hit.transform;
				}
				// The press position is recorded even when a switch is hit, so a drag can start
				// from any press.
				xTouchInit = Input.mousePosition.x;
				mustMoveCarroussel = true;
				hasMoveCarroussel = false;
			}
			
			if (Input.GetButtonUp("Fire1")) {
				if (activeTransform != null  && currentPopup==null){
					if (activeTransform.name=="SwitchButton"){
						SwitchButton switchButtonScript = activeTransform.GetComponent<SwitchButton>();
						switchButtonScript.desactivate();
					}
					activeTransform=null;
				}else if (!hasMoveCarroussel){
					RaycastHit hit;
					Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
					if (Physics.Raycast(mouseRay, out hit, 1000f)
						&& hit.transform.tag == "button"){
						Button button = hit.transform.GetComponent<Button>();
						if(button.clickAction()){
							StartCoroutine(buttonAction(hit.transform));
						}
					}
				}
				mustMoveCarroussel=false;
				hasMoveCarroussel=false;
			}
			
			if(mustMoveCarroussel){
				// Dragging right goes to the previous tile and dragging left to the next. The
				// reference x is reset after each step, so a drag of 120 px to the right steps
				// back twice.
				if (Input.mousePosition.x>(xTouchInit+50)){
					hasMoveCarroussel=true;
					carroussel.gotoPrev();
					xTouchInit=Input.mousePosition.x;
				} else if (Input.mousePosition.x<(xTouchInit-50)){
					hasMoveCarroussel=true;
					carroussel.gotoNext();
					xTouchInit=Input.mousePosition.x;
				}
				titleTheme.text = carroussel.getCurrentElement().GetComponent<Themes>().getName();
			}
		}
	}
	
	System.Collections.IEnumerator buttonAction(Transform pButton){
		yield return new WaitForSeconds(.1f);
		if (pButton.name.Contains("Theme") && currentPopup==null){
			Themes theme = pButton.GetComponent<Themes>();
			// The first tap on a side tile only centres it. A tap on the centred tile either opens
			// the buy popup, if locked, or selects it.
			if (carroussel.getCurrentElement() != theme.transform){
				carroussel.gotoThisElement(theme.transform);
				titleTheme.text = carroussel.getCurrentElement().GetComponent<Themes>().getName();
			} else if (theme.isLocked()){
				currentPopup =(PopupConfirmation)GameObject.Instantiate(buyPopup, new Vector3(0,0,-25), Quaternion.identity);
				currentPopup.title.text=LanguageManager.Instance.getString("buy_new_theme");
				currentPopup.description.text=LanguageManager.Instance.getString("buy_new_theme_desc");
				currentPopup.price.text=theme.getPrice().ToString();
				currentTheme=theme;
				currentPopup.transform.parent=gameObject.transform;
			} else {
				selectTheme((short)theme.id);
			}
		} else if (pButton.name == "ButtonNext" && currentPopup==null){
			carroussel.gotoNext();
			titleTheme.text = carroussel.getCurrentElement().GetComponent<Themes>().getName();
		} else if (pButton.name == "ButtonPrev" && currentPopup==null){
			carroussel.gotoPrev();
			titleTheme.text = carroussel.getCurrentElement().GetComponent<Themes>().getName();
		}
		/*
		 * Popup Buy Popup
		 */
		else if (pButton.name == "btOk"  && currentPopup!=null){
			// The price is checked before it is spent. When gold is short, the player sees a
			// message and the shop popup instead.
			if (PlayerInfo.Instance.getGold() >= currentTheme.getPrice()){
				currentTheme.unlock();
				PlayerInfo.Instance.spendGold(currentTheme.getPrice());
				hudButtons.updateGold();
				selectTheme((short)currentTheme.id);
			} else {
				Camera.main.GetComponent<CameraAdapter>().createNewInformationMessage(LanguageManager.Instance.getString("need_more_gold"));
				hudButtons.displayShopPopup();
			}
		}
	}
	
	/// <summary>
	/// Works from the carousel's current element, so the theme to show must already be centred.
	/// </summary>
	private void selectTheme(short pThemeId){
		changeHatForAllGoblins();
		titleTheme.text = carroussel.getCurrentElement().GetComponent<Themes>().getName();
	}
	
	private void changeButtonSelection(){
		Transform[] elements = carroussel.getElements();
		foreach(Transform element in elements){
			// The centred tile gets the "button_mission" image and every other tile
			// "button_succes".
			if (element == carroussel.getCurrentElement() ){
				exSprite sprite = element.GetComponent<exSprite>();
				sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName("button_mission"), false);
			} else {
				exSprite sprite = element.GetComponent<exSprite>();
				sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName("button_succes"), false);
			}
		}
	}
	
	private void changeHatForAllGoblins(){
		changeButtonSelection();
		for (int i=0;i<goblins.Length;i++)
		{
			// Goblin i wears hat index current tile × 5 + i. For example, tile 2 gives hats 10 to
			// 14.
			goblins[i].changeHat(carroussel.getCurrentElementIndex()*5+i);
		}
	}
}
