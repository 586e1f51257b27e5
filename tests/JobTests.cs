// One short test a job of the game, played in the player as a user would; a paid purchase, offer points and the
// store catalogue can't be reached by a user here (billing answers unpaid, offers need Tapjoy) and run in this process.
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using com.soomla.unity;
using com.soomla.unity.gogoblins;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds one command list from the shared sequences below, plays it through Support and
/// checks substrings of the printed chunks. Purchases, offer points and the catalogue are the
/// exception: those tests call the game's classes directly. Has and Lacks only look for text inside
/// a chunk, so the order of lines within a chunk never matters.
/// </summary>
public class JobTests {
	// From the splash to the title, or to world selection with the first run's tutorial popup closed.
	static readonly string[] Title = { "wait 1.5" };
	static readonly string[] Worlds = { "wait 1.5", "click btArcade", "wait 1", "click btOk", "wait 1" };

	// Commands given as strings and lists of them.
	static string[] Cmds(params object[] parts) { return parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray(); }

	/// <summary>
	/// Repeats the whole list n times, back to back: Times(4, Launch) is 16 commands, four rounds
	/// of press, wait, release and a 4 s flight; an n of 0 gives an empty list.
	/// </summary>
	static string[] Times(int n, string[] commands) { return Enumerable.Repeat(commands, n).SelectMany(c => c).ToArray(); }

	// A launch: press and release the launcher's Propulsor, then the goblin's flight.
	static readonly string[] Launch = { "press Propulsor", "wait 1", "release", "wait 4" };
	// World1Level1 (three fruits and a coin), once loaded, won in four launches, up to the recap popup.
	static readonly string[] Win = Cmds("wait 3.5", Times(4, Launch), "wait 4");
	static readonly string[] WinLevel1 = Cmds("load World1Level1", Win);

	// What each `show` printed, with what the commands up to the next one logged: [1] is the first.
	static string[] Run(params object[] parts) { return Support.Play(Cmds(parts)).Split("> show"); }
	/// <summary>
	/// Splits the output the same way as Run, but the run uses a given prefs path, so two calls
	/// with one path share saved state. The text before the first show is kept as s[0], so k shows
	/// give k + 1 chunks. The last chunk also holds whatever the commands after the final show
	/// logged.
	/// </summary>
	static string[] RunOn(string prefs, params object[] parts) { return Support.PlayOn(prefs, Cmds(parts)).Split("> show"); }

	/// <summary>
	/// Each part must occur somewhere in the text, in any order; Lacks fails if any one part
	/// occurs.
	/// </summary>
	static void Has(string output, params string[] parts) { foreach (string p in parts) Assert.Contains(p, output); }
	static void Lacks(string output, params string[] parts) { foreach (string p in parts) Assert.DoesNotContain(p, output); }

	[Fact]
	public void StartShowsTitleAndAds() {
		// The splash checks span s[0] and s[1], so they pass whether those lines were logged
		// before the 0.5 s show or in the second after it; s[2] comes 1.5 s in, the same wait as
		// Title.
		string[] s = Run("wait 0.5", "show", "wait 1", "show");
		Has(s[0] + s[1], "Soomla: store initialized", "scene: SplashScene", "MoPub: createBanner", "ChartBoost: cacheInterstitial");
		Has(s[2], "scene: TitleScene", "title=Goblin launcher", "music: menu (playing)");
	}

	[Fact]
	public void TitleButtons() {
		string[] s = Run(Title, "click btPremium", "wait 1", "show", "click btPremiumOk", "click btClose", "wait 1", "show",
			"click btHighScore", "click btArcade", "wait 1", "show", "key escape", "wait 1", "key escape");
		// s[1] starts with the first show's dump, with the popup open, and goes on with the unpaid
		// answer that btPremiumOk logged after it.
		Has(s[1], "PremiumPopup(Clone): title=No ads", "no_ads: the market answered unpaid");
		Lacks(s[2], "PremiumPopup");
		// The leaderboard calls land in s[2] because btHighScore is clicked after the second show,
		// whose dump no longer has the popup.
		Has(s[2], "PlayGameServices: authenticate", "PlayGameServices: showLeaderboard");
		// As the last chunk, s[3] holds the world-selection dump and what the two escapes logged
		// after it, ending with the quit.
		Has(s[3], "World1: worldName=World 1", "Application.Quit");
	}

