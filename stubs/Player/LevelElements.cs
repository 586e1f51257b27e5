// Stands in for the level layouts of the Unity scenes World{w}Level{n} and TuesdayLevel{n}: the fruits, the coin
// and the level elements in the goblins' path, from a small table rather than 84 hand-made scenes.
//
// The goblin leaves the launcher (0, -330) straight up, goes through the door (0, -240), the coin (0, -195), the
// bonus slots (0, -140) and (0, -80), the obstacle slot (0, 30) and reaches the fruits above. Round fruits stand a
// little off the launch line, so a bite sends the goblin aside, down to the kill zone; square fruits stand on it,
// so the goblin drops back on the one waiting in the launcher and bounces up for another bite.
//
// Level table (n = level number, the same in the four worlds; letters T U E S D A Y in the levels marked):
//  n  element                                       n  element
//  1  fruits and a coin only                        11 ObjectGenerator shooting rocks (PysicalObject) + letter S
//  2  ExtraLife bubble + letter T                   12 Brick (2 hits) on the launch line
//  3  SuperSlip bubble                              13 ExitDoor (closes at start: catchGoblin tween)
//  4  PotionClonage bubble                          14 Mine on the launch line + letter D
//  5  PotionGravity bubble + letter U               15 bounce pads either side of the launcher
//  6  PotionRebound bubble                          16 trampolines either side of the launcher
//  7  Portal pair (fruits above the exit portal)    17 freeze zone + freezeFruit (last-fruit) zone + letter A
//  8  GravityObject beside the line + letter E      18 LightningBox; 2 goblins, 7 bites (game over)
//  9  SwitchButton (hold) and a tappable Gate       19 SpikeCollider floors either side of the launcher
// 10  SwitchObject on the launch line               20 square fruits (bite loop, fury, 25 juice), a lemon
//                                                      out of the way (add-goblin popup) + letter Y
// TuesdayLevel1-4: no fruits (pain level): a LightningBox, a Mine on the launch line, bounce pads either side.
using System.Collections;
using UnityEngine;

public static class LevelElements {

	static readonly int[] letterLevels = { 2, 5, 8, 11, 14, 17, 20 };
	const string letters = "TUESDAY";

	// Goblins waiting behind the first one: level 18 has only one more, so its game over comes soon.
	public static int GoblinsLeft(int n, bool tuesday) {
		return tuesday ? 0 : n == 18 ? 1 : 4;
	}

	public static void Place(int w, int n, bool tuesday) {
		Coin(0, -195);
		if(tuesday){
			Lightning(0, -120);
			Mine(-15, 60);
			Bouncer(-140, -280);
			Bouncer(150, -280);
			return;
		}
		float column = 0;
		switch(n){
		case 2: Bubble("ExtraLife", 0, -140); break;
		case 3: Bubble("SuperSlip", 0, -140); break;
		case 4: Bubble("PotionClonage", 0, -140); break;
		case 5: Bubble("PotionGravity", 0, -140); break;
		case 6: Bubble("PotionRebound", 0, -140); break;
		case 7: Portals(); column = -200; break;
		case 8: Gravity(60, -20); break;
		case 9: Switches(); break;
		case 10: SwitchObj(0, 30); break;
		case 11: Generator(-290, 200); break;
		case 12: Brick(0, 30); break;
		case 13: Door(220, -100); break;
		case 14: Mine(0, 30); break;
		case 15: Bouncer(-200, -300); Bouncer(200, -300); break;
		case 16: Trampoline(-200, -330); Trampoline(200, -330); break;
		case 17: Zone("FreezeZone", "freeze", 0, -130, 200, 30); Zone("LastFruitZone", "freezeFruit", 0, 230, 260, 320); break;
		case 18: Lightning(0, -120); break;
		case 19: Spikes(-190, -440); Spikes(190, -440); break;
		}
		int letter = System.Array.IndexOf(letterLevels, n);
		if(letter >= 0) Letter(letters[letter].ToString(), 0, -80);
		if(n == 20){
			Fruit("cherry", 0, 40, 5, true);
			Fruit("banana", 0, 130, 10, true);
			Fruit("melon", 0, 220, 10, true);
			Build.Ball(Obj("Bumper", 20, 330, null, 40, 40), 20);	// sends the goblin aside once the column is eaten
			Fruit("lemon", -250, 420, 2, false);
		}else{
			int more = n == 18 ? 1 : 0;	// level 18: 7 bites for 2 goblins
			Fruit("apple", column - 20, 120, 1 + more, false);
			Fruit("pear", column + 20, 230, 2 + more, false);
			Fruit("plum", column - 20, 340, 1 + more, false);
		}
	}

