/*
 * Drives the HUD's top and bottom button bars. On start it fills the gold, ticket, platinum medal
 * and total score displays from PlayerInfo and slides the top bar in. Each frame a tap is raycast
 * into the scene, and a hit on one of the four named bottom buttons that accepts the click opens
 * achievements or themes, shows the shop popup, or goes back through CameraAdapter. While
 * currentPopup holds a live shop popup, taps are ignored here, but on Android the Escape key still
 * goes back.
 */
using UnityEngine;

/// <summary>
/// Gerencia o sistema da interface de usuario do jogo,
/// incluindo sua criação, remoção e sua atualização
/// 
/// Funções: start, update, isHudButtons, setAllBottomButtons, hideAchievementAndThemeButtons, buttonAction
/// changeScene, displayShopPopup, updateGold, updateTicket, goAway
/// </summary>
public class HudButtons : MonoBehaviour {
	
	

	public IncrementalText gold;//!<Texto relacionado a quantidade de gold
	public IncrementalText ticket;//!<Texto relacionado a quantidade de tickets
	public exSpriteFont numberOfPlatinumMedals;
	public exSpriteFont scoreTotal;
	public Transform topFolder;//!<Referência a pasta da parte de cima do hud
	public Transform bottomFolder;

	public ShopScene currentPopup;

	//Botões:
	
	public Button custoButton;
	public Button achievementButton;
	public Button shopButton;
	public Button backButton;

	void Start () {

        gold.setTextDirect(PlayerInfo.Instance.getGold()); //seta a quantidade de gold no valor atual
        ticket.setTextDirect(PlayerInfo.Instance.getTicket());//seta a quantidade de tickets no valor atual
        
        // MoveFrom places the top bar at y 1000 and, after a 0.5 s delay, animates it down to its
        // scene position over 0.3 s.
        iTween.MoveFrom(topFolder.gameObject, iTween.Hash("y", 1000f, "time", 0.3f, "delay", 0.5f));
        // Shows earned over total platinum medals, for example 3 of 20 as 3/20.
        numberOfPlatinumMedals.text = PlayerInfo.Instance.getNumberOfPlatinumMedals()+"/"+Constants.getNumberOfPlatinumLevels();
        scoreTotal.text = PlayerInfo.Instance.getTotalScore().ToString();

    }
	
	void Update () {
		
		//Caso um toque seja detectado, uma ação de toque na tela é executada
		//caso o toque seja no touchScreen
		if (Input.GetButtonDown ("Fire1") && currentPopup == null) {

			//Criação do raio de detecção e o objeto que guarda informações
			RaycastHit hitInfo;

			//Da origem do raio para tela na posição do mouse
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

			//Criação do raio de detecção e o objeto que guarda informações 		
			if (Physics.Raycast (ray, out hitInfo, 100)) {

				//Nome do objeto que foi colidido

				string name = hitInfo.transform.name;

				//se o objeto que foi tocado foi determinado no metodo isHudButtons()

				if (hitInfo.transform.tag == "button"
				    && isHudButtons (name)) {

					//Executa a ação de clique do botão, caso seja um clique valido
					Button b = hitInfo.transform.GetComponent<Button> ();
					// The button itself decides whether the tap counts, and the action runs only
					// when clickAction returns true.
					if (b.clickAction ()) {

						//calcula e descreve a ação do clique
						buttonAction (name);
					}
				}
			}
		}

		if (Application.platform == RuntimePlatform.Android) {
			if(Input.GetKeyDown (KeyCode.Escape)){		
				Camera.mainCamera.GetComponent<CameraAdapter>().changeToPreviousScene();
				
			}
		}
	}
	
		
	
	//Testa se o botão testado pertence a esta classe			
	private bool isHudButtons (string pButtonName)
	{

		// Only these four names are handled here, so any other object tagged button that the ray
		// hits is ignored by this component.
		return  pButtonName == "btAchievements" ||
				pButtonName == "btCusto" ||
				pButtonName == "btShop" ||
				pButtonName == "btBack";
				
	}

