/*
 * Holds the player's progress as one shared instance and loads the stored values from PlayerPrefs
 * when it is first built. Level data sits in 80-slot arrays of 20 per world, indexed through
 * currentWorld and the current level id, so callers set both before reading or writing the current
 * level. Some setters write to PlayerPrefs at once, while medals, scores, achievements and goblins
 * change only in memory until saveAfterWinCurrentLevel or save persists them. Gold and purchase
 * checks go to the store inventory, not to local fields.
 */
using UnityEngine;

public class PlayerInfo {
	private static readonly PlayerInfo instance = new PlayerInfo();

	private PlayerInfo(){
		// The sizes are 80 levels (4 worlds of 20), 20 achievement counters, 4 worlds, and one
		// Tuesday level per world.
		medalsByLevels = new short[80];
		lettersByLevels = new char[80];
		scoreByLevels = new int[80];
		achievementsValue = new int[20];
		worldsUnlocked = new bool[4];
		scoreByTuesdayLevels = new int[4];

		for(int i = 0; i < 80; i++){
			// Defaults: medal -1 means none, score 0 means unplayed, and a space letter means no
			// letter found, which the letter methods test for.
			medalsByLevels[i] = (short) PlayerPrefs.GetInt("medals_" + i, -1);
			lettersByLevels[i] = PlayerPrefs.GetString("letter_" + i, " ")[0];
			scoreByLevels[i] = PlayerPrefs.GetInt("score_" + i, 0);
		}
		for(int i = 0; i < 4; i++){
			// Any nonzero stored value counts as unlocked. World 1 is then forced unlocked
			// regardless of what is stored.
			worldsUnlocked[i] = PlayerPrefs.GetInt("world_" + i, 0) == 0 ? false : true;
			scoreByTuesdayLevels[i] = PlayerPrefs.GetInt("score_tuesday_" + i, 0);
		}
		worldsUnlocked[0] = true;

		// Music and sound default to on. Only a stored 1 counts as on.
		musicOn = PlayerPrefs.GetInt("music_on", 1) == 1 ? true : false; 
		soundOn = PlayerPrefs.GetInt("sound_on", 1) == 1 ? true : false; 
		hasShownRateItPopup = PlayerPrefs.GetInt("rate_it", 0) == 1 ? true : false;


		hats = new short[100];
		for(int i = 0; i < 100; i++){
			// Hat states: -1 is locked, 0 is owned but not equipped, and 1 or more is equipped, as
			// isHatUnlocked and isHatEquiped read them.
			hats[i] = (short) PlayerPrefs.GetInt("hats_" + i, -1);
		}

		randomHats = new System.Collections.Generic.List<short>();
		// Rebuilds the pool of equipped hats from the stored flags so getRandomHat can draw from
		// it.
		for(short i = 0; i < 100; i++){
			if(hats[i] >= 1){
				randomHats.Add(i);
			}
		}

		numberOfGoblins = PlayerPrefs.GetInt("numberOfGoblins", 0);
		lastScoreUploaded = PlayerPrefs.GetInt("lastScoreUploaded", 0);
		playerName = PlayerPrefs.GetString("playerName", "default");
		ticket = (short) PlayerPrefs.GetInt("ticket", 0);
		for(int i = 0; i < 20; i++){
			achievementsValue[i] = PlayerPrefs.GetInt("achievementsValue_" + i, 0);	
		}

	}
	/// <summary>
	/// The explicit static constructor makes the instance be created on first access to the class.
	/// </summary>
	static PlayerInfo(){}
	
	public static PlayerInfo Instance
	{
		get{return instance;}
	}




	//-------------- Ads -------------

	public bool hasInitAds;

	public int currentWorld = 1; 

	public void displayInterstitial(){
		if(shouldDisplayAds()){
			// The counter advances only while ads are shown. With NUMBER_LEVEL_PER_ADS at 3, the
			// interstitial fires on the 3rd, 6th and 9th counted call, and so on.
			levelAdsCounter++;
			if(levelAdsCounter % NUMBER_LEVEL_PER_ADS == 0){
				ChartBoostAndroid.showInterstitial(null);
			}
		}

	}


