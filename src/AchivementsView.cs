/*
 * Shows one achievement as a button: initialize picks the icon from the id, shows the gauge only
 * while progress is partial, and blacks out the icon until the achievement is achieved.
 */
using UnityEngine;

public class AchivementsView : Button {
	public Gauge gauge;
	public exSprite icon;
	public exSprite bgGauge;
	private int id;
	private Achievements achievement;
	
	
	void Start () {
	
	}
	
	void Update() {
	
	}
	
	public void initialize(int pId, Achievements pAchievement){
		id = pId;
		achievement=pAchievement;
		icon.SetSprite(icon.atlas, icon.atlas.GetIndexByName(getIconTextureName()));
		
		if(pAchievement.currentValue>=pAchievement.thresholdValue || pAchievement.currentValue<=0){
			gauge.renderer.enabled=false;
			bgGauge.renderer.enabled=false;
		}else{
			gauge.setMaxValue(pAchievement.thresholdValue);
			gauge.setValue(pAchievement.currentValue);
		}
		
		if(!pAchievement.isAchieved()){
			icon.color=new Color(0f,0f,0f);
		}
	}
	
	public int getId(){
		return id;
	}
	
	public string getIconTextureName(){
		// Names are one-based and padded to two digits: id 4 gives achievement_05, id 9 gives
		// achievement_10.
		int value = id+1;
		if(value<10){
			return "achievement_0"+value;
		}else{
			return "achievement_"+value;
		}
	}
	
	public Achievements getAchievement(){
		return achievement;
	}
}
