/*
 * Builds a grid of twenty achievement tiles under this object in Start and then handles clicks on
 * them. Each tile is a clone of the template view, placed four per row below the camera's top
 * border and sliding in from the right. The popup template is then cloned and parented here. Each
 * frame a click is raycast: a tile tagged button whose name contains Achievement and whose
 * clickAction returns true shows its achievement in the popup, if the popup allows it. A hit on
 * btClose hides the popup.
 */
using UnityEngine;

public class AchievementsScenes : MonoBehaviour {

	public AchivementsView achievementView;
	private float margeX = 10;
	private float margeY = 10;
	private float achievementViewWidth;
	private float achievementViewHeight;
	public PopupAchievement achievementPopup;
	
	// Use this for initialization
	void Start () {
		// The size is read from the template's sprite before any tile is created, because
		// creatNewAchievement spaces the tiles with these values.
		achievementViewHeight = achievementView.GetComponent<exSprite>().height;
		achievementViewWidth = achievementView.GetComponent<exSprite>().width;
		
		for(int i=0; i<20; i++){
			creatNewAchievement(i);
		}


		// The field is replaced by the clone, so the display and hide calls in Update act on the
		// instance rather than on the template.
		achievementPopup = (PopupAchievement)Instantiate(achievementPopup);
		achievementPopup.transform.parent = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetButtonDown("Fire1")) {
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 1000)){
				if(hit.transform.tag == "button"){
					Button button = hit.transform.GetComponent<Button>();
					
					if(hit.transform.name.Contains("Achievement")){
						if(button.clickAction()){
							if(achievementPopup.canBeDisplayed()){
								AchivementsView achievementView = hit.transform.GetComponent<AchivementsView>();
								achievementPopup.display(achievementView.getAchievement());
							}
						}
					}else if(hit.transform.name == "btClose"){
						achievementPopup.hide();
					}
				}
			}
		}
	}
	
	private void creatNewAchievement(int pId){
		// Column pId%4 shifts x by -2 to 1 tile widths, and row pId/4 steps down from the top
		// border. For example, pId 5 is column 1 and row 1, so x is -(width+10)+width/2 and y is
		// top-height-(height+10). The slide-in delay grows by 0.05 s per tile, reaching 1.25 s for
		// pId 19.
		AchivementsView newAchievementView = (AchivementsView)Instantiate(achievementView, new Vector3((-2+pId%4) * (achievementViewWidth+margeX) + achievementViewWidth/2, CameraAdapter.getYTopBorder() - achievementViewHeight - (achievementViewHeight+margeY) * (pId/4), 0), Quaternion.identity);
		newAchievementView.transform.parent = gameObject.transform;
		
		newAchievementView.initialize(pId, AchievementsManager.Instance.getAchievement(pId));
			
		iTween.MoveFrom(newAchievementView.gameObject, iTween.Hash("position", new Vector3(1000,newAchievementView.transform.position.y,newAchievementView.transform.position.z), 
		                                                 		  "time",0.3f, "delay",0.3f + 0.05*pId));
	}

	public void displayPopup(Achievements pAchievements){
		
	}
}