	static GameObject Obj(string name, float x, float y, string tag, float w, float h) {
		GameObject go = Build.Obj(name, null, x, y, 0, tag);
		Build.Sprite(go, w, h, name);
		return go;
	}

	// A fruit of hp bites; its atlas holds the bitten looks Collectible asks for (name_0N).
	static void Fruit(string name, float x, float y, int hp, bool square) {
		string[] looks = new string[hp + 1];
		for(int i = 0; i <= hp; i++) looks[i] = name + "_0" + i;
		GameObject f = Build.Obj(name, null, x, y, 0, "fruit");
		Build.Sprite(f, 60, 60, looks);
		if(square) Build.Box(f, 60, 50); else Build.Ball(f, 30);
		Collectible c = f.AddComponent<Collectible>();
		c.hitPoint = hp;
		c.eatScore = 100;
		c.textureName = name;
	}

	static void Coin(float x, float y) {
		GameObject c = Obj("coin", x, y, "coin1", 30, 30);
		Build.Ball(c, 15, true);
		c.AddComponent<Collectible>();
	}

	static CollectibleInBubble Bubble(string name, float x, float y) {
		GameObject b = Obj(name, x, y, "collectible", 50, 50);
		Build.Ball(b, 25, true);
		return b.AddComponent<CollectibleInBubble>();
	}

	static void Letter(string letter, float x, float y) {
		GameObject b = Build.Obj("Letter", null, x, y, 0, "collectible");
		Build.Sprite(b, 50, 50, "collectible_t", "collectible_u", "collectible_e", "collectible_s", "collectible_d", "collectible_a", "collectible_y");
		Build.Ball(b, 25, true);
		LetterCollectible l = b.AddComponent<LetterCollectible>();
		l.letter = letter;
		l.particle = Build.Particle("letterParticle", b.transform, x, y, -1);
	}

	static void Portals() {
		Portal a = Obj("PortalIn", 0, -140, "portal", 60, 60).AddComponent<Portal>();
		Portal b = Obj("PortalOut", -200, -140, "portal", 60, 60).AddComponent<Portal>();
		Build.Ball(a.gameObject, 30, true);
		Build.Ball(b.gameObject, 30, true);
		a.exitPortal = b;
		b.exitPortal = a;
	}

	static void Gravity(float x, float y) {
		GameObject g = Obj("GravityWell", x, y, "gravity", 160, 160);
		Build.Ball(g, 80, true);
		g.AddComponent<GravityObject>().strenght = 200000;	// a pull of ~50 px/s every 0.1 s at 80 px (units are pixels here)
	}

	static iTweenEvent Tween(GameObject go, string name, string type, params object[] values) {
		iTweenEvent e = go.AddComponent<iTweenEvent>();
		e.tweenName = name;
		e.type = type;
		e.values = iTween.Hash(values);
		return e;
	}