	//-------------- Player name -------------

	private string playerName;

	public string getPlayerName(){
		return playerName;
	}

	public void setPlayerName(string pPlayerName){
		this.playerName = pPlayerName;
		// Saved immediately, unlike the in-memory-only setters further down.
		PlayerPrefs.SetString("playerName", playerName);
		PlayerPrefs.Save();
	}

	//-------------- Score Scoreloop -------------

	private int lastScoreUploaded;
	public int getLastScoreUploaded(){
		return lastScoreUploaded;
	}

	public bool mustUploadScore( int pTotalScore){
		// True only for a total strictly higher than the last one recorded: 500 against 500
		// returns false.
		return lastScoreUploaded < pTotalScore;
	}
	
	public void setLastScoreUploaded(int pTotalScore){
		lastScoreUploaded = pTotalScore;
		PlayerPrefs.SetInt("lastScoreUploaded", lastScoreUploaded);
		PlayerPrefs.Save();
	}


	//-------------- Rate It -------------


	private bool hasShownRateItPopup;
	public bool hasShownRateIt(){
		return hasShownRateItPopup;
	}
	
	public void setHasShownRateItPopupUp(){
		hasShownRateItPopup = true;
		PlayerPrefs.SetInt("rate_it", 1);
		PlayerPrefs.Save();
	}

	//-------------- Achievements -------------

	int[] achievementsValue;

	public int getAchievementValue(int pIndex){
		return achievementsValue[pIndex];
	}

	public void setAchievementValue(int pIndex, int pValue){
		// Memory only; save writes all 20 values.
		achievementsValue[pIndex] = pValue;
	}

	//-------------- Goblins -------------

	private int numberOfGoblins;
	public int getNumberOfGoblins(){ return numberOfGoblins;}
	/// <summary>
	/// Memory only; save persists this count.
	/// </summary>
	public void setNumberOfGoblins(int pNumber){numberOfGoblins = pNumber;}

	//-------------- Sound -------------
	
	private bool musicOn;
	public bool isMusicOn(){
		return musicOn;
	}
	
	public void setMusicOn(bool pMusicOn){
		musicOn = pMusicOn;
		if(pMusicOn){
			PlayerPrefs.SetInt("music_on", 1);
		}else{
			PlayerPrefs.SetInt("music_on", 0);
		}
		PlayerPrefs.Save();
	}
	
	private bool soundOn;
	public void setSoundOn(bool pSoundOn){
		soundOn = pSoundOn;
		if(pSoundOn){
			PlayerPrefs.SetInt("sound_on", 1);
		}else{
			PlayerPrefs.SetInt("sound_on", 0);
		}
		PlayerPrefs.Save();
	}
	
	public bool isSoundOn(){
		return soundOn;
	}

	//-------------- Purchases -------------

	public bool shouldDisplayAds(){
		// Ads show unless the store inventory holds the no-ads non-consumable.
		return ! com.soomla.unity.StoreInventory.NonConsumableItemExists(com.soomla.unity.gogoblins.GoGoblinsAssets.NO_ADDS.ItemId);
	}

	public void disableAds(){
		MoPubAndroid.hideBanner(true);
		MoPubAndroid.destroyBanner();
	}

	//-------------- Gold -------------
	
	public void addGold(int pGoldToAdd){
		int multiplier = 1;
		// Owning the earn-twice item doubles each grant, so adding 50 gives 100.
		if(com.soomla.unity.StoreInventory.NonConsumableItemExists(com.soomla.unity.gogoblins.GoGoblinsAssets.EARN_TWICE.ItemId)){
			multiplier = 2;
		}

		com.soomla.unity.StoreInventory.GiveItem("currency_gold", pGoldToAdd * multiplier);
	}
	
