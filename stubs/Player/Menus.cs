// Stands in for the Unity scene files SplashScene, TitleScene and ThemeSelectionScene: builders that make, in
// code, the objects, components, prefabs and field links the menu scripts use, with blank placeholder art.
// Layout: screen 640x960 centred on (0,0); menus at z 0, the HUD at z -5, popups at z -25 and nearer.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using static Build;

public static class Menus {
	public static readonly string[] Hats = Enumerable.Range(0, 100).Select(i => "hat_" + (i / 5).ToString("00") + "_0" + i % 5).ToArray();
	static readonly string[] Ranks = Enumerable.Range(1, 5).Select(i => "rank_" + i).ToArray();
	static readonly string[] Icons = Enumerable.Range(1, 20).Select(i => "achievement_" + i.ToString("00")).ToArray();
	static readonly string[] Letters = { "T", "U", "E", "S", "D", "A", "Y" };

	public static void Register() {
		Host.RegisterScene("SplashScene", 0, Splash);
		Host.RegisterScene("TitleScene", 1, Title);
		Host.RegisterScene("ThemeSelectionScene", 90, ThemeSelection);
	}

	// ---- small builders ----

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	// A confirmation popup prefab (title, description, price, gold sprite) with the given buttons on a row.
	static PopupConfirmation Confirm(string name, string titleKey, string descKey, params string[] buttons) {
		GameObject root = Obj(name, null, 0, 0, -25);
		Sprite(root, 520, 420, "popup");
		Box(root, 520, 420);	// the popup's panel catches taps meant for what lies under it
		Transform t = root.transform;
		PopupConfirmation p = Add<PopupConfirmation>(root);
		p.title = titleKey != null ? Key("title", t, 0, 150, -26, titleKey) : Text("title", t, 0, 150, -26, "");
		p.description = descKey != null ? Key("description", t, 0, 60, -26, descKey) : Text("description", t, 0, 60, -26, "");
		p.price = Text("price", t, -20, -20, -26, "0");
		p.goldSprite = Pic("goldSprite", t, 40, -20, -26, 30, 30, "gold");
		for (int i = 0; i < buttons.Length; i++)
			Btn(buttons[i], t, buttons[i] == "btClose" ? 210 : -80 + 170 * i, buttons[i] == "btClose" ? 180 : -130, -26, buttons[i] == "btClose" ? 60 : 150);
		return Prefab(p);
	}

	// A message prefab (a text on a border) at y 200, the height it shows at; CameraAdapter slides it in from x -1000.
	static T Message<T>(string name) where T : InformationMessage {
		T m = Add<T>(Obj(name, null, 0, 200, -45));
		m.exBorder = Add<exSpriteBorder>(m.gameObject);
		m.exBorder.width = 560;
		m.message = Text("message", m.transform, 0, 180, -46, "");
		return m;
	}

	static Carroussel Carousel(Transform parent, Transform[] elements) {
		Carroussel c = Add<Carroussel>(Obj("Carroussel", parent, 0, 0, 0));
		c.elements = elements;
		foreach (Transform e in elements) e.parent = c.transform;
		return c;
	}

	// ---- scenes ----

	static void Splash() {
		SplashScene s = Add<SplashScene>(Obj("SplashScene", null, 0, 0));
		// The language file is read from disk beside the program when the splash scene is built.
		// In Unity, the scene would instead link an imported TextAsset.
		s.languageEnglish = new TextAsset(File.ReadAllText(AppContext.BaseDirectory + "Languages/english.xml"));
		MusicManager m = Add<MusicManager>(Obj("MusicManager", null, 0, 0));
		// These clips, like those in Levels.Sound, are bare objects that carry only a name and no
		// audio data, unlike the imported clips a Unity scene would link.
		m.musicMenuClip = new AudioClip { name = "menu" };
		m.musicInGameClip = Enumerable.Range(1, 4).Select(i => new AudioClip { name = "world" + i }).ToArray();
		m.musicSuperGoblinClip = new AudioClip { name = "super" };
		Add<StoreManager>(Obj("StoreManager", null, 0, 0));
		MainCamera(false);
	}

