// One short test a job of shared/JOBS.md, played in the player as a user would; jobs 5 (paid), 6 and 21
// can't be reached by a user here (billing answers unpaid, offers need Tapjoy) and run in this process.
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using com.soomla.unity;
using com.soomla.unity.gogoblins;
using UnityEngine;
using Xunit;

public class JobTests {
	// From the splash to the title, or to world selection with the first run's tutorial popup closed.
	static readonly string[] Title = { "wait 1.5" };
	static readonly string[] Worlds = { "wait 1.5", "click btArcade", "wait 1", "click btOk", "wait 1" };

	static string Play(string[] start, params string[] more) { return Support.Play(start.Concat(more).ToArray()); }

	// What each `show` printed (with what the commands up to the next one logged): [1] is the first.
	static string[] Shows(string output) { return output.Split("> show"); }

	[Fact]
	public void Job01_StartShowsTitleAndAds() {
		string[] s = Shows(Support.Play("wait 0.5", "show", "wait 1", "show"));
		Assert.Contains("scene: SplashScene", s[1]);
		Assert.Contains("Soomla: store initialized", s[0] + s[1]);
		Assert.Contains("scene: TitleScene", s[2]);
		Assert.Contains("title=Goblin launcher", s[2]);
		Assert.Contains("MoPub: createBanner", s[1]);
		Assert.Contains("ChartBoost: cacheInterstitial", s[1]);
		Assert.Contains("music: menu (playing)", s[2]);
	}

	[Fact]
	public void Job02_TitleButtons() {
		string[] s = Shows(Play(Title, "click btPremium", "wait 1", "show", "click btPremiumOk", "click btClose", "wait 1", "show",
			"click btHighScore", "click btArcade", "wait 1", "show", "key escape", "wait 1", "key escape"));
		Assert.Contains("PremiumPopup(Clone): title=No ads", s[1]);
		Assert.Contains("no_ads: the market answered unpaid", s[1]);
		Assert.DoesNotContain("PremiumPopup", s[2]);
		Assert.Contains("PlayGameServices: authenticate", s[2]);
		Assert.Contains("PlayGameServices: showLeaderboard", s[2]);
		Assert.Contains("World1: worldName=World 1", s[3]);
		Assert.Contains("Application.Quit", s[3]);
	}

	[Fact]
	public void Job03_OptionsToggleAndKeepSettings() {
		string prefs = Support.NewPrefs();
		string[] s = Shows(Support.PlayOn(prefs, "wait 1.5", "click btOptions", "wait 1", "click btMusic", "click btSound", "show",
			"click btCredits", "wait 1", "show", "click btClose", "wait 1", "click btRestore"));
		Assert.Contains("btMusic: label=Music: off", s[1]);
		Assert.Contains("btSound: label=Sound: off", s[1]);
		Assert.Contains("music: menu (stopped)  sound volume: 0", s[1]);
		Assert.Contains("CreditPopup(Clone): title=Credits", s[2]);
		Assert.Contains("Soomla: restore transactions", s[2]);
		string next = Support.PlayOn(prefs, "wait 1.5", "click btOptions", "wait 1", "show");
		Assert.Contains("btMusic: label=Music: off", next);
		Assert.Contains("music: menu (stopped)  sound volume: 0", next);
	}

	[Fact]
	public void Job04_HudButtons() {
		string[] s = Shows(Play(Worlds, "click btAchievements", "wait 1", "show", "click btBack", "wait 1", "click btCusto", "wait 1", "show",
			"key escape", "wait 1", "click btShop", "wait 1", "show"));
		Assert.Contains("topFolder: gold=0, ticket=0, numberOfPlatinumMedals=0/80, scoreTotal=0", s[1]);
		Assert.Contains("Achievement(Clone) x20", s[1]);
		Assert.Contains("pageNumber=1/4", s[2]);
		Assert.Contains("World1: worldName", s[3]);
		Assert.Contains("popup: PopupShop(Clone)", s[3]);
	}