	public void spendGold(int pGoldToSpend){
		com.soomla.unity.StoreInventory.TakeItem("currency_gold", pGoldToSpend);
	}
	
	public int getGold(){
		return com.soomla.unity.StoreInventory.GetItemBalance("currency_gold");
	}

	//-------------- Ticket -------------

	private short ticket;

	public void addTicket(int pTicketToAdd){
		// Tickets are stored as a short. The int argument is cast before it is added, and every
		// change is saved at once.
		ticket += (short)pTicketToAdd;
		PlayerPrefs.SetInt("ticket", ticket);
		PlayerPrefs.Save();
	}

	public void spendTicket(int pTicketToSpend){
		ticket -= (short)pTicketToSpend;
		PlayerPrefs.SetInt("ticket", ticket);
		PlayerPrefs.Save();
	}

	public  int getTicket(){
		return ticket;
	}

	//-------------- Score and medals -------------

	private short maxLevelUnlocked;

	private short currentLevelId = -1;
	public void setCurrentLevel(short pLevelId){
		currentLevelId = pLevelId;
	}

	public short getCurrentLevelId(){
		return currentLevelId;
	}

	short[] medalsByLevels;
	int[] scoreByLevels;
	int[] scoreByTuesdayLevels;
		

	public int currentTuesdayLevel = -1;

	public int levelAdsCounter = 0;
	private static int NUMBER_LEVEL_PER_ADS = 3;

	private int getCurrentLevelIndex(short pLevelId){
		// Maps the world and a 1-based level id to a 0-based slot. For example, world 2, level 5
		// gives 5 - 1 + 20 = 24.
		return pLevelId - 1 + (currentWorld - 1) * 20;
	}

	private int getCurrentLevelIndex(){
		return getCurrentLevelIndex(currentLevelId);
	}

	// returns if it's a new medal
	public bool setMedalsForCurrentLevel(short pMedalType)	{
		// A negative current level id means offline play, where nothing is recorded.
		if(currentLevelId >= 0){ // not available offline
			int levelIndex = getCurrentLevelIndex();
			// Medals only rise: a higher type replaces the stored one. The change stays in memory
			// until saveAfterWinCurrentLevel.
			if(medalsByLevels[levelIndex] < pMedalType){
				medalsByLevels[levelIndex] = pMedalType;
				return true;
			}else{
				return false; // alrealy have a better medal
			}
		}
		return false;
	}

	// returns if its a new best score
	public bool setScoreForCurrentLevel(int pNewScore){
		// A positive Tuesday level takes precedence over the regular level, and its 1-based id
		// selects one of four slots.
		if(currentTuesdayLevel > 0){
			if(scoreByTuesdayLevels[currentTuesdayLevel-1] < pNewScore){
				scoreByTuesdayLevels[currentTuesdayLevel-1] = pNewScore;
				return true;
			}else{
				return false;
			}
		}else if( currentLevelId >= 0 ){ // not available offline
			int levelIndex = getCurrentLevelIndex();
			if(scoreByLevels[levelIndex] < pNewScore){
				scoreByLevels[levelIndex] = pNewScore;
				return true;
			}else{
				return false;
			}
		}

		return false;
	}

	public int getCurrentBestScore()	{
		if(currentTuesdayLevel > 0){
			// A negative Tuesday score is reported as 0.
			if(scoreByTuesdayLevels[currentTuesdayLevel-1] >= 0){
				return scoreByTuesdayLevels[currentTuesdayLevel-1];
			}else{
				return 0; // not available offline
			}
		}else if( currentLevelId >= 0 ){ // not available offline
		
			return scoreByLevels[getCurrentLevelIndex()];
		}
		return 0;
	}

	//------------------ World ------------------------

	bool[] worldsUnlocked;

	public bool isWorldUnlocked(int pWorldId){
		return false || worldsUnlocked[pWorldId-1];
	}