	[Fact]
	public void OptionsToggleAndKeepSettings() {
		string prefs = Support.NewPrefs();
		string[] s = RunOn(prefs, "wait 1.5", "click btOptions", "wait 1", "click btMusic", "click btSound", "show",
			"click btCredits", "wait 1", "show", "click btClose", "wait 1", "click btRestore");
		// One click each turns both toggles off, and the menu music and sound volume follow at
		// once.
		Has(s[1], "btMusic: label=Music: off", "btSound: label=Sound: off", "music: menu (stopped)  sound volume: 0");
		// Restore's log falls in s[2], the last chunk, because btRestore is clicked after the
		// credits show.
		Has(s[2], "CreditPopup(Clone): title=Credits", "Soomla: restore transactions");
		// A second run on the same prefs opens the options without touching them, so the off
		// settings and silent music can only come from what the first run saved.
		string next = Support.PlayOn(prefs, "wait 1.5", "click btOptions", "wait 1", "show");
		Has(next, "btMusic: label=Music: off", "music: menu (stopped)  sound volume: 0");
	}

	[Fact]
	public void HudShowsCountsAndOpensScreens() {
		string[] s = Run(Worlds, "click btAchievements", "wait 1", "show", "click btBack", "wait 1", "click btCusto", "wait 1", "show",
			"key escape", "wait 1", "click btShop", "wait 1", "show");
		// s[1] is the achievements screen, s[2] the btCusto screen's first page, and s[3] world
		// selection after escape, with the shop opened as a popup over it.
		Has(s[1], "topFolder: gold=0, ticket=0, numberOfPlatinumMedals=0/80, scoreTotal=0", "Achievement(Clone) x20");
		Has(s[2], "pageNumber=1/4");
		Has(s[3], "World1: worldName", "popup: PopupShop(Clone)");
	}

	[Fact]
	public void ShopAnswersUnpaid() {
		// There are two shows. s[0] holds the menu shop's clicks and answers. s[1] starts with the
		// dump after that shop closed and goes on through the level's shop opening and closing and
		// one launch. s[2] is the dump after that launch.
		string[] s = Run(Title, "click btOptions", "wait 1", "click btShop", "wait 1", "click btCoins1", "click btRemoveAds",
			"click btTapJoy", "click btClose", "wait 1", "show", "load World1Level1", "wait 3.5", "click btShop", "wait 1",
			"click btClose", "wait 1", Launch, "show");	// the shop in play, then a launch
		Has(s[0], "coins1: the market answered unpaid", "no_ads: the market answered unpaid", "Tapjoy: ShowOffers");
		Lacks(s[1], "PopupShop");
		Has(s[1], "gold: 0  tickets: 0", "[SHOP] Display", "[SHOP] Close");
		// After one launch the counter still reads 3, as in PlayFruitLevel.
		Has(s[2], "numberOfGoblinsText=3");
		// No chunk of the whole run may log an error.
		Lacks(string.Concat(s), "Error:");
	}

	[Fact]
	public void PaidPurchaseGivesReward() {
		// Calls the store handler in this process. Gold and tickets are read first and only
		// differences are asserted, because other tests change the same PlayerInfo.
		PlayerInfo player = PlayerInfo.Instance;
		int gold = player.getGold(), tickets = player.getTicket();
		StoreEventHandler handler = new StoreEventHandler();
		// GOLD_PACK_2 adds ten tickets; NO_ADDS adds two hundred gold and drops the banner. The
		// log is captured only around the second call.
		handler.onMarketPurchase(GoGoblinsAssets.GOLD_PACK_2);
		Assert.Equal(tickets + 10, player.getTicket());
		string log = Support.Capture(() => handler.onMarketPurchase(GoGoblinsAssets.NO_ADDS));
		Assert.Equal(gold + 200, player.getGold());
		Has(log, "MoPub: destroyBanner");
	}