	#region hud_methods

	public void setAllBottomButtons(bool pIsVisible){
		custoButton.renderer.enabled = pIsVisible; 
		custoButton.isEnable = pIsVisible;

		achievementButton.renderer.enabled =pIsVisible;
		achievementButton.isEnable = pIsVisible;
		
		shopButton.renderer.enabled = pIsVisible;
		shopButton.isEnable = pIsVisible;

		backButton.renderer.enabled = pIsVisible;
		backButton.isEnable = pIsVisible;

		// Showing slides the bottom bar to a y built from the bottom border: with this object at y
		// 0 and a border of -300, the target is -350. Hiding sends the bar to y -1000.
		if(pIsVisible)iTween.MoveTo(bottomFolder.gameObject,iTween.Hash("position",new Vector3(0,-transform.position.y - 50 + CameraAdapter.getYBottomBorder(),0),"time",0.5f));
		else iTween.MoveTo(bottomFolder.gameObject,iTween.Hash("y" ,-1000,"time",0.5f));
	}
	/// <summary>
	/// Unlike setAllBottomButtons(true), this leaves only the shop and back buttons visible and
	/// clickable, then slides the bottom bar to the same shown position.
	/// </summary>
	public void hideAchievementAndThemeButtons(){
		custoButton.renderer.enabled = false; 
		custoButton.isEnable = false;
		
		achievementButton.renderer.enabled = false;
		achievementButton.isEnable = false;
		
		shopButton.renderer.enabled = true;
		shopButton.isEnable = true;
		
		backButton.renderer.enabled = true;
		backButton.isEnable = true;

		iTween.MoveTo(bottomFolder.gameObject,iTween.Hash("position",new Vector3(0,-transform.position.y - 50 + CameraAdapter.getYBottomBorder(),0),"time",0.5f));
		
	}

	//Constroi a ação para cada botão
	void buttonAction (string pButtonName)
	{	
		// A name that matches no branch does nothing, so a name added to isHudButtons needs a
		// branch here too.
		if(pButtonName == "btAchievements"){

			changeScene("AchievementsScene");
		}
		else if(pButtonName == "btCusto"){

			changeScene("ThemesScene");				
		}
		else if(pButtonName == "btShop"){
			
			displayShopPopup();
		}
		else if(pButtonName == "btBack"){
			Camera.mainCamera.GetComponent<CameraAdapter>().changeToPreviousScene();
			
		}
	}	

	//Chama a função changeScene da classe CameraAdapter
	//para trocar de scena
	void changeScene (string pSceneName) {
		
		Camera.mainCamera.GetComponent<CameraAdapter> ().changeScene(pSceneName);
	}

	/// <summary>
	/// Only one shop popup exists at a time. The new instance is stored in currentPopup, which also
	/// blocks taps in Update until the popup is destroyed and compares equal to null.
	/// </summary>
	public void displayShopPopup(){
		//caso nao haja algum outro popup, exibir shop popup
		if(currentPopup == null){
			
			//Função que instancia o objeto através do arquivo escolhido como popup da loja
			currentPopup = ((ShopScene)GameObject.Instantiate(Camera.mainCamera.GetComponent<CameraAdapter>().popupShop, 
			                                                  new Vector3(0f, 0f , -25f), Quaternion.identity));
		}
		
	}

	/// <summary>
	/// Reads the amount from PlayerInfo, so callers must update PlayerInfo before calling this.
	/// </summary>
	public void updateGold(){
		gold.setText(PlayerInfo.Instance.getGold());
	}

	public void updateTicket(){
		ticket.setText(PlayerInfo.Instance.getTicket());
	}

	void goAway(){
		// Slides the bottom bar down and the top bar up, both off screen at once, over 0.5 s.
		iTween.MoveTo(bottomFolder.gameObject,iTween.Hash("y",-1000,"time",0.5f));
		iTween.MoveTo(topFolder.gameObject,iTween.Hash("y",1000,"time",0.5f));
	}

	#endregion
	
}