	static void Title() {
		CameraAdapter ca = MainCamera(true);
		ca.hudButtons = Hud();
		TitleScreen(false);
	}

	// "Main Camera" (tag MainCamera, orthographic 480 at z -100); with menus, the CameraAdapter and its prefabs.
	static CameraAdapter MainCamera(bool menus) {
		GameObject go = Obj("Main Camera", null, 0, 0, -100, "MainCamera");
		Camera cam = Add<Camera>(go);
		cam.orthographicSize = 480;
		if (!menus) return null;
		CameraAdapter ca = Add<CameraAdapter>(go);
		GameObject bg = Obj("Background", null, 0, 0, 10);
		Sprite(bg, Screen.width, Screen.height, "background");
		ca.background = Add<Background>(bg);
		CameraPrefabs(ca, "PopupShop");
		ca.confirmationPopup = Confirm("ConfirmationPopup", null, null, "btOk", "btClose");
		ca.tutorialPopup = Confirm("TutorialPopup", "tutorial_title", "tutorial_desc", "btOk");
		ca.tutorialPopup.price.text = "";
		ca.titleScene = TitleScreen(true);
		ca.optionsScene = Options();
		ca.worldScene = WorldSelection();
		ca.levelScene = LevelSelection();
		ca.achievementScene = AchievementsScreen();
		ca.themeScene = HatSelection();
		ca.highScoreScene = HighScores();
		ca.moreGamesScene = MoreGames();
		return ca;
	}

	// The shop and the message prefabs a CameraAdapter instantiates, in the menus and in the levels (the shop is
	// "PopupShop" in the menus, "ShopScene" in the levels). All the shop's colliders are triggers: in a level, the
	// plain physics ignores z, so a solid panel would bounce the goblins; taps still hit it.
	public static void CameraPrefabs(CameraAdapter ca, string shopName) {
		ca.popupShop = Shop(shopName);
		ca.informationMessage = Prefab(Message<InformationMessage>("informationMessage"));
		AchievementMessage am = Message<AchievementMessage>("achievementMessage");
		am.icon = Pic("icon", am.transform, -200, 200, -46, 60, 60, Icons);
		am.achievementName = Text("achievementName", am.transform, 0, 210, -46, "");
		am.goldText = Text("goldText", am.transform, 200, 190, -46, "");
		ca.achievementMessagePrefab = Prefab(am);
		WorldOverMessage wo = Message<WorldOverMessage>("worldOverMessage");
		wo.message.text = "world complete! +2 tickets";
		wo.worldIcon = Pic("worldIcon", wo.transform, -200, 200, -46, 60, 60, Enumerable.Range(0, 4).Select(i => "machine_0" + i).ToArray());
		ca.worldOverMessage = Prefab(wo);
	}

	static ShopScene Shop(string name) {
		GameObject root = Obj(name, null, 0, 0, -25);
		Sprite(root, 560, 700, "popup");
		Box(root, 560, 700, true);
		ShopScene s = Add<ShopScene>(root);
		Key("title", root.transform, 0, 300, -26, "shop");
		string[] names = { "btCoins1", "btCoins2", "btCoins3", "btVip", "btRemoveAds", "btTapJoy" };
		for (int i = 0; i < names.Length; i++) Btn(names[i], root.transform, -60, 220 - 80 * i, -26, 240, 60);
		s.earn_twiceSprite = Pic("earn_twiceSprite", root.transform, 150, 220 - 80 * 3, -26, 60, 60, "earn_twice").transform;
		s.no_adsSprite = Pic("no_adsSprite", root.transform, 150, 220 - 80 * 4, -26, 60, 60, "no_ads").transform;
		Btn("btClose", root.transform, 240, 310, -26, 60, 60);
		return Prefab(s);
	}