	// An InteractiveObject: action 1 slides it aside to x, action 2 brings it back.
	static InteractiveObject Interactive(GameObject go, float x, bool onOff) {
		Tween(go, "twinAction1", "MoveTo", "x", x, "time", 0.5f);
		Tween(go, "twinAction2", "MoveTo", "x", go.transform.position.x, "time", 0.5f, "delay", 1f);
		InteractiveObject io = go.AddComponent<InteractiveObject>();
		io.isOnOff = onOff;
		return io;
	}

	// Holding the SwitchButton slides the Gate off the launch line; letting go brings it back a second later.
	// A tap on the Gate (tag interactive) slides it aside or back too.
	static void Switches() {
		// Its right end just off the launch line, so a goblin glances off it, aside.
		GameObject gate = Obj("Gate", -80, 30, "interactive", 140, 20);
		Build.Box(gate, 140, 20);
		Interactive(gate, -220, false);
		GameObject button = Obj("SwitchButton", -230, -330, null, 80, 60);
		Build.Box(button, 80, 60, true);
		Build.Anim(button, "ButtonSwitchAnimation");
		SwitchButton sb = button.AddComponent<SwitchButton>();
		sb.targets = new Transform[] { gate.transform };
	}

	// A goblin leaving the SwitchObject toggles its targets: here the switch itself slides off the launch line.
	static void SwitchObj(float x, float y) {
		GameObject s = Obj("SwitchObject", x, y, null, 100, 20);
		Build.Box(s, 100, 20);
		Build.Anim(s, "SwitchAnimation");
		Interactive(s, -200, false);
		s.AddComponent<SwitchObject>().targets = new Transform[] { s.transform };
	}

	static void Generator(float x, float y) {
		GameObject rock = Obj("Rock", 0, 0, null, 30, 30);
		Build.Ball(rock, 15);
		Rigidbody body = rock.AddComponent<Rigidbody>();
		body.mass = 1;
		body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		rock.AddComponent<PysicalObject>();
		Build.Prefab(rock);
		ObjectGenerator g = Obj("ObjectGenerator", x, y, null, 40, 40).AddComponent<ObjectGenerator>();
		g.generatedObject = rock.transform;
		g.frequency = 2;
		g.xDirection1 = 20000;
		g.yDirection1 = 10000;
		g.lifeDuration = 3;
	}

	static void Brick(float x, float y) {
		GameObject b = Obj("Brick", x, y, null, 120, 30);
		Build.Box(b, 120, 30);
		b.AddComponent<Brick>().hitPoint = 2;
	}

	static void Door(float x, float y) {
		GameObject d = Obj("ExitDoor", x, y, null, 80, 100);
		Build.Anim(d, "doorOpenAnimation");
		Tween(d, "catchGoblin", "PunchScale", "amount", new Vector3(0.3f, 0.3f, 0), "time", 0.5f);
		ExitDoor door = d.AddComponent<ExitDoor>();
		door.isActivated = false;
	}

	static void Mine(float x, float y) {
		GameObject m = Obj("Mine", x, y, "bounce", 50, 50);
		Build.Ball(m, 25);
		m.AddComponent<ParticleSystem>();
		m.AddComponent<AudioSource>();
	}

	static void Bouncer(float x, float y) {
		GameObject b = Obj("Bouncer", x, y, "bounce", 80, 80);
		Build.Ball(b, 40);
		b.AddComponent<AudioSource>();
	}

	static void Trampoline(float x, float y) {
		GameObject t = Obj("Trampoline", x, y, null, 140, 40);
		GameObject bed = Build.Obj("TrampolineBed", t.transform, x, y + 10, 0, "trempoline");
		Build.Box(bed, 140, 20);
	}

	static void Zone(string name, string tag, float x, float y, float w, float h) {
		Build.Box(Obj(name, x, y, tag, w, h), w, h, true);
	}

	static void Lightning(float x, float y) {
		Zone("LightningBox", "pain", x, y, 160, 40);
	}

	static void Spikes(float x, float y) {
		Build.Box(Obj("SpikeCollider", x, y, null, 220, 20), 220, 20);
	}
}