	[Fact]
	public void Job05_ShopAnswersUnpaid() {
		string[] s = Shows(Play(Title, "click btOptions", "wait 1", "click btShop", "wait 1", "click btCoins1", "click btRemoveAds",
			"click btTapJoy", "click btClose", "wait 1", "show"));
		Assert.Contains("coins1: the market answered unpaid", s[0]);
		Assert.Contains("no_ads: the market answered unpaid", s[0]);
		Assert.Contains("Tapjoy: ShowOffers", s[0]);
		Assert.DoesNotContain("PopupShop", s[1]);
		Assert.Contains("gold: 0  tickets: 0", s[1]);
	}

	[Fact]
	public void Job05_PaidPurchaseGivesReward() {
		PlayerInfo player = PlayerInfo.Instance;
		int gold = player.getGold(), tickets = player.getTicket();
		StoreEventHandler handler = new StoreEventHandler();
		handler.onMarketPurchase(GoGoblinsAssets.GOLD_PACK_2);
		Assert.Equal(tickets + 10, player.getTicket());
		string log = Support.Capture(() => handler.onMarketPurchase(GoGoblinsAssets.NO_ADDS));
		Assert.Equal(gold + 200, player.getGold());
		Assert.Contains("MoPub: destroyBanner", log);
	}

	[Fact]
	public void Job06_OfferPointsBecomeGold() {
		int gold = PlayerInfo.Instance.getGold();
		string log = Support.Capture(() => new GameObject("StoreManager").AddComponent<StoreManager>().HandleTapPointsEarned(50));
		Assert.Equal(gold + 50, PlayerInfo.Instance.getGold());
		Assert.Contains("Tapjoy: ShowDefaultEarnedCurrencyAlert", log);
	}

	[Fact]
	public void Job07_WorldSelection() {
		string[] s = Shows(Play(Title, "click btArcade", "wait 1", "show", "click btOk", "wait 1", "drag -150 320 480", "wait 1", "show",
			"click World2", "wait 1", "show", "click btOk", "wait 1", "show", "click btClose", "wait 1", "click ButtonPrev", "wait 1",
			"click World1", "wait 1", "show"));
		Assert.Contains("popup: TutorialPopup(Clone)", s[1]);
		Assert.DoesNotContain("World3:", s[1]);
		Assert.Contains("World3:", s[2]);
		Assert.Contains("BuyWorldPopup(Clone): title=New world, description=Unlock this world / for gold?, price=500", s[3]);
		Assert.Contains("message=You need more gold!", s[4]);
		Assert.Contains("popup: PopupShop(Clone)", s[4]);
		Assert.Contains("Level(Clone): label=1", s[5]);
	}

	[Fact]
	public void Job08_LevelSelection() {
		string[] s = Shows(Play(Worlds, "click World1", "wait 1", "show", "click Level 2", "wait 1", "show", "click Level 1", "wait 1", "show"));
		Assert.Contains("label=2, lockSprite=locked", s[1]);
		Assert.DoesNotContain("label=1, lockSprite", s[1]);
		Assert.Contains("scene: TitleScene", s[2]);
		Assert.Contains("scene: World1Level1", s[3]);
	}

	[Fact]
	public void Job14_AchievementsScreen() {
		string[] s = Shows(Play(Worlds, "click btAchievements", "wait 1", "click Achievement 5", "wait 1", "show", "click btClose", "wait 1", "show"));
		Assert.Contains("Achievement(Clone) x20", s[1]);
		Assert.Contains("PopupAchievement(Clone): title=Famous goblins", s[1]);
		Assert.Contains("currentValue=0/3", s[1]);
		Assert.DoesNotContain("PopupAchievement", s[2]);
	}

	[Fact]
	public void Job15_HatsPagesAndBuying() {
		string[] s = Shows(Play(Worlds, "click btCusto", "wait 1", "click btNext", "wait 1", "show", "click btPrev", "wait 1",
			"click HatMenu 1", "wait 1", "show", "click btOk", "wait 1", "show"));
		Assert.Contains("pageNumber=2/4", s[1]);
		Assert.Contains("BuyHatPopup(Clone): title=New hat", s[2]);
		Assert.Contains("pageNumber=1/4", s[2]);
		Assert.Contains("message=You need more tickets!", s[3]);
	}