	[Fact]
	public void OfferPointsBecomeGold() {
		int gold = PlayerInfo.Instance.getGold();
		// A new StoreManager object is made only to receive the points: 50 offer points become
		// exactly 50 gold.
		string log = Support.Capture(() => new GameObject("StoreManager").AddComponent<StoreManager>().HandleTapPointsEarned(50));
		Assert.Equal(gold + 50, PlayerInfo.Instance.getGold());
		Has(log, "Tapjoy: ShowDefaultEarnedCurrencyAlert");
	}

	[Fact]
	public void WorldSelection() {
		// The first visit shows the tutorial popup (s[1]), and the drag scrolls the worlds so
		// World3 appears in s[2]. World2 is still locked, so the click opens the buy popup (s[3]),
		// and OK with no gold opens the shop (s[4]). Closing, going back and choosing World1 lists
		// its levels (s[5]).
		string[] s = Run(Title, "click btArcade", "wait 1", "show", "click btOk", "wait 1", "drag -150 320 480", "wait 1", "show",
			"click World2", "wait 1", "show", "click btOk", "wait 1", "show", "click btClose", "wait 1", "click ButtonPrev", "wait 1",
			"click World1", "wait 1", "show");
		Has(s[1], "popup: TutorialPopup(Clone)");
		Lacks(s[1], "World3:");
		Has(s[2], "World3:");
		Has(s[3], "BuyWorldPopup(Clone): title=New world, description=Unlock this world / for gold?, price=500");
		Has(s[4], "message=You need more gold!", "popup: PopupShop(Clone)");
		Has(s[5], "Level(Clone): label=1");
		// Five wins of World1Level1 give 525 gold: World2 is bought for 500 and opens.
		s = Run(Title, WinLevel1, Times(4, Cmds("click btRetry", Win)),
			"click btMenu", "wait 1.5", "click btBack", "wait 1", "click ButtonNext", "wait 1", "click World2", "wait 1", "click btOk", "wait 3", "show",
			"click World2", "wait 1.5", "show");
		// Of the 525 gold, 500 paid for World2, which leaves the 25 seen here; the buy popup is
		// gone from the same dump.
		Has(s[1], "topFolder: gold=25,");
		Lacks(s[1], "price=500");
		// Clicking World2 again now opens it, with 20 levels like World1.
		Has(s[2], "Level(Clone) x20");
	}

	[Fact]
	public void LevelSelection() {
		string[] s = Run(Worlds, "click World1", "wait 1", "show", "click Level 2", "wait 1", "show", "click Level 1", "wait 1", "show");
		// Level 2 shows a lock, and level 1 has no lock entry at all.
		Has(s[1], "label=2, lockSprite=locked");
		Lacks(s[1], "label=1, lockSprite");
		// The locked level loads nothing: the scene is still TitleScene, where the menus live,
		// while level 1 loads World1Level1.
		Has(s[2], "scene: TitleScene");
		Has(s[3], "scene: World1Level1");
	}

	[Fact]
	public void PlayFruitLevel() {
		// The first launch is made by hand, with a show half a second after release, so three
		// Launch rounds complete the four of Win. s[3] is the recap, and btNext then moves on to
		// World1Level2.
		string[] s = Run(Title, "load World1Level1", "wait 1", "show", "wait 2.5", "press Propulsor", "wait 1", "release", "wait 0.5", "show",
			"wait 3.5", Times(3, Launch), "wait 4", "show", "click btNext", "wait 1", "show");
		Has(s[1], "popupObjective(Clone): levelNumber=Level 1-1");
		Has(s[2], "is launched!", "All the coins!", "juiceValueText=1", "numberOfGoblinsText=3", "gold: 1 ");
		Has(s[3], "popupWin(Clone): titleLevel=level complete", "newHighScore=new highscore!, gold=+100, ticketFont=+1 ticket");
		Has(s[4], "scene: World1Level2");
	}

