// The rules, branches and error paths the jobs rest on, through the game's own classes in this process.
// PlayerInfo, AchievementsManager and LanguageManager are singletons and the engine's scene is static:
// each test sets up what it needs, asserts on differences and puts back what it changed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using com.soomla.unity;
using com.soomla.unity.gogoblins;
using UnityEngine;
using Xunit;

/// <summary>
/// Private fields and methods are reached by name through Get, Set and Call, so a renamed member
/// fails only at run time: GetField or GetMethod returns null and the next call throws.
/// </summary>
public class RuleTests {
	/// <summary>
	/// These flags cover instance members, public or not; static members aren't found with them.
	/// </summary>
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	/// <summary>
	/// Read once, when the class is first used, so every test works on that one PlayerInfo.
	/// </summary>
	static readonly PlayerInfo P = PlayerInfo.Instance;

	static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, All).GetValue(o); }
	static void Set(object o, string field, object value) { o.GetType().GetField(field, All).SetValue(o, value); }
	/// <summary>
	/// GetMethod looks up by name only, so an overloaded name throws AmbiguousMatchException. A
	/// value-type result comes back boxed and must be unboxed to its exact type, as the (short)
	/// casts below do.
	/// </summary>
	static object Call(object o, string method, params object[] args) { return o.GetType().GetMethod(method, All).Invoke(o, args); }

	// Opens a scene as the player does; its objects have had Awake, not Start.
	static void Load(string scene) {
		// Both registries are filled before every load, so each test can load a scene on its own.
		Menus.Register();
		Levels.Register();
		Application.LoadLevel(scene);
		Host.Frame();
	}

	static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	/// <summary>
	/// Gives how many objects of T exist at this moment, so tests compare it before and after a
	/// call.
	/// </summary>
	static int Count<T>() { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Length; }

	// Runs frames until cond holds (for answers of the Scoreoid stand-in, which come over HTTP).
	static void Until(Func<bool> cond) {
		// Runs at most 500 frames with a 10 ms sleep each, about 5 s plus frame time; the final
		// assert fails the test if the condition never held.
		for (int i = 0; i < 500 && !cond(); i++) { Host.Frame(); Thread.Sleep(10); }
		Assert.True(cond());
	}

	// ---------------- PlayerInfo ----------------

	[Fact]
	public void PlayerInfo_TicketsAddTheirArgument() {
		// The count goes +2, then −1, then −1 in cleanup, so it ends where it began.
		int t0 = P.getTicket();
		P.addTicket(2);	// world over
		Assert.Equal(t0 + 2, P.getTicket());
		P.spendTicket(1);
		Assert.Equal(t0 + 1, P.getTicket());
		P.addTicket(-1);
	}

	[Fact]
	public void PlayerInfo_LevelUnlocksFollowThePreviousScore() {
		// reinitSave runs before the test and in finally, so the test neither sees nor keeps
		// earlier level scores. A currentTuesdayLevel of -1 means a normal level, not a Tuesday
		// one.
		P.reinitSave();
		P.currentTuesdayLevel = -1;
		P.currentWorld = 2;
		try {
			Assert.True(P.isLevelUnlocked(1));	// first level of a world
			Assert.False(P.isLevelUnlocked(2));
			P.setCurrentLevel(1);
			// A score of 10 in level 1 opens level 2, but not level 3.
			P.setScoreForCurrentLevel(10);
			Assert.True(P.isLevelUnlocked(2));
			Assert.False(P.isLevelUnlocked(3));
		} finally { P.reinitSave(); }
	}

	[Fact]
	public void PlayerInfo_MedalsOnlyImprove() {
		P.reinitSave();
		P.currentWorld = 3;
		P.setCurrentLevel(4);
		try {
			// setMedalsForCurrentLevel returns true only for a strictly better medal; platinum is
			// 3.
			Assert.True(P.setMedalsForCurrentLevel(1));
			Assert.False(P.setMedalsForCurrentLevel(1));	// the same medal again
			Assert.False(P.setMedalsForCurrentLevel(0));	// a worse one
			Assert.Equal(1, P.getMedalsForThisLevel(4));
			Assert.Equal(0, P.getNumberOfPlatinumMedals());
			Assert.True(P.setMedalsForCurrentLevel(3));
			Assert.Equal(3, P.getMedalsForThisLevel(4));
			Assert.Equal(1, P.getNumberOfPlatinumMedals());
			// The arguments are the world, then the medal type: world 3 has the one platinum, and
			// world 2 has none.
			Assert.Equal(1, P.getNumberOfMedalsTypeForThisWorld(3, 3));
			Assert.Equal(0, P.getNumberOfMedalsTypeForThisWorld(2, 3));
			P.setCurrentLevel(-1);	// offline: no level
			Assert.False(P.setMedalsForCurrentLevel(3));
		} finally { P.reinitSave(); }
	}

	[Fact]
	public void PlayerInfo_BestScoresOnlyWhenHigher_TuesdayApart() {
		P.reinitSave();
		// Get returns the live array, so writes through it change the player; index 2 is saved
		// here and put back in finally.
		int[] tuesday = Get<int[]>(P, "scoreByTuesdayLevels");
		int saved = tuesday[2];
		P.currentTuesdayLevel = -1;
		P.currentWorld = 2;
		P.setCurrentLevel(5);
		int total0 = P.getTotalScore();
		try {
			Assert.True(P.setScoreForCurrentLevel(300));
			Assert.False(P.setScoreForCurrentLevel(200));
			Assert.False(P.setScoreForCurrentLevel(300));
			Assert.Equal(300, P.getCurrentBestScore());

			// Tuesday level 3 keeps its best score in scoreByTuesdayLevels[2]: the slot is the
			// level number less one.
			P.currentTuesdayLevel = 3;
			int best = P.getCurrentBestScore();
			Assert.True(P.setScoreForCurrentLevel(best + 400));
			Assert.False(P.setScoreForCurrentLevel(best + 400));
			Assert.Equal(best + 400, P.getCurrentBestScore());
			P.currentTuesdayLevel = -1;
			Assert.Equal(300, P.getCurrentBestScore());	// the level's best is apart from the Tuesday one

			// The total rose by 300 for level 5, which started at 0 after reinitSave, and by the
			// 400 that Tuesday level 3 gained.
			Assert.Equal(total0 + 300 + 400, P.getTotalScore());
			// World 2 counts tuesday[1] and world 3 counts tuesday[2]; the expected sum treats a
			// negative slot as 0, hence the Math.Max.
			Assert.Equal(300 + Math.Max(0, tuesday[1]), P.getScoreForThisWorld(2));	// a world adds its own Tuesday level only
			Assert.Equal(tuesday[2], P.getScoreForThisWorld(3));

			P.setCurrentLevel(-1);	// offline in world 2: no level of world 1 takes its score
			Assert.False(P.setScoreForCurrentLevel(900));
			Assert.Equal(0, P.getCurrentBestScore());
			Assert.Equal(total0 + 300 + 400, P.getTotalScore());
		} finally {
			tuesday[2] = saved;
			P.currentTuesdayLevel = -1;
			P.reinitSave();
		}
	}

	[Fact]
	public void PlayerInfo_LettersAreKeptByLevelAndListedByWorld() {
		P.reinitSave();
		P.currentTuesdayLevel = -1;
		P.currentWorld = 4;
		try {
			// World 4's letter levels take slots in order: level 2 is slot 0, level 5 is slot 1,
			// and the other five slots stay '\0'.
			P.setCurrentLevel(2);
			Assert.False(P.haveFoundLetterForCurrentLevel());
			P.setLetterForCurrentLevel('T');
			Assert.True(P.haveFoundLetterForCurrentLevel());
			P.setCurrentLevel(5);
			P.setLetterForCurrentLevel('U');
			Assert.Equal('U', P.getLetterForThisLevel(5));
			// A level with no letter answers with a space, while the world list holds '\0' in that
			// slot.
			Assert.Equal(' ', P.getLetterForThisLevel(8));
			Assert.Equal(new[] { 'T', 'U', '\0', '\0', '\0', '\0', '\0' }, P.getLettersForThisWorld(4));
			Assert.Equal(new char[7], P.getLettersForThisWorld(3));
			// The prefs key is (world − 1) × 20 + (level − 1): world 4, level 5 gives 60 + 4 = 64.
			Assert.Equal("U", PlayerPrefs.GetString("letter_" + (3 * 20 + 4), " "));
		} finally { P.reinitSave(); }
	}

	[Fact]
	public void PlayerInfo_ResetClearsAchievementsForTheNextSave() {
		// Saved first, then written back to both memory and prefs in finally.
		int saved = P.getAchievementValue(3);
		try {
			P.setAchievementValue(3, 5);
			P.reinitSave();
			P.save();
			// reinitSave zeroes the value, and save then writes that 0 to prefs.
			Assert.Equal(0, P.getAchievementValue(3));
			Assert.Equal(0, PlayerPrefs.GetInt("achievementsValue_3", -1));
		} finally {
			P.setAchievementValue(3, saved);
			P.save();
		}
	}

	[Fact]
	public void PlayerInfo_HatsEquipUnequipAndRandom() {
		// Both are the player's live collections; copies are kept and copied back in finally.
		short[] hats = Get<short[]>(P, "hats");
		List<short> random = Get<List<short>>(P, "randomHats");
		short[] savedHats = (short[])hats.Clone();
		short[] savedRandom = random.ToArray();
		const short hat = 42;
		try {
			Array.Fill(hats, (short)-1);	// a new player: no hat bought
			random.Clear();
			Assert.False(P.isHatUnlocked(hat));
			// -1 means there is no equipped hat to pick from.
			Assert.Equal(-1, P.getRandomHat());
			P.equipHat(hat);
			Assert.True(P.isHatUnlocked(hat));
			Assert.True(P.isHatEquiped(hat));
			// equipHat also unlocks: a hat not yet bought becomes bought and equipped at once, and
			// as the only equipped hat it is the one getRandomHat returns.
			Assert.Equal(1, P.getHatEquipedNumber());
			Assert.Equal(hat, P.getRandomHat());
			P.unequipHat(hat);
			Assert.True(P.isHatUnlocked(hat));	// still bought
			Assert.False(P.isHatEquiped(hat));
			Assert.Equal(0, P.getHatEquipedNumber());
			Assert.Equal(-1, P.getRandomHat());
		} finally {
			Array.Copy(savedHats, hats, hats.Length);
			random.Clear();
			random.AddRange(savedRandom);
			// Hat 42's prefs entry is rewritten from the saved array as well.
			PlayerPrefs.SetInt("hats_" + hat, savedHats[hat]);
		}
	}

	[Fact]
	public void PlayerInfo_WorldsUnlockOneByOne() {
		bool[] worlds = Get<bool[]>(P, "worldsUnlocked");
		bool[] saved = (bool[])worlds.Clone();
		try {
			// Each slot is the world number less one: indexes 1 to 3 are worlds 2 to 4.
			worlds[1] = worlds[2] = worlds[3] = false;
			Assert.True(P.isWorldUnlocked(1));
			Assert.False(P.isWorldUnlocked(3));
			// Unlocking world 3 sets index 2 and the prefs key world_2, and opens neither
			// neighbour.
			P.unlockThisWorld(3);
			Assert.True(P.isWorldUnlocked(3));
			Assert.False(P.isWorldUnlocked(2));
			Assert.False(P.isWorldUnlocked(4));
			Assert.Equal(1, PlayerPrefs.GetInt("world_2", 0));
		} finally {
			Array.Copy(saved, worlds, worlds.Length);
			PlayerPrefs.SetInt("world_2", saved[2] ? 1 : 0);
		}
	}

	[Fact]
	public void PlayerInfo_GoldGoesThroughTheStoreInventory_EarnTwiceDoubles() {
		string twice = GoGoblinsAssets.EARN_TWICE.ItemId;
		int owned = StoreInventory.GetItemBalance(twice);
		// EARN_TWICE is taken away first, so 30 gold adds exactly 30, and the store's
		// currency_gold balance moves with it.
		StoreInventory.TakeItem(twice, owned);
		int g0 = P.getGold();
		try {
			P.addGold(30);
			Assert.Equal(g0 + 30, P.getGold());
			Assert.Equal(g0 + 30, StoreInventory.GetItemBalance("currency_gold"));
			P.spendGold(30);
			Assert.Equal(g0, P.getGold());
			StoreInventory.GiveItem(twice, 1);
			P.addGold(30);
			// With one EARN_TWICE owned, the same 30 adds 60.
			Assert.Equal(g0 + 60, P.getGold());
		} finally {
			// The doubler goes back to its old count, and the gold above g0 is taken out.
			StoreInventory.TakeItem(twice, 1);
			StoreInventory.GiveItem(twice, owned);
			StoreInventory.TakeItem("currency_gold", P.getGold() - g0);
		}
	}

	// ---------------- Game's medals and gold ----------------

	[Fact]
	public void Game_MedalByScoreAndGoldByMedal() {
		Load("World1Level1");
		Host.Frame();	// Game.Start counts the fruits and coins
		Game game = Find<Game>();
		Func<int, short> medal = score => (short)Call(game, "getMedaleTypeByScore", score);
		int gold = game.goldMedalPoints;
		Assert.True(gold > 3000);	// 3000 and the fruits' points
		short fruits = Get<short>(game, "nbStarsTotal");
		Assert.True(fruits > 0);
		Assert.Equal(1, Get<short>(game, "nbCoinsInBoard"));

		Set(game, "nbStarsGet", (short)(fruits - 1));
		Assert.Equal(2, medal(gold));	// gold, not every fruit
		Set(game, "nbStarsGet", fruits);
		Assert.Equal(2, medal(gold));	// every fruit, the coin left
		Set(game, "nbCoinsInBoard", (short)0);
		Assert.Equal(3, medal(gold));	// platinum
		// The silver bound is 80 % of goldMedalPoints, rounded up: with 3100 it would be 2480, and
		// 2479 would give no medal.
		int silver = (int)Math.Ceiling(gold * 0.8);
		Assert.Equal(1, medal(silver));
		Assert.Equal(1, medal(gold - 1));
		Assert.Equal(0, medal(silver - 1));
		Set(game, "nbStarsGet", (short)0);
		game.typeOfGame = Constants.TYPE_OF_GAME.Pain;	// no fruits to eat: gold points give platinum
		Assert.Equal(3, medal(gold));

		Func<short, short> goldFor = type => (short)Call(game, "getGoldByMedalType", type);
		// The medal types 0 to 3 pay 5, 20, 50 and 100 gold.
		Assert.Equal(new short[] { 5, 20, 50, 100 }, new short[] { goldFor(0), goldFor(1), goldFor(2), goldFor(3) });
	}

	[Fact]
	public void Game_WorldOverForAWorldsLastLevel_NotOnATuesday() {
		int[] tuesday = Get<int[]>(P, "scoreByTuesdayLevels");
		int saved = tuesday[0];
		P.reinitSave();	// World1Level20 not finished yet
		P.currentWorld = 1;
		P.setCurrentLevel(20);
		Game game = null;
		try {
			tuesday[0] = 0;
			Load("TuesdayLevel1");	// opened after World1Level20: the current level id stays 20
			Host.Frame();
			game = Find<Game>();
			int t0 = P.getTicket();
			// Inside the Tuesday level, the recap opens no world-over message and gives no
			// tickets. With currentTuesdayLevel back at -1, the same recap for world 1's level 20
			// does both.
			Call(game, "displayRecap");
			Assert.Equal(0, Count<WorldOverMessage>());
			Assert.Equal(t0, P.getTicket());
			P.currentTuesdayLevel = -1;
			Call(game, "displayRecap");
			Assert.Equal(1, Count<WorldOverMessage>());
			Assert.Equal(t0 + 2, P.getTicket());
			// Takes back the 2 tickets the recap gave.
			P.addTicket(-2);
		} finally {
			// Unity's bool test on an object is false when it is null or already destroyed.
			if (game) UnityEngine.Object.DestroyImmediate(game.gameObject);
			tuesday[0] = saved;
			P.currentTuesdayLevel = -1;
			P.reinitSave();
		}
	}

	// ---------------- AchievementsManager ----------------

	[Fact]
	public void Achievements_TrueOnlyOnTheCallThatReachesTheThreshold() {
		Load("TitleScene");
		Host.Frame();
		AchievementsManager am = AchievementsManager.Instance;
		int v4 = am.getAchievement(4).currentValue, v7 = am.getAchievement(7).currentValue;
		try {
			// Adding −v4 brings achievement 4 to 0 before counting; finally restores the value by
			// adding the difference back.
			am.increaseAndCheckAchievement(4, -v4);
			int shown = Count<AchievementMessage>();
			Assert.False(am.increaseAndCheckAchievement(4, 1));	// what Goblin.Start adds: 1, 10, 100
			Assert.False(am.increaseAndCheckAchievement(4, 10));
			Assert.Equal(11, P.getAchievementValue(4));
			Assert.Equal(shown, Count<AchievementMessage>());
			// 11 + 100 = 111 crosses the threshold, so this call alone returns true; the threshold
			// therefore lies between 12 and 111.
			Assert.True(am.increaseAndCheckAchievement(4, 100));
			Assert.Equal(111, P.getAchievementValue(4));
			Assert.Equal(shown + 1, Count<AchievementMessage>());	// its message shows
			Assert.False(am.increaseAndCheckAchievement(4, 1));	// already reached
			Assert.Equal(112, P.getAchievementValue(4));
			Assert.Equal(shown + 1, Count<AchievementMessage>());

			am.increaseAndCheckAchievement(7, -v7);
			int threshold = am.getAchievement(7).thresholdValue;
			// checkAndReplace keeps the higher of the stored and given values, and returns true
			// only on the call that first reaches the threshold; going past it later stores the
			// value but returns false.
			Assert.False(am.checkAndReplaceAchievement(7, threshold - 10));
			Assert.False(am.checkAndReplaceAchievement(7, 5));	// lower: the higher value stays
			Assert.Equal(threshold - 10, P.getAchievementValue(7));
			Assert.True(am.checkAndReplaceAchievement(7, threshold));
			Assert.False(am.checkAndReplaceAchievement(7, threshold + 10));
			Assert.Equal(threshold + 10, P.getAchievementValue(7));
		} finally {
			am.increaseAndCheckAchievement(4, v4 - am.getAchievement(4).currentValue);
			am.increaseAndCheckAchievement(7, v7 - am.getAchievement(7).currentValue);
		}
	}

	// ---------------- Level elements ----------------

	[Fact]
	public void Level9_SwitchButtonLeftActsOnce_GateBackToActionOneStopsActionTwo() {
		Load("World1Level9");
		Host.Run(4);	// the objective popup gone
		int g0 = P.getGold();
		StoreInventory.GiveItem("currency_gold", 100);
		try {
			Host.Press(new Vector3(90, 150, 0));	// holds the SwitchButton (-230, -330)
			Host.Frame();
			Host.MoveMouse(new Vector3(80, 60, 0));	// slides onto btAddGoblin (-240, -420)
			for (int i = 0; i < 5; i++) Host.Frame();
			Host.Release();
			Host.Frame();
			// 100 gold given, less 30 for one goblin, leaves g0 + 70.
			Assert.Equal(g0 + 70, P.getGold());	// one goblin bought, not one a frame
		} finally { StoreInventory.TakeItem("currency_gold", P.getGold() - g0); }

		InteractiveObject gate = GameObject.Find("Gate").GetComponent<InteractiveObject>();
		gate.toggle();	// action 1: aside to x -220
		Host.Run(0.6f);
		gate.toggle();	// action 2: back after a 1 s delay
		Host.Run(0.3f);
		gate.toggle();	// action 1 again, before action 2 moves
		Host.Run(2);
		// Action 1, given again, leaves the gate at -220 after 2 s, so the waiting action 2 never
		// brought it back.
		Assert.Equal(-220, gate.transform.position.x, 1);
	}

	[Fact]
	public void CollectibleInBubble_BittenKeepsItsHitPoints() {
		GameObject go = new GameObject("RuleBubble");
		try {
			exSprite sprite = go.AddComponent<exSprite>();
			sprite.atlas = new exAtlas();
			// Two names, so a bitten bubble has a second frame to show at index 1.
			sprite.atlas.names = new[] { "apple", "apple_01" };
			CollectibleInBubble bubble = go.AddComponent<CollectibleInBubble>();
			bubble.hitPoint = 3;
			Host.Frame();	// Start
			// With 3 hit points one bite doesn't pop the bubble: eat gives false, the juice score
			// stays 3 and the sprite changes frame.
			Assert.False(bubble.eat(1));
			Assert.Equal(3, bubble.getJuiceScore());
			Assert.Equal(1, sprite.index);	// apple_01
		} finally { UnityEngine.Object.DestroyImmediate(go); }
	}

	[Fact]
	public void Themes_HideHidesEveryHat() {
		Load("ThemeSelectionScene");
		Host.Frame();
		Themes theme = Find<Themes>();
		// After show and then hide, every hat's renderer is disabled.
		theme.show();
		theme.hide();
		Assert.DoesNotContain(theme.hats, h => h.renderer.enabled);
	}

	// ---------------- GoblinLauncher ----------------

	[Fact]
	public void GoblinLauncher_CountsDownAndRefills() {
		Load("World1Level1");
		GoblinLauncher launcher = Find<GoblinLauncher>();
		Assert.False(launcher.noGoblinInLauncher());	// from Awake, before Game.Start
		Host.Frame();
		int left = launcher.numberOfGoblinsLeft, goblins = Count<Goblin>();
		Assert.True(left > 0);

		launcher.generateNewGoblin(false);	// the launcher is full: nothing
		Assert.Equal(left, launcher.numberOfGoblinsLeft);
		Assert.Equal(goblins, Count<Goblin>());

		launcher.releaseLauncherWithGoblin();
		Assert.True(launcher.noGoblinInLauncher());
		launcher.generateNewGoblin(false);
		Assert.False(launcher.noGoblinInLauncher());
		Assert.Equal(left - 1, launcher.numberOfGoblinsLeft);
		// The counter's text follows the count.
		Assert.Equal((left - 1).ToString(), launcher.numberOfGoblinsText.text);
		Assert.Equal(goblins + 1, Count<Goblin>());

		launcher.releaseLauncherWithGoblin();
		launcher.numberOfGoblinsLeft = 0;
		launcher.generateNewGoblin(false);	// no goblin left
		Assert.True(launcher.noGoblinInLauncher());
		Assert.Equal(0, launcher.numberOfGoblinsLeft);

		launcher.addNewGoblin(false);	// fills the empty launcher
		Assert.False(launcher.noGoblinInLauncher());
		Assert.Equal(0, launcher.numberOfGoblinsLeft);
		launcher.addNewGoblin(false);	// full: one more waits
		Assert.Equal(1, launcher.numberOfGoblinsLeft);
		Assert.Equal("1", launcher.numberOfGoblinsText.text);

		// A pain level: Game sets the count to 0, the goblin from Awake is still there.
		Load("TuesdayLevel1");
		Host.Frame();
		launcher = Find<GoblinLauncher>();
		Assert.Equal(0, launcher.numberOfGoblinsLeft);
		Assert.False(launcher.noGoblinInLauncher());
		// Puts currentTuesdayLevel back to -1, the value other tests use for a normal level, after
		// the pain level load.
		P.currentTuesdayLevel = -1;
	}

	// ---------------- LanguageManager ----------------

	[Fact]
	public void Language_MissingKeysArrayBoundsAndNewLines() {
		LanguageManager lm = LanguageManager.Instance;
		// A missing key gives the key itself back, while an out-of-range index in a known array
		// gives "Key Not Found".
		Assert.Equal("no_such_key", lm.getString("no_such_key"));
		Assert.Equal("Unlock this world\nfor gold?", lm.getString("buy_new_world_desc"));
		Assert.Equal("no_such_array", lm.getStringArray("no_such_array", 0));
		// A missing array returns its name for any index and 0 as its length; texts come back with
		// real newline characters.
		Assert.Equal("Hold the spring longer\nto launch harder.", lm.getStringArray("tips", 0));
		Assert.Equal(0, lm.getArrayLength("no_such_array"));
		int leagues = lm.getArrayLength("leagues");
		// leagues has 5 entries, so index 4 is the last valid one and 5 is out of range.
		Assert.Equal(5, leagues);
		Assert.NotEqual("Key Not Found", lm.getStringArray("leagues", leagues - 1));
		Assert.Equal("Key Not Found", lm.getStringArray("leagues", leagues));
	}

	// ---------------- Gauge and Carroussel ----------------

	[Fact]
	public void Gauge_WidthBetweenInitAndMax_ClampedValue() {
		GameObject go = new GameObject("RuleGauge");
		try {
			exSpriteBorder border = go.AddComponent<exSpriteBorder>();
			border.width = 20;
			Gauge gauge = go.AddComponent<Gauge>();	// Awake takes the initial width
			gauge.initValue = 0;
			gauge.maxWidth = 200;
			gauge.setMaxValue(100);
			gauge.setValue(50);
			// The width is value over max value times maxWidth: 50 of 100 is half of 200.
			Assert.Equal(100, border.width);
			Assert.False(gauge.isFull());
			// 1 of 100 would be 2 of the 200, below the 20 the border had when Gauge awoke.
			gauge.setValue(1);
			Assert.Equal(20, border.width);	// never under the initial width
			gauge.setValue(250);	// clamped to the max value
			Assert.Equal(200, border.width);
			Assert.True(gauge.isFull());
			gauge.addValue(-10);	// from the clamped value, not from 250
			Assert.Equal(180, border.width);
			gauge.initValue = 50;	// a gauge from 50 to 100: 75 is half its width
			gauge.setMaxValue(100);
			gauge.setValue(75);
			// (75 − 50) / (100 − 50) is one half, so the width is 100 again.
			Assert.Equal(100, border.width);
			Assert.False(gauge.isFull());
		} finally { UnityEngine.Object.DestroyImmediate(go); }
	}

	[Fact]
	public void Carroussel_StopsAtTheEnds_ForeignElementKeepsIndex() {
		GameObject root = new GameObject("RuleCarroussel");
		Transform[] tiles = Enumerable.Range(0, 3).Select(i => new GameObject("tile" + i).transform).ToArray();
		GameObject foreign = new GameObject("foreign");
		try {
			Carroussel c = root.AddComponent<Carroussel>();
			c.elements = tiles;
			c.setCurrentElementIndex(0);
			// Host.Run(1) after each move lets it finish before the next one.
			Host.Run(1);
			c.gotoPrev();
			// Prev at the first tile stays at index 0, and Next at the last tile stays at 2.
			Assert.Equal(0, c.getCurrentElementIndex());
			Host.Run(1);
			c.gotoNext();
			Host.Run(1);
			c.gotoNext();
			Host.Run(1);
			Assert.Equal(2, c.getCurrentElementIndex());
			c.gotoNext();
			Assert.Equal(2, c.getCurrentElementIndex());
			Host.Run(1);
			// A transform that isn't among the elements leaves both the index and the layout
			// alone.
			c.gotoThisElement(foreign.transform);
			Assert.Equal(2, c.getCurrentElementIndex());
			Host.Run(1);
			// Tile 2 is centred at 0, tile 1 at -250 and tile 0 at -400.
			Assert.Equal(new float[] { -400, -250, 0 }, tiles.Select(t => (float)Math.Round(t.position.x)).ToArray());
			c.gotoThisElement(tiles[1]);
			Assert.Equal(1, c.getCurrentElementIndex());
			Host.Run(1);
			// After going to tile 1, the tiles sit 250 apart around it.
			Assert.Equal(new float[] { -250, 0, 250 }, tiles.Select(t => (float)Math.Round(t.position.x)).ToArray());
		} finally {
			UnityEngine.Object.DestroyImmediate(root);
			UnityEngine.Object.DestroyImmediate(foreign);
			foreach (Transform t in tiles) UnityEngine.Object.DestroyImmediate(t.gameObject);
		}
	}

	// ---------------- Scenes and messages ----------------

	[Fact]
	public void ScenesManager_PreviousSceneGraph() {
		string saved = ScenesManager.previousScene;
		try {
			// The hat and achievement screens go back to previousScene, while the other screens
			// have fixed targets.
			ScenesManager.previousScene = "LevelSelectionScene(Clone)";
			Assert.Equal("TitleScene", ScenesManager.getPreviousScene("WorldSelectionScene(Clone)"));
			Assert.Equal("WorldSelectionScene", ScenesManager.getPreviousScene("LevelSelectionScene(Clone)"));
			Assert.Equal("LevelSelectionScene(Clone)", ScenesManager.getPreviousScene("HatSelectionScreen(Clone)"));
			Assert.Equal("LevelSelectionScene(Clone)", ScenesManager.getPreviousScene("AchievementsScene(Clone)"));
			Assert.Equal("Exit", ScenesManager.getPreviousScene("TitleScreen(Clone)"));
			Assert.Equal("Exit", ScenesManager.getPreviousScene("TitleScene"));	// CameraAdapter's name with no menu yet
			Assert.Equal("TitleScene", ScenesManager.getPreviousScene("OptionsScene(Clone)"));
			// With previousScene null, those two screens fall back to TitleScene.
			ScenesManager.previousScene = null;
			Assert.Equal("TitleScene", ScenesManager.getPreviousScene("HatSelectionScreen(Clone)"));
			Assert.Equal("TitleScene", ScenesManager.getPreviousScene("AchievementsScene(Clone)"));
		} finally { ScenesManager.previousScene = saved; }
	}

	[Fact]
	public void CameraAdapter_OneMessageAtATime() {
		Load("TitleScene");
		Host.Run(0.5f);
		CameraAdapter adapter = Camera.main.GetComponent<CameraAdapter>();
		// Messages are queued: the second waits at x -1000 while the first shows at 0.
		InformationMessage first = adapter.createNewInformationMessage("first");
		InformationMessage second = adapter.createNewInformationMessage("second");
		Host.Run(0.5f);
		Assert.Equal(0, first.transform.position.x, 1);
		Assert.Equal(-1000, second.transform.position.x, 1);	// waits
		Host.Run(2.7f);
		// The first showed at 0.5 s and is gone within 3.2 s; the implicit bool test is false for
		// a destroyed object.
		Assert.False(first);	// destroyed after its time
		Assert.Equal(0, second.transform.position.x, 1);
		InformationMessage third = adapter.createNewInformationMessage("third");	// while the second shows
		Host.Run(0.5f);
		Assert.Equal(-1000, third.transform.position.x, 1);	// waits for the second
	}

	[Fact]
	public void Constants_LeagueLadderEdges() {
		// Each league ends on a power of ten (10, 100, 1000, 10000); 10001 and anything higher is
		// league 5.
		int[] ranks = { 1, 10, 11, 100, 101, 1000, 1001, 10000, 10001, 250000 };
		int[] leagues = { 1, 1, 2, 2, 3, 3, 4, 4, 5, 5 };
		Assert.Equal(leagues, ranks.Select(Constants.getLeague).ToArray());
	}

	// ---------------- High scores ----------------

	// Opens the high-score screen from the title scene's prefab against a Scoreoid stand-in holding these
	// "name<TAB>score" players, as player "me", once its first page, rank and count have come.
	static void HighScores(string[] players, string me, string rank, Action<HighscoresScenes, Func<string>, Action<string>> test) {
		string file = Path.Combine(Path.GetTempPath(), "scoreoid-" + Guid.NewGuid().ToString("N") + ".txt");
		File.WriteAllLines(file, players);
		Scoreoid.ScoreoidServer server = new Scoreoid.ScoreoidServer(file);
		server.Start();
		// The address and player name are saved and put back in finally, after the server stops.
		string address = Settings.ScoreoidAddress, name = P.getPlayerName();
		Settings.ScoreoidAddress = server.Address;
		P.setPlayerName(me);
		try {
			Load("TitleScene");
			Host.Frame();
			// The screen is made from CameraAdapter's prefab directly, without clicking through
			// the title menu.
			HighscoresScenes scores = (HighscoresScenes)UnityEngine.Object.Instantiate(Camera.main.GetComponent<CameraAdapter>().highScoreScene);
			// A page reads as the ranks of its first and last lines, for example "1-10".
			Func<string> page = () => scores.highScoreLines[0].rankValue.text + "-" + scores.highScoreLines[9].rankValue.text;
			// The three values arrive over HTTP; waiting for all three means the first page, the
			// rank and the player count have all been answered.
			Until(() => scores.rankValue.text == rank && scores.totalRankValue.text == players.Length.ToString() && scores.highScoreLines[0].rankValue.text == "1");
			// click calls the private buttonAction with a button's name.
			test(scores, page, button => Call(scores, "buttonAction", button));
		} finally {
			server.Stop();
			Settings.ScoreoidAddress = address;
			P.setPlayerName(name);
			File.Delete(file);
		}
	}

	[Fact]
	public void HighScores_PagingStopsAtTheEnds_MeFindsMyPage() {
		// 25 players; "rule_me" is 13th.
		string[] players = Enumerable.Range(1, 12).Select(i => "high" + i + "\t" + (2000000 - i))
			.Concat(new[] { "rule_me\t500000" }).Concat(Enumerable.Range(1, 12).Select(i => "low" + i + "\t" + (1000 - i))).ToArray();
		// high1 to high12 take ranks 1 to 12, rule_me is 13th, and low1 to low12 take 14 to 25.
		HighScores(players, "rule_me", "13", (scores, page, click) => {
			Assert.Equal("1-10", page());
			click("btPrev");	// at the top already
			Assert.Equal("1-10", page());
			click("btNext");
			Assert.Equal("11-20", page());
			click("btNext");	// the last page ends at the last player
			// 25 − 10 + 1 = 16, so the last page is 16-25, not 21-30.
			Assert.Equal("16-25", page());
			click("btNext");
			Assert.Equal("16-25", page());
			click("btTop10");
			// Top10 and Me are waited for with Until, while Prev and Next are read at once.
			Until(() => page() == "1-10");
			click("btMe");
			Until(() => page() == "11-20");
			Assert.Equal("rule_me", scores.highScoreLines[2].nameValue.text);
			click("btPrev");
			Assert.Equal("1-10", page());
		});
	}

	[Fact]
	public void HighScores_FewerPlayersThanAPage_NextStaysOnTheFirst() {
		string[] players = Enumerable.Range(1, 5).Select(i => "few" + i + "\t" + (1000 - i)).ToArray();
		HighScores(players, "few3", "3", (scores, page, click) => {
			click("btNext");
			Assert.Equal(new[] { "1", "2", "3", "4", "5", "" }, scores.highScoreLines.Take(6).Select(l => l.rankValue.text).ToArray());
		});
	}

	// ---------------- Store rewards (the one place a purchase is paid) ----------------

	[Fact]
	public void Store_PaidPurchaseRewards() {
		string noAds = GoGoblinsAssets.NO_ADDS.ItemId, twice = GoGoblinsAssets.EARN_TWICE.ItemId;
		int hadNoAds = StoreInventory.GetItemBalance(noAds), hadTwice = StoreInventory.GetItemBalance(twice);
		// Both items are taken away first: without NO_ADDS the ads show, and without EARN_TWICE
		// the 200 gold isn't doubled.
		StoreInventory.TakeItem(noAds, hadNoAds);
		StoreInventory.TakeItem(twice, hadTwice);
		StoreEventHandler handler = new StoreEventHandler();
		int g0 = P.getGold(), t0 = P.getTicket();
		try {
			Assert.True(P.shouldDisplayAds());
			handler.onMarketPurchase(GoGoblinsAssets.NO_ADDS);
			StoreInventory.GiveItem(noAds, 1);	// as the store does for a bought item
			Assert.Equal(g0 + 200, P.getGold());
			Assert.Equal(t0, P.getTicket());
			Assert.False(P.shouldDisplayAds());

			handler.onMarketPurchase(GoGoblinsAssets.GOLD_PACK_1);
			// GOLD_PACK_1, 2 and 3 give 1, 10 and 20 tickets, so t0 + 1, t0 + 11 and t0 + 31, and
			// no gold.
			Assert.Equal(t0 + 1, P.getTicket());
			handler.onMarketPurchase(GoGoblinsAssets.GOLD_PACK_2);
			Assert.Equal(t0 + 11, P.getTicket());
			handler.onMarketPurchase(GoGoblinsAssets.GOLD_PACK_3);
			Assert.Equal(t0 + 31, P.getTicket());
			Assert.Equal(g0 + 200, P.getGold());
		} finally {
			// Takes the handler's methods off Events, so later purchases in other tests don't
			// reach it; the items, gold and tickets then go back to their starting counts.
			Events.OnMarketPurchase -= handler.onMarketPurchase;
			Events.OnOpeningStore -= handler.onOpeningStore;
			StoreInventory.TakeItem(noAds, 1);
			StoreInventory.GiveItem(noAds, hadNoAds);
			StoreInventory.GiveItem(twice, hadTwice);
			StoreInventory.TakeItem("currency_gold", P.getGold() - g0);
			P.addTicket(t0 - P.getTicket());
		}
	}
}