	// "HUDButton": gold, tickets, platinum medals and total score on top; btAchievements, btCusto, btShop, btBack below.
	static HudButtons Hud() {
		GameObject root = Obj("HUDButton", null, 0, 0, -5);
		HudButtons h = Add<HudButtons>(root);
		h.topFolder = Obj("topFolder", root.transform, 0, 0, -5).transform;
		h.gold = Add<IncrementalText>(Text("gold", h.topFolder, -240, 450, -5, "0").gameObject);
		h.ticket = Add<IncrementalText>(Text("ticket", h.topFolder, -100, 450, -5, "0").gameObject);
		h.numberOfPlatinumMedals = Text("numberOfPlatinumMedals", h.topFolder, 60, 450, -5, "0/80");
		h.scoreTotal = Text("scoreTotal", h.topFolder, 220, 450, -5, "0");
		h.bottomFolder = Obj("bottomFolder", root.transform, 0, -430, -5).transform;
		Button[] b = new[] { "btAchievements", "btCusto", "btShop", "btBack" }.Select((n, i) => Btn(n, h.bottomFolder, -240 + 160 * i, -350, -5, 140, 60, "")).ToArray();
		h.achievementButton = b[0]; h.custoButton = b[1]; h.shopButton = b[2]; h.backButton = b[3];
		return h;
	}

	// "TitleScreen": the title menu (a scene object in TitleScene and the prefab CameraAdapter.titleScene).
	static TitleScenes TitleScreen(bool prefab) {
		GameObject root = Obj("TitleScreen", null, 0, 0, 0);
		TitleScenes t = Add<TitleScenes>(root);
		Key("title", root.transform, 0, 400, 0, "title");
		t.rankImage = Pic("rankImage", root.transform, -60, 340, 0, 60, 60, Ranks);
		t.rankValue = Add<IncrementalText>(Text("rankValue", root.transform, 40, 340, 0, "").gameObject);
		// btArcade sits above where the centred world tile (y -200..200) appears, so its release does not open a world.
		Button[] b = new[] { "btArcade", "btPremium", "btOptions", "btHighScore", "btMoreGames" }.Select((n, i) => Btn(n, root.transform, 0, 250 - 100 * i, 0, 260, 70)).ToArray();
		t.buttonPremium = b[1]; t.buttonMoreGames = b[4];
		t.premiumPopup = Confirm("PremiumPopup", "premium_title", "premium_desc", "btPremiumOk", "btClose");
		t.premiumPopup.price.text = "";
		return prefab ? Prefab(t) : t;
	}

	static OptionsScenes Options() {
		GameObject root = Obj("OptionsScene", null, 0, 0, 0);
		OptionsScenes o = Add<OptionsScenes>(root);
		Key("title", root.transform, 0, 330, 0, "options");
		o.musicButton = Btn("btMusic", root.transform, 0, 200, 0, 260, 70, "");
		o.soundButton = Btn("btSound", root.transform, 0, 100, 0, 260, 70, "");
		o.musicButton.label.text = LanguageManager.Instance.getString("music_on");
		o.soundButton.label.text = LanguageManager.Instance.getString("sound_on");
		o.musicButton.isToggle = o.soundButton.isToggle = true;
		Btn("btCredits", root.transform, 0, 0, 0, 260, 70);
		Btn("btRestore", root.transform, 0, -100, 0, 260, 70);
		o.creditPopup = Confirm("CreditPopup", "credits", "credits_text", "btClose");
		o.creditPopup.price.text = "";
		return Prefab(o);
	}

