/*
 * Fills an achievement notice with the achievement's name, gold reward and icon, picking the icon
 * sprite from the atlas by a name built from the achievement id.
 */
using UnityEngine;

public class AchievementMessage : InformationMessage {

	public exSprite icon;
	public exSpriteFont achievementName;
	public exSpriteFont goldText;

	public void initialize(Achievements pAchievement){
		achievementName.text = pAchievement.getName();
		goldText.text = pAchievement.goldReward.ToString();

		icon.SetSprite(icon.atlas, icon.atlas.GetIndexByName(getIconTextureName(pAchievement.getId())), false);
	}

	public string getIconTextureName(int pId){
		// Ids start at 0 and names at 01: id 0 gives "achievement_01", id 8 gives "achievement_09"
		// and id 9 gives "achievement_10".
		int realId = pId + 1;
		if(realId < 10){
			return "achievement_0" + realId;
		}
		return "achievement_" + realId;
	}
}