	[Fact]
	public void Job16_ThemeSelection() {
		string[] s = Shows(Play(Title, "load ThemeSelectionScene", "wait 1.5", "show", "click ButtonNext", "wait 1", "click Theme2", "wait 1", "show",
			"click btOk", "wait 1", "show"));
		Assert.Contains("titleTheme=Pirates", s[1]);
		Assert.Contains("goblins' hats: hat_00_00, hat_00_01, hat_00_02, hat_00_03, hat_00_04", s[1]);
		Assert.Contains("titleTheme=Knights", s[2]);
		Assert.Contains("BuyThemePopup(Clone): title=New hat, description=Unlock it / for a ticket?, price=200", s[2]);
		Assert.Contains("message=You need more gold!", s[3]);
		Assert.Contains("popup: PopupShop(Clone)", s[3]);
	}

	[Fact]
	public void Job17_MoreGames() {
		string o = Play(Title, "click btMoreGames", "wait 1", "click btPuzzleForge", "click btHungryCat", "click btGoblinsRush");
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.calralor.puzzleforge", o);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.calralor.hungrycat", o);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.goblinsrush", o);
	}

	[Fact]
	public void Job18_HighScores() {
		string prefs = Support.NewPrefs();	// the Scoreoid stand-in keeps its players beside the prefs file: 15 are there
		File.WriteAllLines(prefs + ".scoreoid", Enumerable.Range(1, 15).Select(i => "p" + i + "\t" + i * 100));
		string[] s = Shows(Support.PlayOn(prefs, "wait 1.5", "load HighScoreScene", "wait 1", "type p3", "wait 1", "show", "type Bob", "wait 1", "show",
			"click btNext", "wait 1", "show", "click btTop10", "wait 1", "click btMe", "wait 1", "show"));
		Assert.Contains("message=Username already taken", s[1]);
		Assert.Contains("NamePopup(Clone): title=Enter your name", s[1]);
		Assert.Contains("rankValue=16, totalRankValue=16, leagueName=Gold League", s[2]);
		Assert.Contains("HighScoreLine0: rankValue=1, nameValue=p15, scoreValue=1500", s[2]);
		Assert.Contains("HighScoreLine9: rankValue=16, nameValue=Bob, scoreValue=0", s[3]);
		Assert.Contains("HighScoreLine5: rankValue=16, nameValue=Bob", s[4]);
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);	// a port nobody listens on: the stand-in stopped
		probe.Start();
		string closed = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string o = Support.PlayAt(closed, Support.NewPrefs(), "wait 1.5", "load HighScoreScene", "wait 1", "type Bob", "wait 1", "show");
		Assert.Contains("NamePopup(Clone): title=Error, description=Connection refused", o);
	}

	[Fact]
	public void Job21_StoreCatalogue() {
		StoreController.Initialize(new GoGoblinsAssets());
		LocalStoreInfo.Init();
		Assert.Contains(GoGoblinsAssets.GOLD_PACK_3, LocalStoreInfo.VirtualCurrencyPacks);
		Assert.Contains(GoGoblinsAssets.NO_ADDS, LocalStoreInfo.NonConsumableItems);
		Assert.Contains(GoGoblinsAssets.GOLD_CURRENCY, LocalStoreInfo.VirtualCurrencies);
		PlayerInfo.Instance.addGold(7);
		LocalStoreInfo.UpdateBalances();
		Assert.Equal(PlayerInfo.Instance.getGold(), LocalStoreInfo.CurrencyBalance);
	}

	[Fact]
	public void Job22_MessagesOneAtATime() {
		string prefs = Support.NewPrefs();
		File.WriteAllLines(prefs + ".scoreoid", new[] { "p1\t100", "p2\t200" });
		string[] s = Shows(Support.PlayOn(prefs, "wait 1.5", "load HighScoreScene", "wait 1", "type p1", "type p2", "wait 0.5", "show",
			"wait 2.5", "show", "wait 2.5", "show"));
		Assert.Single(s[1].Split("message=Username already taken").Skip(1));
		Assert.Single(s[2].Split("message=Username already taken").Skip(1));
		Assert.DoesNotContain("message=", s[3]);
	}
}