	// "WorldSelectionScene": a carousel of the four world tiles (tag world), ButtonNext, ButtonPrev and a buy popup.
	static WorldSelectionScene WorldSelection() {
		GameObject root = Obj("WorldSelectionScene", null, 0, 0, 0);
		WorldSelectionScene w = Add<WorldSelectionScene>(root);
		w.carroussel = Carousel(root.transform, Enumerable.Range(1, 4).Select(i => WorldTile(i).transform).ToArray());
		w.lightHalo = Pic("lightHalo", root.transform, 0, 0, 5, 400, 400, "light_halo").transform;
		Btn("ButtonNext", root.transform, 240, -260, 0, 100, 80, "");
		Btn("ButtonPrev", root.transform, -240, -260, 0, 100, 80, "");
		w.buyPopup = Confirm("BuyWorldPopup", null, null, "btOk", "btClose");
		return Prefab(w);
	}

	static World WorldTile(int id) {
		float x = (id - 1) * 250;
		World w = Btn<Button>("World" + id, null, x, 0, 0, 300, 400, "").gameObject.AddComponent<World>();
		w.tag = "world";
		w.id = id;
		w.GetComponent<exSprite>().color = new Color(0.5f, 0.5f, 0.5f);
		Transform t = w.transform;
		Text("worldName", t, x, 170, -1, "World " + id);
		exSpriteFont[] medals = new[] { "bronzeMedal", "silverMedal", "goldMedal", "platinumMedal" }.Select((n, i) => Text(n, t, x - 105 + 70 * i, -100, -1, "0")).ToArray();
		w.bronzeMedal = medals[0]; w.silverMedal = medals[1]; w.goldMedal = medals[2]; w.platinumMedal = medals[3];
		w.score = Text("score", t, x, -140, -1, "0");
		w.price = Text("price", t, x - 20, 0, -1, new[] { "0", "500", "1000", "2000" }[id - 1]);
		Pic("priceGold", w.price.transform, x + 40, 0, -1, 30, 30, "gold");
		LetterCollectible[] letters = Letters.Select((l, i) => {
			LetterCollectible c = Add<LetterCollectible>(Obj("letter" + l, t, x - 120 + 40 * i, 120, -1));
			Sprite(c.gameObject, 30, 30, "collectible_t", "collectible_u", "collectible_e", "collectible_s", "collectible_d", "collectible_a", "collectible_y");
			c.letter = l;
			Add<exSpriteFont>(c.gameObject).text = l;	// shares the sprite's renderer: shown while the letter is
			c.particle = Particle("particle", c.transform, x - 120 + 40 * i, 120, -1);
			return c;
		}).ToArray();
		w.letterT = letters[0]; w.letterU = letters[1]; w.letterE = letters[2]; w.letterS = letters[3];
		w.letterD = letters[4]; w.letterA = letters[5]; w.letterY = letters[6];
		w.tuesdayButton = Btn("tuesdayButton" + id, t, x, -180, -2, 160, 30, "");
		w.unlockParticle = Particle("unlockParticle", t, x, 0, -1);
		return w;
	}

	// "LevelSelectionScene": LevelSelectionScene with the Level tile prefab (tag level) and the rate-it popup.
	static LevelSelectionScene LevelSelection() {
		GameObject root = Obj("LevelSelectionScene", null, 0, 0, 0);
		LevelSelectionScene s = Add<LevelSelectionScene>(root);
		Level l = Btn<Level>("Level", null, 0, 0, 0, 70, 100, "");	// LevelSelectionScene lays tiles out from x -2 + w/2 rightwards
		l.tag = "level";
		l.letter = Text("letter", l.transform, 20, -35, -1, "");
		l.lockSprite = Pic("lockSprite", l.transform, 0, 0, -1, 40, 40, "lock");
		Add<exSpriteFont>(l.lockSprite.gameObject).text = "locked";
		l.medals = Add<MiniMedals>(Pic("medals", l.transform, -20, -35, -1, 25, 25, "medals").gameObject);
		l.medals.mini = false;
		Anim(l.medals.gameObject, "MedalsAnimation", "MiniMedalsAnimation");
		s.LevelPrefab = Prefab(l);
		s.rateItPopup = Confirm("RateItPopup", "rate_it_title", "rate_it_desc", "btRateIt", "btClose");
		s.rateItPopup.price.text = "";
		return Prefab(s);
	}

