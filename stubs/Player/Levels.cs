// Stands in for the Unity scenes World{w}Level{n} and TuesdayLevel{n} (not shipped): builds in code the
// objects, components, prefabs and field links that the level scripts (Game, GoblinLauncher, Goblin, Board,
// FXManager, CameraAdapter, the popups and the level elements) use, named as they look them up, with blank
// placeholder art. The level elements each level shows are in LevelElements.cs; the shop and the messages
// are the menus' (Menus.CameraPrefabs).
using UnityEngine;
using static Build;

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
		// Unity's default gravity is (0, -9.81, 0), in metres. These levels are laid out in screen
		// pixels on a 640x960 screen, so gravity is set to -500 here to suit that scale.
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

		GameObject cam = Obj("Main Camera", null, 0, 0, -100, "MainCamera");
		cam.AddComponent<Camera>().orthographicSize = 480;
		Game game = cam.AddComponent<Game>();
		FXManager fx = cam.AddComponent<FXManager>();
		CameraAdapter adapter = cam.AddComponent<CameraAdapter>();
		Board board = cam.AddComponent<Board>();

		Sprite(Obj("Background", null, 0, 0, 10), Screen.width, Screen.height, "background").gameObject.AddComponent<Background>();

		Hud(game);
		Launcher(LevelElements.GoblinsLeft(n, tuesday));
		BoardParts(board);
		Popups(game);
		Effects(fx);
		Menus.CameraPrefabs(adapter, "ShopScene");
		LevelElements.Place(w, n, tuesday);
	}

	// ---------- small helpers ----------

	static IncrementalText Counter(string name, Transform parent, float x, float y, float z) {
		return Text(name, parent, x, y, z, "0").gameObject.AddComponent<IncrementalText>();
	}

	static AudioClip Sound(string name) {
		// Unity's AudioClip has no public constructor; clips come from imported assets or
		// AudioClip.Create. This clip carries only its name and holds no sample data.
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	// ---------- HUD ----------

	static void Hud(Game game) {
		game.scoreLabelText = Text("scoreLabelText", null, -190, 450, -5, "score");
		game.scoreValueText = Counter("scoreValueText", null, -110, 450, -5);
		game.highscoreText = Text("highscoreText", null, 10, 450, -5, "0");
		game.goldValueText = Counter("goldValueText", null, 150, 450, -5);
		game.bgJuice = Pic("bgJuice", null, -60, 410, -4, 300, 20);
		GameObject bar = Obj("juiceValueBar", null, -60, 410, -5);
		bar.AddComponent<exSpriteBorder>().width = 10;
		Gauge gauge = bar.AddComponent<Gauge>();
		gauge.maxValue = 25;
		gauge.maxWidth = 300;
		game.juiceValueBar = gauge;
		game.juiceValueText = Text("juiceValueText", null, 100, 410, -6, "0");
		game.miniMedalsScript = Medals("miniMedals", null, 200, 410, -5, true);
		Btn("btPause", null, -260, 450, -10, 120, 50, "pause");
		Btn("btShop", null, 260, 450, -10, 120, 50, "shop");
		Btn("btAddGoblin", null, -240, -420, -10, 120, 50, "+goblin 30");
	}

	static MiniMedals Medals(string name, Transform parent, float x, float y, float z, bool mini) {
		exSprite s = Pic(name, parent, x, y, z, 60, 60, "medal_0", "medal_1", "medal_2", "medal_3");
		Anim(s.gameObject, mini ? "MiniMedalsAnimation" : "MedalsAnimation");
		MiniMedals m = s.gameObject.AddComponent<MiniMedals>();
		m.mini = mini;
		return m;
	}

	// ---------- launcher, goblins ----------

	static void Launcher(int goblinsLeft) {
		GameObject launcher = Obj("GoblinLauncherPrefab", null, 0, LauncherY, 0);
		Sprite(launcher, 80, 100, "launcher");
		GoblinLauncher script = launcher.AddComponent<GoblinLauncher>();
		script.numberOfGoblinsLeft = goblinsLeft;
		script.numberOfGoblinsText = Text("numberOfGoblinsText", launcher.transform, 70, LauncherY - 60, -5, "");
		script.goblinPrefab = MakeGoblin(false);
		// In front of the waiting goblin, so a press on it reaches the launcher first.
		Box(Obj("Propulsor", launcher.transform, 0, LauncherY - 10, -5), 100, 110, true);
		GameObject door = Obj("doorTrigger", null, 0, DoorY, 0, "doorTrigger");
		Sprite(door, 140, 20, "door");
		Box(door, 140, 20, true);
	}

	// The launcher's goblin prefab (a body and a ball), or a display goblin (a ghost, no body: the win popup's
	// bestGoblin, the theme screen's goblins).
	public static Goblin MakeGoblin(bool display, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject g = Obj(display ? "bestGoblin" : "goblin", parent, x, y, z, "goblin");
		Sprite(g, 50, 50, "goblin");
		Anim(g, "defaultAnimation", "shakeAnimation", "startAnimation", "eatAnimation", "hitAnimation_0", "hitAnimation_1",
			"hitAnimation_2", "electricAnimation", "lastEatAnimation", "superAnimation");
		AudioSource audio = g.AddComponent<AudioSource>();
		TrailRenderer trail = g.AddComponent<TrailRenderer>();
		if(!display){
			Rigidbody body = g.AddComponent<Rigidbody>();
			body.mass = 1;
			body.constraints = RigidbodyConstraints.FreezeAll;
			Ball(g, 25);
		}
		Goblin goblin = g.AddComponent<Goblin>();
		goblin.isGhost = display;
		if(display) g.layer = 10;
		goblin.audio = audio;
		goblin.trail = trail;
		goblin.hat = Pic("hat", g.transform, x, y + 25, z - 1, 40, 20, Menus.Hats);
		goblin.eatParticle = Particle("eatParticle", g.transform, x, y, z - 1).transform;
		goblin.furyParticle = Particle("furyParticle", g.transform, x, y, z - 1).transform;
		goblin.painParticle = Prefab(Particle("painParticle", null, 0, 0, -20).transform);
		goblin.deathParticle = Prefab(Particle("deathParticle", null, 0, 0, -20).transform);
		goblin.launchAudio = Sound("launch");
		goblin.cryAudio = new AudioClip[] { Sound("cry_0"), Sound("cry_1") };
		goblin.crunchAudio = Sound("crunch");
		goblin.superCrunchAudio = Sound("superCrunch");
		goblin.goodAudio = new AudioClip[] { Sound("good_0"), Sound("good_1") };
		goblin.oufAudio = new AudioClip[] { Sound("ouf") };
		goblin.lastFruitMissedAudio = Sound("lastFruitMissed");
		goblin.lastFruitZoneAudio = Sound("lastFruitZone");
		return display ? goblin : Prefab(goblin);
	}

	// ---------- board (tilt), walls, kill zone ----------

	static void BoardParts(Board board) {
		exSprite dwarf = Pic("dwarf", null, 0, 0, -15, 200, 200);
		Text("dwarfAlert", dwarf.transform, 0, 120, -16, "Hey! Stop shaking my machine!");
		board.dwarf = Prefab(dwarf.transform);
		board.hitBoardSprite = Prefab(Pic("hitBoardSprite", null, 0, 0, -25, 80, 80, "GFX_hit", "GFX_hit_forbidden").transform);
		Wall("WallLeft", -330, 0, 20, 960);
		Wall("WallRight", 330, 0, 20, 960);
		Wall("WallTop", 0, 490, 680, 20);
		Wall("KillZone", 0, KillY, 680, 20).tag = "kill";
	}

	public static GameObject Wall(string name, float x, float y, float w, float h, string tag = null) {
		GameObject wall = Obj(name, null, x, y, 0, tag);
		Sprite(wall, w, h, name);
		Box(wall, w, h);
		return wall;
	}

	// ---------- Game's popups ----------

	static void Popups(Game game) {
		GameObject objective = Obj("popupObjective", null, 0, 0, -25);
		ObjectivePopup op = objective.AddComponent<ObjectivePopup>();
		op.sprite = Sprite(objective, 500, 300, "message_pain", "message_catchfruits");
		op.levelNumber = Text("levelNumber", objective.transform, 0, -80, -26, "");
		game.popupObjective = Prefab(objective.transform);

		GameObject over = Obj("popupGameOver", null, 0, 0, -25);
		Sprite(over, 560, 500, "popup_gameover");
		Text("gameOverTitle", over.transform, 0, 150, -26, "game over");
		Btn("btAddGoblinGameOver", over.transform, -130, 20, -27, 120, 50, "+goblin 30");
		Btn("btAddSuperGoblin", over.transform, 130, 20, -27, 120, 50, "+super goblin 100");
		Btn("btRetry", over.transform, -130, -120, -27, 120, 50, "retry");
		Btn("btMenu", over.transform, 130, -120, -27, 120, 50, "menu");
		game.popupGameOver = Prefab(over.transform);

		GameObject add = Obj("popupAddGoblin", null, 0, 0, -30);
		Sprite(add, 560, 400, "popup_addgoblin");
		Text("addGoblinTitle", add.transform, 0, 120, -31, "fruits left! one more goblin?");
		Btn("btAddGoblinGameOver", add.transform, -130, 20, -32, 120, 50, "+goblin 30");
		Btn("btAddSuperGoblin", add.transform, 130, 20, -32, 120, 50, "+super goblin 100");
		Btn("btNoThanks", add.transform, 0, -100, -32, 120, 50, "no thanks");
		game.popupAddGoblin = Prefab(add.transform);

		GameObject pause = Obj("popupPause", null, 0, 0, -40);
		Sprite(pause, 560, 400, "popup_pause");
		Text("pauseTitle", pause.transform, 0, 120, -41, "pause");
		pause.AddComponent<PopupPause>().tips = Text("tips", pause.transform, 0, 40, -41, "");
		Btn("btRetry", pause.transform, -130, -100, -42, 120, 50, "retry");
		Btn("btMenu", pause.transform, 130, -100, -42, 120, 50, "menu");
		game.popupPause = Prefab(pause.transform);

		game.popupWin = WinPopup("popupWin", false);
		game.popupEndPain = WinPopup("popupEndPain", true);
	}

	// Made at (0, 0, -30); Game puts it at (0, 300, -30), so the content sits between y -250 and 150.
	static Transform WinPopup(string name, bool pain) {
		GameObject r = Obj(name, null, 0, 0, -30);
		Sprite(r, 560, 440, name);
		Transform t = r.transform;
		PopupWin p = r.AddComponent<PopupWin>();
		p.titleLevel = Text("titleLevel", t, 0, 140, -31, pain ? "end of pain" : "level complete");
		p.score = Counter("score", t, 0, 100, -31);
		p.newHighScore = Text("newHighScore", t, 150, 100, -31, "new highscore!");
		p.gold = Text("gold", t, -150, 50, -31, "");
		p.ticketFont = Text("ticketFont", t, 150, 50, -31, "+1 ticket");
		p.ticketSprite = Pic("ticketSprite", t, 110, 50, -31, 40, 30);
		p.vipCard = Pic("vipCard", t, -220, 50, -31, 60, 40);
		if(!pain){
			p.miniMedals = Medals("medals", t, 0, 50, -31, false);
			p.goblinName = Text("goblinName", t, 60, -30, -31, "");
			p.goblinScore = Text("goblinScore", t, 60, -70, -31, "");
			p.bestGoblin = MakeGoblin(true, t, -100, -50, -31);
		}
		Btn("btMenu", t, -160, -180, -32, 120, 50, "menu");
		Btn("btRetry", t, 0, -180, -32, 120, 50, "retry");
		Btn("btNext", t, 160, -180, -32, 120, 50, "next");
		return Prefab(r.transform);
	}

	// ---------- FXManager's prefabs ----------

	static void Effects(FXManager fx) {
		fx.boingSprite = Prefab(Pic("boingSprite", null, 0, 0, -15, 80, 80).transform);
		fx.poufSprite = Prefab(Pic("poufSprite", null, 0, 0, -15, 80, 80).transform);
		fx.miamSprite = Prefab(Pic("miamSprite", null, 0, 0, -15, 80, 40, "GFX_miam_00", "GFX_miam_01", "GFX_miam_02", "GFX_miam_03", "GFX_miam_04"));
		fx.furyParticle = FxParticle("furyParticle");
		fx.catchLetterParticle = FxParticle("catchLetterParticle");
		fx.focusParticle = FxParticle("focusParticle");
		fx.tiltGoblinParticle = FxParticle("tiltGoblinParticle");
		fx.damageTxt = Prefab(Text("damageTxt", null, 0, 0, -15, "").transform);
		fx.gameOver = Prefab(Pic("gameOver", null, 0, 0, -40, 400, 100, "message_medal", "message_great", "message_awesome", "message_perfect").transform);
		fx.victory1Particle = FxParticle("victory1Particle").transform;
		fx.victory2Particle = FxParticle("victory2Particle").transform;
	}

	static ParticleSystem FxParticle(string name) {
		return Prefab(Particle(name, null, 0, 0, -10));
	}
}
