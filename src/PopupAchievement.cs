using UnityEngine;

public class PopupAchievement : MonoBehaviour
{

	public exSpriteFont title;
	public exSpriteFont description;
	public exSpriteFont currentValue;
	public exSpriteFont goldValue;
	public exSprite icon;//L'icon du succès

	private bool isDiplayed;
	
	void Start () {
	}
	
	void Update () {
	}

	/// <summary>
	/// Initialize et affiche la popup
	/// </summary>
	/// <param name="pAchievement">P achievement.</param>
	public void display (Achievements pAchievement){
		initialize(pAchievement);
		iTween.MoveTo(this.gameObject, iTween.Hash("x",0.0f,"time",0.3f));
		isDiplayed = true;
	}

	public void hide(){
		iTween.MoveTo(this.gameObject, iTween.Hash("x",-900.0f,"time",0.3f));
		isDiplayed = false;
	}

	/// <summary>
	/// Determine si la popup succès peut etre affiché.
	/// </summary>
	/// <returns><c>true</c> s'il ne s'affiche pas deja, <c>false</c> s'il s'affiche deja.</returns>
	public bool canBeDisplayed(){
		return !isDiplayed;
	}

	/// <summary>
	/// Initialise la popup avec les valeurs en parametre
	/// </summary>
	/// <param name="pAchievement">P achievement.</param>
	private void initialize(Achievements pAchievement){
		title.text = pAchievement.getName();
		description.text = pAchievement.getDescription();
		goldValue.text = pAchievement.goldReward.ToString();
		//Specifique au succès genomerit qui est special quelque peu special
		if(pAchievement.getId() == 4){
			string nbAchievementDebloque = "0";
			int achievementValue = pAchievement.currentValue;
			if(achievementValue == 1 || achievementValue == 10 || achievementValue == 100){
				nbAchievementDebloque = "1";
			}else if(achievementValue == 11 || achievementValue == 110 || achievementValue == 101){
				nbAchievementDebloque = "2";
			}else if(achievementValue == 111){
				nbAchievementDebloque = "3";
			}
			currentValue.text = nbAchievementDebloque+"/3";
		}else{
			currentValue.text = pAchievement.currentValue.ToString()+"/"+pAchievement.thresholdValue.ToString();
		}

		//On s'assure que l'icon affichée soit en noir et blanc si le succès n'a pas encore été debloqué
		if(!pAchievement.isAchieved()){
			icon.color = new Color(0,0,0);
		}else{
			icon.color = new Color(1,1,1);
		}

		icon.SetSprite(icon.atlas,icon.atlas.GetIndexByName(getIconTextureName(pAchievement.getId())), false);
	}

	/// <summary>
	/// Correspondance entre le nom de la texture du succès et son ID
	/// </summary>
	/// <returns>The icon texture.</returns>
	/// <param name="pId">P identifier.</param>
	public string getIconTextureName(int pId){
		int id = pId +1;
		if(id < 10)
			return "achievement_0"+id;
		else
			return "achievement_"+id;
	}
}