	[Fact]
	public void GameOverAndContinues() {
		// With the 121 gold of a won level, World1Level18 (two goblins) gets one more for 30, then the game-over popup.
		string[] s = Run(Title, WinLevel1, "load World1Level18", "wait 3.5", "click btAddGoblin", "wait 0.5", "show", Times(3, Launch), "wait 2",
			"show", "click btAddGoblinGameOver", "wait 1", "show", Launch, "wait 2", "click btAddSuperGoblin", "wait 1", "show",
			"click btClose", "wait 1", "show", "click btAddGoblinGameOver", "wait 1", "show", "load World1Level20", "wait 3.5", Times(5, Launch), "wait 2", "show", "click btNoThanks", "wait 1.5", "show");	// its lemon is out of reach
		// 121 gold less the 30 paid for the extra goblin leaves the 91 shown.
		Has(s[1], "numberOfGoblinsText=2", "gold: 91 ");
		Has(s[2], "popupGameOver(Clone): gameOverTitle=game over");
		// After btAddGoblinGameOver pays for a goblin, the game-over popup closes; s[4] follows
		// one more launch and the super-goblin button.
		Has(s[3], "gold: 62 ");
		Lacks(s[3], "popupGameOver");
		Has(s[4], "popup: popupGameOver(Clone)", "popup: ShopScene(Clone)");	// 62 gold is short of a super goblin's 100
		Has(s[5], "popup: popupGameOver(Clone)");	// the shop closed, the game-over popup stays
		Lacks(s[5], "ShopScene");
		// A second continue from the same popup lowers the gold again, to 32, and the popup
		// closes.
		Has(s[6], "gold: 32 ");
		Lacks(s[6], "popupGameOver");
		// s[7] is World1Level20 after five launches, where the add-goblin popup has opened;
		// btNoThanks then gives the win recap in s[8].
		Has(s[7], "juiceValueText=25", "popupAddGoblin(Clone)");
		Has(s[8], "popupWin(Clone): titleLevel=level complete");
		Lacks(string.Concat(s), "Error:");
	}

	[Fact]
	public void PauseAndResume() {
		string[] s = Run(Title, "load World1Level1", "wait 3.5", "press Propulsor", "wait 1", "release", "click btPause", "show", "wait 3", "show",
			"click btPause", "wait 3", "show");
		// Pause is clicked right after release, so the pause popup and the launch message share
		// s[1]. Each of s[1] and s[2] is cut at its first '>', where the next logged command
		// starts, so only the two dumps taken 3 s apart are compared.
		Has(s[1], "popupPause(Clone): pauseTitle=pause, tips=", "is launched!");
		Assert.Equal(s[1].Split('>')[0], s[2].Split('>')[0]);	// nothing moves while paused
		// A second btPause resumes the game; 3 s later the popup and the launch message are gone.
		Lacks(s[3], "popupPause", "is launched!");
	}

	[Fact]
	public void BonusesAndLevelElements() {
		// The first launch in levels of the player's table (its letter levels 2, 5, 8, 11, 14, 17, 20 give TUESDAY).
		int[] levels = { 2, 3, 4, 5, 6, 7, 8, 11, 14, 17, 20 };
		// Each level adds one show, so s[k] belongs to levels[k-1]: s[1] is level 2, s[6] level 7,
		// s[9] level 14, s[10] level 17 and s[11] level 20. s[12] is world selection, and s[13] is
		// what the tuesday button opened.
		string[] s = Run(Title, levels.SelectMany(n => Cmds("load World1Level" + n, "wait 3.5", "press Propulsor", "wait 1", "release", "wait 1", "show")).ToArray(),
			"load TitleScene", "wait 1.5", "click btArcade", "wait 1", "show", "click btOk", "wait 1", "click tuesdayButton1", "wait 1", "show");
		Has(s[1], "1 up!", "numberOfGoblinsText=4", "New letter!");
		Has(s[2], "Super goblin!", "music: super (playing)");
		Has(s[3], "Clones!", "goblin(Clone) x4");
		Has(s[4], "Fly!");
		Has(s[5], "Rebound!");
		Has(s[6], "+100");	// the fruits stand above the exit portal
		Lacks(s[9], "Mine");	// blown up
		Assert.Matches("Phew!|Close one!|Ouf!", s[10]);	// out of the freeze zone
		// The seven letters gathered over the level loads above all show in s[12], next to the
		// tuesday button.
		Has(s[12], "letterT=T, letterU=U, letterE=E, letterS=S, letterD=D, letterA=A, letterY=Y", "tuesdayButton1");
		Has(s[13], "scene: TuesdayLevel1");
	}

