// Stands in for the Unity scenes World{w}Level{n} and TuesdayLevel{n} (not shipped): builds in code the
// objects, components, prefabs and field links that the level scripts (Game, GoblinLauncher, Goblin, Board,
// FXManager, CameraAdapter, the popups and the level elements) use, named as they look them up, with blank
// placeholder art. The level elements each level shows are in LevelElements.cs.
using System.Collections.Generic;
using UnityEngine;

public static class Levels {

	// Build indexes: World1Level1 = 2 ... World4Level20 = 81, TuesdayLevel1-4 = 82-85.
	public static void Register() {
		int index = 2;
		for(int w = 1; w <= 4; w++){
			for(int n = 1; n <= 20; n++){
				int world = w, level = n;
				Host.RegisterScene("World" + w + "Level" + n, index++, () => BuildLevel(world, level, false));
			}
		}
		for(int n = 1; n <= 4; n++){
			int level = n;
			Host.RegisterScene("TuesdayLevel" + n, index++, () => BuildLevel(0, level, true));
		}
	}

	// The launch line is x = 0: the launcher, the door above it and the kill zone below (their y).
	const float LauncherY = -330, DoorY = -240, KillY = -470;

	static void BuildLevel(int w, int n, bool tuesday) {
		Physics.gravity = new Vector3(0, -500, 0);
		// A scene opened directly (the `load` command, as Unity's editor can) is the level its name says.
		PlayerInfo info = PlayerInfo.Instance;
		if(tuesday){
			info.currentTuesdayLevel = n;
		}else if(info.currentTuesdayLevel > 0 || info.currentWorld != w || info.getCurrentLevelId() != n){
			info.currentTuesdayLevel = -1;
			info.currentWorld = w;
			info.setCurrentLevel((short)n);
		}

		GameObject cam = Build.Obj("Main Camera", null, 0, 0, -100, "MainCamera");
		cam.AddComponent<Camera>().orthographicSize = 480;
		Game game = cam.AddComponent<Game>();
		FXManager fx = cam.AddComponent<FXManager>();
		CameraAdapter adapter = cam.AddComponent<CameraAdapter>();
		Board board = cam.AddComponent<Board>();

		Build.Sprite(Build.Obj("Background", null, 0, 0, 10), 640, 960, "background").gameObject.AddComponent<Background>();

		Hud(game);
		Launcher(LevelElements.GoblinsLeft(n, tuesday));
		BoardParts(board);
		Popups(game);
		Effects(fx);
		CameraPrefabs(adapter);
		LevelElements.Place(w, n, tuesday);
	}

	// ---------- small helpers ----------

	public static exSprite Spr(string name, Transform parent, float x, float y, float z, float w, float h, params string[] names) {
		return Build.Sprite(Build.Obj(name, parent, x, y, z), w, h, names.Length > 0 ? names : new string[] { name });
	}

	public static ParticleSystem Particle(string name, Transform parent, float x, float y, float z) {
		return Build.Obj(name, parent, x, y, z).AddComponent<ParticleSystem>();
	}

	public static Button Btn(string name, Transform parent, float x, float y, float z, string label = null) {
		Button b = Build.Button<Button>(name, parent, x, y, z, 120, 50);
		b.GetComponent<BoxCollider>().isTrigger = true;	// tapped, never hit: goblins fly through it
		b.label = Build.Text(name + "Label", b.transform, x, y, z - 1, label ?? name);
		return b;
	}

	static IncrementalText Counter(string name, Transform parent, float x, float y, float z) {
		return Build.Text(name, parent, x, y, z, "0").gameObject.AddComponent<IncrementalText>();
	}

	static Transform Prefab(GameObject root) {
		return Build.Prefab(root).transform;
	}

	static exSpriteAnimClip Clip(string name, float length, bool loop) {
		exSpriteAnimClip c = new exSpriteAnimClip();
		c.name = name;
		c.length = length;
		c.loop = loop;
		return c;
	}

	public static exSpriteAnimation Anim(GameObject go, params string[] clipNames) {
		exSpriteAnimation a = go.AddComponent<exSpriteAnimation>();
		List<exSpriteAnimClip> clips = new List<exSpriteAnimClip>();
		foreach(string c in clipNames) clips.Add(Clip(c, 0.5f, false));
		a.animations = clips.ToArray();
		return a;
	}