	// "AchievementsScene": 20 AchivementsView tiles with gauges and the PopupAchievement detail (parked at x -900).
	static AchievementsScenes AchievementsScreen() {
		GameObject root = Obj("AchievementsScene", null, 0, 0, 0);
		AchievementsScenes s = Add<AchievementsScenes>(root);
		AchivementsView v = Btn<AchivementsView>("Achievement", null, 0, 0, 0, 100, 100, "");
		v.icon = Pic("icon", v.transform, 0, 10, -1, 70, 70, Icons);
		v.bgGauge = Pic("bgGauge", v.transform, 0, -40, -1, 84, 12, "gauge_bg");
		GameObject g = Obj("gauge", v.transform, 0, -40, -2);
		Add<exSpriteBorder>(g).width = 4;
		v.gauge = Add<Gauge>(g);
		v.gauge.maxWidth = 80; v.gauge.maxValue = 100;
		s.achievementView = Prefab(v);
		GameObject p = Obj("PopupAchievement", null, -900, 0, -25);
		Sprite(p, 520, 420, "popup");
		Box(p, 520, 420);
		PopupAchievement pa = Add<PopupAchievement>(p);
		pa.title = Text("title", p.transform, -900, 150, -26, "");
		pa.description = Text("description", p.transform, -900, 60, -26, "");
		pa.currentValue = Text("currentValue", p.transform, -900, -20, -26, "");
		pa.goldValue = Text("goldValue", p.transform, -900, -80, -26, "");
		pa.icon = Pic("icon", p.transform, -1100, 150, -26, 70, 70, Icons);
		Btn("btClose", p.transform, -690, 180, -26, 60, 60);
		s.achievementPopup = Prefab(pa);
		return Prefab(s);
	}

	// "HatSelectionScreen": 25 "HatMenu" Hat tiles a page, btNext, btPrev, the page number and the equipped count.
	static HatSelectionScene HatSelection() {
		GameObject root = Obj("HatSelectionScreen", null, 0, 0, 0);
		HatSelectionScene s = Add<HatSelectionScene>(root);
		Hat h = Btn<Hat>("HatMenu", null, 0, 0, 0, 80, 80, "");
		h.hatSprite = Pic("hatSprite", h.transform, 0, 0, -1, 60, 60, Hats);
		h.lockSprite = Pic("lockSprite", h.transform, 25, -25, -1, 20, 20, "lock");
		h.equipedSprite = Pic("equipedSprite", h.transform, -25, -25, -1, 20, 20, "equiped");
		s.hatPrefab = Prefab(h);
		Btn("btPrev", root.transform, -220, 300, 0, 100, 60);
		Btn("btNext", root.transform, 220, 300, 0, 100, 60);
		s.pageNumber = Text("pageNumber", root.transform, 0, 300, 0, "1/4");
		Key("hatsTitle", root.transform, -60, 370, 0, "equiped");
		s.hatEquiped = Text("hatEquiped", root.transform, 60, 370, 0, "0");
		s.buyPopup = Confirm("BuyHatPopup", null, null, "btOk", "btClose");
		return Prefab(s);
	}

	// "HighScoreScene": rank, league, ten HighScoreLine rows, btPrev, btTop10, btMe, btNext and the name popup.
	static HighscoresScenes HighScores() {
		GameObject root = Obj("HighScoreScene", null, 0, 0, 0);
		Transform t = root.transform;
		HighscoresScenes s = Add<HighscoresScenes>(root);
		s.rankImage = Pic("rankImage", t, -270, 390, 0, 50, 50, Ranks);
		s.rankValue = Text("rankValue", t, -170, 390, 0, "0");
		s.totalRankValue = Text("totalRankValue", t, -60, 390, 0, "0");
		s.leagueName = Text("leagueName", t, 140, 390, 0, "");
		s.highScoreLines = Enumerable.Range(0, 10).Select(i => {
			HighScoreLine l = Add<HighScoreLine>(Obj("HighScoreLine" + i, t, 0, 320 - 55 * i, 0));
			l.rankValue = Text("rankValue", l.transform, -240, 320 - 55 * i, 0, "");
			l.nameValue = Text("nameValue", l.transform, -60, 320 - 55 * i, 0, "");
			l.scoreValue = Text("scoreValue", l.transform, 180, 320 - 55 * i, 0, "");
			return l;
		}).ToArray();
		string[] names = { "btPrev", "btTop10", "btMe", "btNext" };
		for (int i = 0; i < 4; i++) Btn(names[i], t, -240 + 160 * i, -260, 0, 140, 60);
		s.namePopup = Confirm("NamePopup", null, null, "btClose");
		return Prefab(s);
	}