	[Fact]
	public void PainLevel() {
		string[] s = Run(Title, "load TuesdayLevel1", "wait 3.5", "press Propulsor", "wait 1", "release", "wait 2", "show", "wait 5", "show");
		// The pain level has no juice counter; two seconds after release the score is no longer 0
		// and a damage number shows.
		Lacks(s[1], "juiceValueText", "scoreValueText=0,");
		Assert.Matches("damageTxt\\(Clone\\)=\\d+", s[1]);
		// s[2], 5 s later, is the end-of-pain recap with a new high score.
		Has(s[2], "popupEndPain(Clone): titleLevel=end of pain", "newHighScore=new highscore!");
	}

	[Fact]
	public void AchievementsRewardedInPlayAndShownOnTheirScreen() {
		// A Tuesday level reaches the challenge achievement: its message, 50 gold and a ticket.
		string[] s = Run(Title, "load TuesdayLevel1", "wait 1", "show", "load TitleScene", "wait 1.5", "load AchievementsScene", "wait 1",
			"click Achievement 1", "wait 1", "show", "click btClose", "wait 1", "show");
		// Merely loading the Tuesday level reaches the challenge achievement: s[1] shows its
		// message and the HUD at 50 gold and 1 ticket.
		Has(s[1], "achievementMessage(Clone): achievementName=Challenge, goldText=50", "gold: 50  tickets: 1");
		// On the achievements screen, Achievement 1 opens the challenge's popup at 1/1; s[3],
		// after btClose, no longer has it.
		Has(s[2], "Achievement(Clone) x20", "PopupAchievement(Clone): title=Challenge", "currentValue=1/1");
		Lacks(s[3], "PopupAchievement");
	}

	[Fact]
	public void Hats() {
		string[] s = Run(Worlds, "click btCusto", "wait 1", "click btNext", "wait 1", "show", "click btPrev", "wait 1",
			"click HatMenu 1", "wait 1", "show", "click btOk", "wait 1", "show");
		// btNext goes to the second of the four hat pages; btPrev comes back, and HatMenu 1 opens
		// the buy popup on page 1.
		Has(s[1], "pageNumber=2/4");
		Has(s[2], "BuyHatPopup(Clone): title=New hat", "pageNumber=1/4");
		// With no tickets, OK answers with this message instead of buying.
		Has(s[3], "message=You need more tickets!");
		// A won level gives tickets: one buys the second hat, equipped at once; launched goblins wear it.
		s = Run(Title, WinLevel1, "click btMenu", "wait 1.5", "click btCusto", "wait 1", "click HatMenu 2", "wait 1", "click btOk", "wait 1",
			"show", "load World1Level1", "wait 1", "show");
		// The bought hat is counted and labelled equipped without a separate equip click, and the
		// HUD reads 121 gold and 1 ticket.
		Has(s[1], "hatEquiped=1", "HatMenu(Clone): label=Equipped", "gold: 121  tickets: 1");
		// The next level's goblins wear hat_00_01, the hat just bought.
		Has(s[2], "goblins' hats: hat_00_01");
	}