	public void unlockThisWorld(int pWorldId){
		worldsUnlocked[pWorldId-1] = true;

		PlayerPrefs.SetInt("world_" + (pWorldId-1), 1);
		PlayerPrefs.Save();
	}

	//-------------- Level --------------------------
	
	public bool isLevelUnlocked(int pLevelId){
		// The first level of each world (a slot that is a multiple of 20) is always open. Any
		// other level opens once the slot before it has a positive score, so world 1 level 3
		// checks slot 1.
		if( getCurrentLevelIndex((short)pLevelId) % 20 == 0 
		   || scoreByLevels[getCurrentLevelIndex((short)pLevelId) -1] > 0){
			return true;
		}
		return false;
	}

	//-------------- Medals -------------------------

	public short getMedalsForCurrentLevel(){
		return getMedalsForThisLevel(currentLevelId);
	}

	public short getMedalsForThisLevel(int pLevelId){
		return medalsByLevels[getCurrentLevelIndex((short)pLevelId)];
	}

	public short getNumberOfPlatinumMedals(){
		short total = 0;
		for(int i = 0 ; i < 80; i++){
			// Type 3 is counted here as platinum, across all 80 levels.
			if(medalsByLevels[i] == 3){
				total++;
			}
		}
		return total;
	}

	public short getNumberOfMedalsTypeForThisWorld(short pWorld, short pMedalType){
		// World n covers slots (n-1)*20 through (n-1)*20+19.
		int firstWorldLevelId = (pWorld-1) * 20;
		short total = 0;
		for(int i = firstWorldLevelId; i < firstWorldLevelId +20; i++){
			if(medalsByLevels[i] == pMedalType){
				total++;
			}
		}
		return total;
	}


		//-------------- Score -------------

	public int getScoreForThisWorld(short pWorld){
		int firstWorldLevelId = (pWorld-1) * 20;
		int total = 0;
		for(int i = firstWorldLevelId; i < firstWorldLevelId +20; i++){
			// Only positive scores are summed, so unplayed levels add nothing.
			if(scoreByLevels[i] > 0){
				total += scoreByLevels[i];
			}
		}
		// This loop runs once and adds only the given world's Tuesday score.
		for(int i = pWorld-1; i < pWorld; i++){
			if(scoreByTuesdayLevels[i] > 0){
				total += scoreByTuesdayLevels[i];
			}
		}
		
		return total;
	}

	public int getTotalScore(){
		int total = 0;
		for(int i = 0; i < 80; i++){
			if(scoreByLevels[i] > 0){
				total += scoreByLevels[i];
			}
		}
		for(int i = 0; i < 4; i++){
			if(scoreByTuesdayLevels[i] > 0){
				total += scoreByTuesdayLevels[i];
			}
		}
		
		return total;
	}


	//-------------- Food Letter -------------

	char[] lettersByLevels;

	public void setLetterForCurrentLevel(char pLetterId){
		int levelIndex = getCurrentLevelIndex();
		// Unlike the medal and score setters, this writes to PlayerPrefs straight away.
		if(currentLevelId >= 0){ // no food letter for offline mode
			lettersByLevels[levelIndex] = pLetterId;
			PlayerPrefs.SetString("letter_" + levelIndex, pLetterId.ToString());
			PlayerPrefs.Save();
		}
	}

	public char getLetterForThisLevel(int pLevelId){
		return lettersByLevels[getCurrentLevelIndex((short)pLevelId)];
	}

	public char[] getLettersForThisWorld(int pWorld){
		// Gathers the world's found letters in level order, skipping space slots. Entries left
		// unfilled keep the default char value.
		char[] letters = new char[7];
		
		int firstWorldLevelId = (pWorld-1) * 20;
		int lettersCounter = 0;
		for(int i = firstWorldLevelId; i < firstWorldLevelId +20; i++){
			if(lettersByLevels[i] != ' '){
				letters[lettersCounter] = lettersByLevels[i];
				lettersCounter++;
			}
		}
		
		return letters;
	}
	
