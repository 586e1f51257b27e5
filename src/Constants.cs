/*
 * Values shared by the game's scripts: the kinds of level, the ids of the achievements that are
 * named (Goblin uses the others by number: 3, 4, 8, 9, 16, 18, 19), the league ladder of the
 * high scores and the number of levels that can give a platinum medal.
 */
public class Constants {

	public enum TYPE_OF_GAME {
		Fruits,
		Pain,
		TYPE_CATCH = Fruits
	}

	public enum ACHIEVEMENT_ID {
		CHALLENGE = 0,
		ITS_TILT_DAY = 1,
		CHOCOLATE_COOKIE = 2,
		BEST_PAIN_GOBLIN = 5,
		HIGH_CRUNCHER = 6,
		GAME_TIME_TALLY = 7,
		GAME_SCORE_TALLY = 10,
		NUGGET = 11,
		I_LIKE_GOLD = 12,
		LAST_PERFECTION = 13,
		PAIN_GENIUS = 14,
		GOBLIN_RAIN = 15,
		GOBLIN_TALLY = 17
	}

	// Best ranks first: league 1 (sprite "rank_1", leagues[0]) is the top 10, league 5 everybody else.
	private static int[] leagueLastRanks = {10, 100, 1000, 10000};

	public static int getLeague(int pRank){
		for(int i = 0; i < leagueLastRanks.Length; i++){
			if(pRank >= 1 && pRank <= leagueLastRanks[i]){
				return i + 1;
			}
		}
		return leagueLastRanks.Length + 1;
	}

	public static int getNumberOfPlatinumLevels(){
		return 80;
	}
}