	[Fact]
	public void ThemeSelection() {
		string[] s = Run(Title, WinLevel1, "load ThemeSelectionScene", "wait 1.5", "show", "drag -60 320 700", "wait 1", "show", "click Theme2", "wait 1",
			"show", "click btOk", "wait 1", "show", "click btClose", "wait 1", "click ButtonPrev", "wait 1", "click Theme1", "wait 1", "click btOk", "wait 1.5", "show",
			"click ButtonPrev", "wait 1", "click Theme0", "wait 1", "click btOk", "wait 1.5", "show");
		Has(s[1], "titleTheme=Pirates", "goblins' hats: hat_01_00, hat_01_01, hat_01_02, hat_01_03, hat_01_04");	// PlayerInfo.currentHatTheme
		Has(s[2], "titleTheme=Knights");	// swiped
		Has(s[3], "BuyThemePopup(Clone): title=New hat, description=Unlock it / for a ticket?, price=200");
		// 121 gold is below the 200 price, so OK answers with this message and opens the shop.
		Has(s[4], "message=You need more gold!", "popup: PopupShop(Clone)");
		Has(s[5], "topFolder: gold=21,");	// Theme1 bought for 100 of the 121 gold the win gave
		Lacks(s[5], "priceSprite=100");
		Has(s[6], "titleTheme=Classic", "goblins' hats: hat_00_00, hat_00_01, hat_00_02, hat_00_03, hat_00_04");	// Theme0 bought for 0
	}

	[Fact]
	public void MoreGames() {
		// No show is given, so the single chunk [0] is the whole output, with all three OpenURL
		// lines.
		string o = Run(Title, "click btMoreGames", "wait 1", "click btPuzzleForge", "click btHungryCat", "click btGoblinsRush")[0];
		foreach (string id in new[] { "calralor.puzzleforge", "calralor.hungrycat", "example.goblinsrush" })
			Has(o, "OpenURL https://play.google.com/store/apps/details?id=com." + id);
	}