	static MoreGamesScene MoreGames() {
		GameObject root = Obj("MoreGamesScene", null, 0, 0, 0);
		MoreGamesScene s = Add<MoreGamesScene>(root);
		Key("title", root.transform, 0, 330, 0, "more_games");
		string[] names = { "btPuzzleForge", "btHungryCat", "btGoblinsRush" };
		for (int i = 0; i < 3; i++) Btn(names[i], root.transform, 0, 150 - 150 * i, 0, 300, 100);
		return Prefab(s);
	}

	// ThemeSelectionScene: a carousel of the 20 hat themes, five goblins (tag goblin) wearing the hats, the HUD,
	// a SwitchButton (tag interactive) driving a trapdoor, ButtonNext, ButtonPrev and a buy popup.
	static void ThemeSelection() {
		CameraAdapter ca = MainCamera(true);
		ca.hudButtons = Hud();
		GameObject root = Obj("ThemeSelectionScene", null, 0, 0, 0);
		Transform t = root.transform;
		ThemeSelectionScene s = Add<ThemeSelectionScene>(root);
		s.titleTheme = Text("titleTheme", t, 0, 380, 0, "");
		s.carroussel = Carousel(t, Enumerable.Range(0, 20).Select(i => {
			Themes th = Btn<Themes>("Theme" + i, null, i * 250, 200, 0, 300, 200, "");
			Sprite(th.gameObject, 300, 200, "button_succes", "button_mission");
			th.hats = Enumerable.Range(0, 5).Select(j => Pic("hat" + j, th.transform, i * 250 - 100 + 50 * j, 230, -1, 40, 40, Hats)).ToArray();
			th.priceSprite = Text("priceSprite", th.transform, i * 250 - 20, 150, -1, (i * 100).ToString());
			th.goldSprite = Pic("goldSprite", th.transform, i * 250 + 40, 150, -1, 30, 30, "gold");
			return th.transform;
		}).ToArray());
		Btn("ButtonNext", t, 240, 40, 0, 100, 80, "");
		Btn("ButtonPrev", t, -240, 40, 0, 100, 80, "");
		for (int i = 0; i < 5; i++) Levels.MakeGoblin(true, t, -200 + 100 * i, -120).name = "Goblin";	// display goblins, as bestGoblin
		GameObject trap = Obj("Trapdoor", t, 0, -180, 0);
		Sprite(trap, 560, 20, "trapdoor");
		Add<InteractiveObject>(trap);
		foreach (string n in new[] { "twinAction1", "twinAction2" }) {
			iTweenEvent e = Add<iTweenEvent>(trap);
			e.tweenName = n; e.type = "RotateTo";
			e.values = iTween.Hash("z", n == "twinAction1" ? -30f : 30f, "time", 0.3f);
		}
		GameObject sw = Obj("SwitchButton", t, 0, -260, 0, "interactive");
		Sprite(sw, 80, 40, "switch");
		Box(sw, 80, 40);
		Anim(sw, "ButtonSwitchAnimation");
		Add<SwitchButton>(sw).targets = new[] { trap.transform };
		s.buyPopup = Confirm("BuyThemePopup", null, null, "btOk", "btClose");
	}
}