	static AudioClip Sound(string name) {
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	// ---------- HUD ----------

	static void Hud(Game game) {
		game.scoreLabelText = Build.Text("scoreLabelText", null, -190, 450, -5, "score");
		game.scoreValueText = Counter("scoreValueText", null, -110, 450, -5);
		game.highscoreText = Build.Text("highscoreText", null, 10, 450, -5, "0");
		game.goldValueText = Counter("goldValueText", null, 150, 450, -5);
		game.bgJuice = Spr("bgJuice", null, -60, 410, -4, 300, 20);
		GameObject bar = Build.Obj("juiceValueBar", null, -60, 410, -5);
		bar.AddComponent<exSpriteBorder>().width = 10;
		Gauge gauge = bar.AddComponent<Gauge>();
		gauge.maxValue = 25;
		gauge.maxWidth = 300;
		game.juiceValueBar = gauge;
		game.juiceValueText = Build.Text("juiceValueText", null, 100, 410, -6, "0");
		game.miniMedalsScript = Medals("miniMedals", null, 200, 410, -5, true);
		Btn("btPause", null, -260, 450, -10, "pause");
		Btn("btShop", null, 260, 450, -10, "shop");
		Btn("btAddGoblin", null, -240, -420, -10, "+goblin 30");
	}

	static MiniMedals Medals(string name, Transform parent, float x, float y, float z, bool mini) {
		exSprite s = Spr(name, parent, x, y, z, 60, 60, "medal_0", "medal_1", "medal_2", "medal_3");
		Anim(s.gameObject, mini ? "MiniMedalsAnimation" : "MedalsAnimation");
		MiniMedals m = s.gameObject.AddComponent<MiniMedals>();
		m.mini = mini;
		return m;
	}

	// ---------- launcher, goblins ----------

	static void Launcher(int goblinsLeft) {
		GameObject launcher = Build.Obj("GoblinLauncherPrefab", null, 0, LauncherY, 0);
		Build.Sprite(launcher, 80, 100, "launcher");
		GoblinLauncher script = launcher.AddComponent<GoblinLauncher>();
		script.numberOfGoblinsLeft = goblinsLeft;
		script.numberOfGoblinsText = Build.Text("numberOfGoblinsText", launcher.transform, 70, LauncherY - 60, -5, "");
		script.goblinPrefab = MakeGoblin(false);
		// In front of the waiting goblin, so a press on it reaches the launcher first.
		Build.Box(Build.Obj("Propulsor", launcher.transform, 0, LauncherY - 10, -5), 100, 110, true);
		GameObject door = Build.Obj("doorTrigger", null, 0, DoorY, 0, "doorTrigger");
		Build.Sprite(door, 140, 20, "door");
		Build.Box(door, 140, 20, true);
	}

	static string[] hatNames;

	static Goblin MakeGoblin(bool display, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject g = Build.Obj(display ? "bestGoblin" : "goblin", parent, x, y, z, "goblin");
		Build.Sprite(g, 50, 50, "goblin");
		exSpriteAnimation anim = Anim(g, "shakeAnimation", "startAnimation", "eatAnimation", "hitAnimation_0", "hitAnimation_1",
			"hitAnimation_2", "electricAnimation", "lastEatAnimation", "superAnimation");
		anim.defaultAnimation = Clip("defaultAnimation", 1, true);
		List<exSpriteAnimClip> clips = new List<exSpriteAnimClip>(anim.animations);
		clips.Add(anim.defaultAnimation);
		anim.animations = clips.ToArray();
		AudioSource audio = g.AddComponent<AudioSource>();
		TrailRenderer trail = g.AddComponent<TrailRenderer>();
		if(!display){
			Rigidbody body = g.AddComponent<Rigidbody>();
			body.mass = 1;
			body.constraints = RigidbodyConstraints.FreezeAll;
			Build.Ball(g, 25);
		}
		Goblin goblin = g.AddComponent<Goblin>();
		goblin.isGhost = display;
		if(display) g.layer = 10;
		goblin.audio = audio;
		goblin.trail = trail;
		if(hatNames == null){
			hatNames = new string[100];
			for(int i = 0; i < 100; i++) hatNames[i] = "hat_" + (i / 5).ToString("00") + "_0" + (i % 5);
		}
		goblin.hat = Spr("hat", g.transform, x, y + 25, z - 1, 40, 20, hatNames);
		goblin.eatParticle = Particle("eatParticle", g.transform, x, y, z - 1).transform;
		goblin.furyParticle = Particle("furyParticle", g.transform, x, y, z - 1).transform;
		goblin.painParticle = Prefab(Particle("painParticle", null, 0, 0, -20).gameObject);
		goblin.deathParticle = Prefab(Particle("deathParticle", null, 0, 0, -20).gameObject);
		goblin.launchAudio = Sound("launch");
		goblin.cryAudio = new AudioClip[] { Sound("cry_0"), Sound("cry_1") };
		goblin.crunchAudio = Sound("crunch");
		goblin.superCrunchAudio = Sound("superCrunch");
		goblin.goodAudio = new AudioClip[] { Sound("good_0"), Sound("good_1") };
		goblin.oufAudio = new AudioClip[] { Sound("ouf") };
		goblin.lastFruitMissedAudio = Sound("lastFruitMissed");
		goblin.lastFruitZoneAudio = Sound("lastFruitZone");
		if(!display) Build.Prefab(g);
		return goblin;
	}

	// ---------- board (tilt), walls, kill zone ----------

	static void BoardParts(Board board) {
		exSprite dwarf = Spr("dwarf", null, 0, 0, -15, 200, 200);
		Build.Text("dwarfAlert", dwarf.transform, 0, 120, -16, "Hey! Stop shaking my machine!");
		board.dwarf = Prefab(dwarf.gameObject);
		board.hitBoardSprite = Prefab(Spr("hitBoardSprite", null, 0, 0, -25, 80, 80, "GFX_hit", "GFX_hit_forbidden").gameObject);
		Wall("WallLeft", -330, 0, 20, 960);
		Wall("WallRight", 330, 0, 20, 960);
		Wall("WallTop", 0, 490, 680, 20);
		Wall("KillZone", 0, KillY, 680, 20).tag = "kill";
	}

	public static GameObject Wall(string name, float x, float y, float w, float h, string tag = null) {
		GameObject wall = Build.Obj(name, null, x, y, 0, tag);
		Build.Sprite(wall, w, h, name);
		Build.Box(wall, w, h);
		return wall;
	}

	// ---------- Game's popups ----------

	static void Popups(Game game) {
		GameObject objective = Build.Obj("popupObjective", null, 0, 0, -25);
		ObjectivePopup op = objective.AddComponent<ObjectivePopup>();
		op.sprite = Build.Sprite(objective, 500, 300, "message_pain", "message_catchfruits");
		op.levelNumber = Build.Text("levelNumber", objective.transform, 0, -80, -26, "");
		game.popupObjective = Prefab(objective);

		GameObject over = Build.Obj("popupGameOver", null, 0, 0, -25);
		Build.Sprite(over, 560, 500, "popup_gameover");
		Build.Text("gameOverTitle", over.transform, 0, 150, -26, "game over");
		Btn("btAddGoblinGameOver", over.transform, -130, 20, -27, "+goblin 30");
		Btn("btAddSuperGoblin", over.transform, 130, 20, -27, "+super goblin 100");
		Btn("btRetry", over.transform, -130, -120, -27, "retry");
		Btn("btMenu", over.transform, 130, -120, -27, "menu");
		game.popupGameOver = Prefab(over);

		GameObject add = Build.Obj("popupAddGoblin", null, 0, 0, -30);
		Build.Sprite(add, 560, 400, "popup_addgoblin");
		Build.Text("addGoblinTitle", add.transform, 0, 120, -31, "fruits left! one more goblin?");
		Btn("btAddGoblinGameOver", add.transform, -130, 20, -32, "+goblin 30");
		Btn("btAddSuperGoblin", add.transform, 130, 20, -32, "+super goblin 100");
		Btn("btNoThanks", add.transform, 0, -100, -32, "no thanks");
		game.popupAddGoblin = Prefab(add);

		GameObject pause = Build.Obj("popupPause", null, 0, 0, -40);
		Build.Sprite(pause, 560, 400, "popup_pause");
		Build.Text("pauseTitle", pause.transform, 0, 120, -41, "pause");
		pause.AddComponent<PopupPause>().tips = Build.Text("tips", pause.transform, 0, 40, -41, "");
		Btn("btRetry", pause.transform, -130, -100, -42, "retry");
		Btn("btMenu", pause.transform, 130, -100, -42, "menu");
		game.popupPause = Prefab(pause);

		game.popupWin = WinPopup("popupWin", false);
		game.popupEndPain = WinPopup("popupEndPain", true);
	}

	// Made at (0, 0, -30); Game puts it at (0, 300, -30), so the content sits between y -250 and 150.
	static Transform WinPopup(string name, bool pain) {
		GameObject r = Build.Obj(name, null, 0, 0, -30);
		Build.Sprite(r, 560, 440, name);
		Transform t = r.transform;
		PopupWin p = r.AddComponent<PopupWin>();
		p.titleLevel = Build.Text("titleLevel", t, 0, 140, -31, pain ? "end of pain" : "level complete");
		p.score = Counter("score", t, 0, 100, -31);
		p.newHighScore = Build.Text("newHighScore", t, 150, 100, -31, "new highscore!");
		p.gold = Build.Text("gold", t, -150, 50, -31, "");
		p.ticketFont = Build.Text("ticketFont", t, 150, 50, -31, "+1 ticket");
		p.ticketSprite = Spr("ticketSprite", t, 110, 50, -31, 40, 30);
		p.vipCard = Spr("vipCard", t, -220, 50, -31, 60, 40);
		if(!pain){
			p.miniMedals = Medals("medals", t, 0, 50, -31, false);
			p.goblinName = Build.Text("goblinName", t, 60, -30, -31, "");
			p.goblinScore = Build.Text("goblinScore", t, 60, -70, -31, "");
			p.bestGoblin = MakeGoblin(true, t, -100, -50, -31);
		}
		Btn("btMenu", t, -160, -180, -32, "menu");
		Btn("btRetry", t, 0, -180, -32, "retry");
		Btn("btNext", t, 160, -180, -32, "next");
		return Prefab(r);
	}

	// ---------- FXManager's prefabs ----------

	static void Effects(FXManager fx) {
		fx.boingSprite = Prefab(Spr("boingSprite", null, 0, 0, -15, 80, 80).gameObject);
		fx.poufSprite = Prefab(Spr("poufSprite", null, 0, 0, -15, 80, 80).gameObject);
		fx.miamSprite = Spr("miamSprite", null, 0, 0, -15, 80, 40, "GFX_miam_00", "GFX_miam_01", "GFX_miam_02", "GFX_miam_03", "GFX_miam_04");
		Build.Prefab(fx.miamSprite.gameObject);
		fx.furyParticle = FxParticle("furyParticle");
		fx.catchLetterParticle = FxParticle("catchLetterParticle");
		fx.focusParticle = FxParticle("focusParticle");
		fx.tiltGoblinParticle = FxParticle("tiltGoblinParticle");
		fx.damageTxt = Prefab(Build.Text("damageTxt", null, 0, 0, -15, "").gameObject);
		fx.gameOver = Prefab(Spr("gameOver", null, 0, 0, -40, 400, 100, "message_medal", "message_great", "message_awesome", "message_perfect").gameObject);
		fx.victory1Particle = FxParticle("victory1Particle").transform;
		fx.victory2Particle = FxParticle("victory2Particle").transform;
	}

	static ParticleSystem FxParticle(string name) {
		ParticleSystem p = Particle(name, null, 0, 0, -10);
		Build.Prefab(p.gameObject);
		return p;
	}

	// ---------- CameraAdapter's prefabs: the shop and the messages ----------

	static void CameraPrefabs(CameraAdapter adapter) {
		GameObject shop = Build.Obj("ShopScene", null, 0, 0, -50);
		Build.Sprite(shop, 600, 800, "shop");
		ShopScene s = shop.AddComponent<ShopScene>();
		Btn("btCoins1", shop.transform, -150, 200, -51, "1 ticket");
		Btn("btCoins2", shop.transform, 0, 200, -51, "10 tickets");
		Btn("btCoins3", shop.transform, 150, 200, -51, "20 tickets");
		Btn("btVip", shop.transform, -150, 50, -51, "vip");
		Btn("btRemoveAds", shop.transform, 150, 50, -51, "no ads");
		Btn("btTapJoy", shop.transform, 0, -100, -51, "free gold");
		Btn("btClose", shop.transform, 0, -250, -51, "close");
		s.earn_twiceSprite = Spr("earn_twiceSprite", shop.transform, -150, 100, -51, 60, 30).transform;
		s.no_adsSprite = Spr("no_adsSprite", shop.transform, 150, 100, -51, 60, 30).transform;
		adapter.popupShop = Build.Prefab(shop).GetComponent<ShopScene>();

		adapter.informationMessage = Message<InformationMessage>("informationMessage");
		Build.Prefab(adapter.informationMessage.gameObject);
		AchievementMessage a = Message<AchievementMessage>("achievementMessage");
		string[] icons = new string[20];
		for(int i = 0; i < 20; i++) icons[i] = "achievement_" + (i + 1).ToString("00");
		a.icon = Spr("icon", a.transform, -200, 200, -46, 60, 60, icons);
		a.achievementName = Build.Text("achievementName", a.transform, 0, 210, -46, "");
		a.goldText = Build.Text("goldText", a.transform, 200, 190, -46, "");
		adapter.achievementMessagePrefab = a;
		Build.Prefab(a.gameObject);
		WorldOverMessage wo = Message<WorldOverMessage>("worldOverMessage");
		wo.worldIcon = Spr("worldIcon", wo.transform, -200, 200, -46, 60, 60, "machine_00", "machine_01", "machine_02", "machine_03");
		wo.message.text = "world complete! +2 tickets";
		adapter.worldOverMessage = wo;
		Build.Prefab(wo.gameObject);
	}

	// A message at y 200, the height it shows at; the caller adds its parts and makes it a prefab.
	static T Message<T>(string name) where T : InformationMessage {
		GameObject m = Build.Obj(name, null, 0, 200, -45);
		T msg = m.AddComponent<T>();
		msg.exBorder = m.AddComponent<exSpriteBorder>();
		msg.exBorder.width = 560;
		msg.message = Build.Text("message", m.transform, 0, 180, -46, "");
		return msg;
	}
}