	[Fact]
	public void HighScores() {
		string prefs = Support.NewPrefs();	// the Scoreoid stand-in keeps its players beside the prefs file: 15 are there
		// p1 to p15 score 100 to 1500, so p15 leads, and a new player Bob starting at 0 is 16th of
		// 16.
		File.WriteAllLines(prefs + ".scoreoid", Enumerable.Range(1, 15).Select(i => "p" + i + "\t" + i * 100));
		string[] s = RunOn(prefs, "wait 1.5", "load HighScoreScene", "wait 1", "type p3", "wait 1", "show", "type Bob", "wait 1", "show",
			"click btNext", "wait 1", "show", "click btTop10", "wait 1", "click btMe", "wait 1", "show");
		// p3 is already on the server, so the name popup asks again with this message.
		Has(s[1], "message=Username already taken", "NamePopup(Clone): title=Enter your name");
		Has(s[2], "rankValue=16, totalRankValue=16, leagueName=Gold League", "HighScoreLine0: rankValue=1, nameValue=p15, scoreValue=1500");
		Has(s[3], "HighScoreLine9: rankValue=16, nameValue=Bob, scoreValue=0");
		Has(s[4], "HighScoreLine5: rankValue=16, nameValue=Bob");
		s = RunOn(prefs, Title, WinLevel1, "load TitleScene", "wait 1.5", "load HighScoreScene", "wait 1", "show");	// a higher total is uploaded
		// The upload is logged during the run, so the check spans s[0] and s[1]; Bob's 12340 now
		// tops p15's 1500.
		Has(s[0] + s[1], "The score has been saved", "HighScoreLine0: rankValue=1, nameValue=Bob, scoreValue=12340");
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);	// a port nobody listens on: the stand-in stopped
		probe.Start();
		string closed = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// A fresh prefs file holds no name, so typing Bob tries to create the player, and the
		// refused connection shows as the popup's error.
		string o = Support.PlayAt(closed, Support.NewPrefs(), "wait 1.5", "load HighScoreScene", "wait 1", "type Bob", "wait 1", "show");
		Has(o, "NamePopup(Clone): title=Error, description=Connection refused");
		o = Support.PlayAt(closed, prefs, "wait 1.5", "load HighScoreScene", "wait 1", "click btNext", "click btMe", "show");	// Bob, no page came
		// These prefs already name Bob, but no page came, so the rank stays 0 and no exception is
		// logged.
		Has(o, "HighScoreScene(Clone): rankValue=0");
		Lacks(o, "Exception");
	}

	[Fact]
	public void ProgressKeptAcrossRuns() {
		string prefs = Support.NewPrefs();
		// The first run wins World1Level1 and buys the second hat; nothing in it is checked
		// directly.
		Support.PlayOn(prefs, Cmds(Title, WinLevel1, "click btMenu", "wait 1.5", "click btCusto", "wait 1", "click HatMenu 2", "wait 1", "click btOk", "wait 1"));
		string[] s = RunOn(prefs, Title, "click btArcade", "wait 1", "show", "click btAchievements", "wait 1", "click Achievement 13",
			"wait 1", "show", "click btClose", "wait 1", "click btBack", "wait 1", "click World1", "wait 1", "show", "click btCusto", "wait 1", "show");
		// The second run's world selection shows the first run's win: 121 gold, a ticket, one
		// platinum medal and 12340 points.
		Has(s[1], "topFolder: gold=121, ticket=1, numberOfPlatinumMedals=1/80, scoreTotal=12340", "platinumMedal=1, score=12340");
		// Achievement 13 is the medal one, reached by that single platinum.
		Has(s[2], "title=I like gold, description=Win a platinum medal., currentValue=1/1");
		Lacks(s[3], "label=2, lockSprite");
		Has(s[4], "hatEquiped=1");
		// An achievement reached in a level, then quit there: its value is kept, so the next run doesn't pay it again.
		Support.PlayOn(prefs, Cmds(Title, "load TuesdayLevel1", "wait 1"));
		string o = Support.PlayOn(prefs, Cmds(Title, "load TuesdayLevel1", "wait 1", "show"));
		// 121 + 50 gold and 1 + 1 tickets: the achievement was paid once, in the run that quit.
		Has(o, "gold: 171  tickets: 2");
		Lacks(o, "achievementMessage");
	}

	[Fact]
	public void InterstitialEveryThirdLevel() {
		// s[0] holds the first win and s[1] the second; only the third win, logged in s[2], brings
		// the interstitial.
		string[] s = Run(Title, WinLevel1, "show", "click btRetry", Win, "show", "click btRetry", Win, "show");
		Assert.DoesNotContain("showInterstitial", s[0] + s[1]);
		Has(s[2], "ChartBoost: showInterstitial");
	}

	[Fact]
	public void StoreCatalogue() {
		// The three lists are emptied first, so the asserts pass only if the splash's start fills
		// them again.
		LocalStoreInfo.VirtualCurrencyPacks = null;
		LocalStoreInfo.NonConsumableItems = null;
		LocalStoreInfo.VirtualCurrencies = null;
		Menus.Register();
		Application.LoadLevel("SplashScene");	// the program's start: StoreManager.Start
		Host.Run(0.1f);
		Assert.Contains(GoGoblinsAssets.GOLD_PACK_3, LocalStoreInfo.VirtualCurrencyPacks);
		Assert.Contains(GoGoblinsAssets.NO_ADDS, LocalStoreInfo.NonConsumableItems);
		Assert.Contains(GoGoblinsAssets.GOLD_CURRENCY, LocalStoreInfo.VirtualCurrencies);
		// After 7 more gold, UpdateBalances makes the store's currency balance equal PlayerInfo's
		// gold.
		PlayerInfo.Instance.addGold(7);
		LocalStoreInfo.UpdateBalances();
		Assert.Equal(PlayerInfo.Instance.getGold(), LocalStoreInfo.CurrencyBalance);
	}

	[Fact]
	public void MessagesQueuedAndWorldOver() {
		// World1Level20 first finished: the world-over message with 2 tickets, then the achievement message queued behind it.
		string[] s = Run(Title, "load World1Level20", "wait 3.5", Times(5, Launch), "wait 2", "click btNoThanks", "wait 1.5", "show", "wait 1", "show");
		// s[1], 1.5 s after btNoThanks, shows only the world-over message; s[2], a second later,
		// shows only the achievement one.
		Has(s[1], "worldOverMessage(Clone): message=world complete! +2 tickets", "tickets: 3");
		Lacks(s[1], "achievementMessage");
		Has(s[2], "achievementMessage(Clone)");
		Lacks(s[2], "worldOverMessage");
	}
}
