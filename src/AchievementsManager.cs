/*
 * Holds the 20 achievements (ids 0 to 19) with their thresholds and gold rewards. Values are kept
 * by PlayerInfo; a call that makes an achievement reach its threshold returns true and shows the
 * achievement's message through the camera's CameraAdapter.
 */
using UnityEngine;

public class AchievementsManager {
	private static readonly AchievementsManager instance = new AchievementsManager();

	private Achievements[] achievements;

	private AchievementsManager(){
		achievements = new Achievements[20];
		achievements[0] = new Achievements(0, 1, 50, false);		// CHALLENGE: play a Tuesday level
		achievements[1] = new Achievements(1, 100, 20, false);		// ITS_TILT_DAY: tilts
		achievements[2] = new Achievements(2, 5000, 50, false);		// CHOCOLATE_COOKIE: pain score in a level
		achievements[3] = new Achievements(3, 7, 50, false);		// letters found
		achievements[4] = new Achievements(4, 111, 100, true);		// Mario Bros, Peter Parker, Mario Bros (1 + 10 + 100)
		achievements[5] = new Achievements(5, 500, 20, false);		// BEST_PAIN_GOBLIN: points of one goblin
		achievements[6] = new Achievements(6, 2000, 50, false);		// HIGH_CRUNCHER: points of one goblin
		achievements[7] = new Achievements(7, 100000, 50, false);	// GAME_TIME_TALLY: total score
		achievements[8] = new Achievements(8, 100, 20, false);		// fruits eaten
		achievements[9] = new Achievements(9, 1000, 100, false);	// fruits eaten
		achievements[10] = new Achievements(10, 1000000, 200, false);	// GAME_SCORE_TALLY: total score
		achievements[11] = new Achievements(11, 1, 50, false);		// NUGGET: the best goblin ate every fruit
		achievements[12] = new Achievements(12, 1, 20, false);		// I_LIKE_GOLD: platinum medals
		achievements[13] = new Achievements(13, 20, 100, false);	// LAST_PERFECTION: platinum medals
		achievements[14] = new Achievements(14, 80, 500, false);	// PAIN_GENIUS: platinum medals
		achievements[15] = new Achievements(15, 100, 20, false);	// GOBLIN_RAIN: goblins launched on the board
		achievements[16] = new Achievements(16, 1, 50, true);		// a super goblin cloned
		achievements[17] = new Achievements(17, 1000, 100, false);	// GOBLIN_TALLY: goblins launched on the board
		achievements[18] = new Achievements(18, 1, 50, true);		// super goblin twice
		achievements[19] = new Achievements(19, 10, 20, false);		// fury goblins
	}
	static AchievementsManager(){}

	public static AchievementsManager Instance
	{
		get{return instance;}
	}

	public Achievements getAchievement(int pId){
		return achievements[pId];
	}

	public int getGold(int pId){
		return achievements[pId].goldReward;
	}

	// Adds pValue; true when this call reaches the threshold.
	public bool increaseAndCheckAchievement(int pId, int pValue){
		return setValue(pId, achievements[pId].currentValue + pValue);
	}

	// Keeps the higher of the stored value and pValue; true when this call reaches the threshold.
	public bool checkAndReplaceAchievement(int pId, int pValue){
		return setValue(pId, pValue > achievements[pId].currentValue ? pValue : achievements[pId].currentValue);
	}

	private bool setValue(int pId, int pValue){
		Achievements achievement = achievements[pId];
		bool wasAchieved = achievement.isAchieved();
		achievement.currentValue = pValue;
		PlayerInfo.Instance.setAchievementValue(pId, pValue);
		if(wasAchieved || !achievement.isAchieved()){
			return false;
		}
		Camera camera = Camera.main;
		if(camera != null && camera.GetComponent<CameraAdapter>() != null){
			camera.GetComponent<CameraAdapter>().createNewAchievement(achievement);
		}
		return true;
	}
}