	public bool haveFoundLetterForCurrentLevel(){
		// False offline, or while the slot still holds the space default.
		if(currentLevelId >= 0 && lettersByLevels[getCurrentLevelIndex()] != ' '){
			return true;
		}else{
			return false;
		}
	}

	// Hats
	public short currentHatTheme = 1;
	short[] hats;

	System.Collections.Generic.List<short> randomHats;

	bool useRandomTheme;

	public void buyNewHat(short pHatId){
		equipHat(pHatId);
	}

	public void equipHat(short pHatId){
		// Equipping marks the hat 1 and adds it to the random pool. buyNewHat goes through here,
		// so a purchase also equips the hat.
		hats[pHatId] = 1;
		randomHats.Add(pHatId);
		PlayerPrefs.SetInt("hats_" + pHatId, 1);
		PlayerPrefs.Save();
	}

	public void unequipHat(short pHatId){
		// Unequipping leaves 0, so the hat still counts as unlocked.
		hats[pHatId] = 0;
		randomHats.Remove(pHatId);
		PlayerPrefs.SetInt("hats_" + pHatId, 0);
		PlayerPrefs.Save();
	}
	
	public bool isHatUnlocked(short pHatId){
		return hats[pHatId] >= 0;
	}
		
	public bool isHatEquiped(short pHatId){
		return hats[pHatId] >= 1;
	}

	
	public int getHatEquipedNumber(){
		return randomHats.Count;
	}

	public short getRandomHat(){
		// -1 tells callers that no hat is equipped.
		if(randomHats.Count == 0){
			return -1;
		}else{
			// Unity's integer Range excludes the upper bound, so the pick is an index from 0 to
			// Count - 1.
			return randomHats[Random.Range(0, randomHats.Count)];
		}
	}

	//--------------------SURVIVAL -----------------

	private int numberOfSurvivalGoblin;		
	private int currentSurvivalLevel;
	private int currentSurvivalScore;

	// -------------- Save -------------

	public void reinitSave(){
		// Resets level medals, letters, scores and achievements in memory and in storage. Worlds,
		// hats, tickets, goblins, name, sound settings and Tuesday scores are left as they are.
		for(int i = 0; i < 80; i++){
			medalsByLevels[i] = -1;
			lettersByLevels[i] = ' ';
			scoreByLevels[i] = 0;
			PlayerPrefs.SetInt("medals_" + i, -1);
			PlayerPrefs.SetString("letter_" + i, " ");
			PlayerPrefs.SetInt("score_" + i, 0);

		}
		
		for(int i = 0; i < 20; i++){
			achievementsValue[i] = 0;
			PlayerPrefs.SetInt("achievementsValue_" + i, 0);
		}


		PlayerPrefs.SetInt("currentTheme", 0);
		PlayerPrefs.Save();
	}


	public void saveAfterWinCurrentLevel(){
		
		// Persists only the current level's slot and the current Tuesday slot, then save adds
		// goblins and achievements and flushes.
		int levelIndex = getCurrentLevelIndex();
		if(currentLevelId >= 0){ // available online
			PlayerPrefs.SetInt("medals_" + levelIndex, medalsByLevels[levelIndex]);
			PlayerPrefs.SetString("letter_" + levelIndex, lettersByLevels[levelIndex].ToString());
			PlayerPrefs.SetInt("score_" + levelIndex, scoreByLevels[levelIndex]);
		}
		if(currentTuesdayLevel > 0){
			PlayerPrefs.SetInt("score_tuesday_" + (currentTuesdayLevel-1), scoreByTuesdayLevels[currentTuesdayLevel-1]);
		}

		save();
	}

	public void save(){

		// The goblin count and achievements reach storage only here; their setters change memory
		// alone.
		PlayerPrefs.SetInt("numberOfGoblins",  numberOfGoblins);
		for(int i = 0; i < 20; i++){
			PlayerPrefs.SetInt("achievementsValue_" + i, achievementsValue[i]);
		}

		PlayerPrefs.Save();
	}
}
