// Stands in for the Unity player on a phone: registers the scene builders, starts the Scoreoid stand-in, loads
// the splash, then plays typed commands (one a line from standard input) as touches, keys and waiting time,
// and at `quit` or the end of the input quits as Unity's player does (Host.Quit).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program {
	const string Usage = "commands: click NAME [LABEL|N] | press NAME | release | tap X Y | drag DX [X Y] | key escape | type TEXT | wait SECONDS | load SCENE | show | quit";

	public static int Main(string[] args) {
		Menus.Register();
		Levels.Register();
		if (Settings.ScoreoidAddress == null) {
			Scoreoid.ScoreoidServer server = new Scoreoid.ScoreoidServer(Settings.PrefsFile + ".scoreoid");
			server.Start();
			Settings.ScoreoidAddress = server.Address;
		}
		Application.LoadLevel(0);
		Host.Frame();
		string line;
		while (!Host.HasQuit && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (line == "quit") break;
			try {
				Command(line);
			} catch (Exception e) {
				Console.WriteLine(e is FormatException || e is IndexOutOfRangeException ? Usage : "Error: " + e.GetType().Name + ": " + e.Message);
			}
		}
		Host.Quit();
		return 0;
	}

	static void Command(string line) {
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
		string[] nums = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (verb) {
		case "click": case "press":
			Vector3? p = Locate(arg);
			if (p == null) { Console.WriteLine("no visible object named " + arg); return; }
			Host.Press(p.Value);
			Host.Frame();
			if (verb == "click") Release();
			return;
		case "release": Release(); return;
		case "tap":
			Host.Press(new Vector3(Num(nums[0]), Num(nums[1]), 0));
			Host.Frame();
			Release();
			return;
		case "drag":
			float dx = Num(nums[0]);	// from X Y when given, else from where the mouse is
			Vector3 m = nums.Length >= 3 ? new Vector3(Num(nums[1]), Num(nums[2]), 0) : Input.mousePosition;
			Host.Press(m);
			Host.Frame();
			for (float d = 0; Math.Abs(d) < Math.Abs(dx); ) {
				d += Math.Sign(dx) * Math.Min(10, Math.Abs(dx) - Math.Abs(d));
				Host.MoveMouse(m + new Vector3(d, 0, 0));
				Host.Frame();
			}
			Release();
			return;
		case "key":
			if (arg != "escape") break;
			Host.KeyDown(KeyCode.Escape);
			Host.Frame();
			return;
		case "type":
			Host.Type(arg);
			Host.Run(0.1f);
			return;
		case "wait": Host.Run(Num(arg)); return;
		case "load":
			CameraAdapter ca = Camera.main != null ? Camera.main.GetComponent<CameraAdapter>() : null;
			if (ca != null && Array.IndexOf(MenuScreens, arg) >= 0) ca.changeScene(arg);	// a menu screen of the title scene
			else Application.LoadLevel(arg);
			Host.Frame();
			return;
		case "show": Show(); return;
		}
		Console.WriteLine(Usage);
	}

	static readonly string[] MenuScreens = { "OptionsScene", "WorldSelectionScene", "LevelSelectionScene", "ThemesScene", "HighScoreScene", "MoreGamesScene", "AchievementsScene" };

	static float Num(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

	static void Release() {
		Host.Release();
		Host.Frame();
		Host.Run(0.5f);
	}

	static GameObject[] SceneObjects() { return (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject)); }

	static bool Visible(GameObject go) {
		Renderer r = go.GetComponent<Renderer>();
		return r == null || r.enabled;
	}

	static bool OnScreen(Vector3 w) {
		Vector3 c = Camera.main != null ? Camera.main.transform.position : Vector3.zero;
		return Math.Abs(w.x - c.x) <= Screen.width / 2 + 10 && Math.Abs(w.y - c.y) <= Screen.height / 2 + 10;
	}

	// The screen point of the topmost (smallest z) visible object of that name (or that name plus "(Clone)");
	// "NAME LABEL" picks among same-named buttons the one labelled LABEL, else "NAME N" the Nth in reading order.
	static Vector3? Locate(string arg) {
		string[] parts = arg.Split(' ');
		string name = parts[0], pick = parts.Length > 1 ? parts[1] : null;
		GameObject[] all = SceneObjects().Where(o => (o.name == name || o.name == name + "(Clone)") && Visible(o)).ToArray();
		IEnumerable<GameObject> found = all.OrderBy(o => OnScreen(o.transform.position) ? 0 : 1).ThenBy(o => o.transform.position.z);
		if (pick != null) {
			GameObject[] labelled = all.Where(o => o.GetComponent<Button>() != null && o.GetComponent<Button>().label != null && o.GetComponent<Button>().label.text == pick).ToArray();
			int n;
			found = labelled.Length > 0 || !int.TryParse(pick, out n) ? labelled
				: all.Where(o => OnScreen(o.transform.position)).OrderByDescending(o => Math.Round(o.transform.position.y)).ThenBy(o => o.transform.position.x).Skip(n - 1);
		}
		GameObject go = found.FirstOrDefault();
		if (go == null) return null;
		Vector3 c = Camera.main != null ? Camera.main.transform.position : Vector3.zero;
		Vector3 w = go.transform.position;
		// The world point is turned into a screen point at one world unit per pixel around the
		// camera position, with the camera's projection ignored, unlike Unity's
		// Camera.WorldToScreenPoint.
		return new Vector3(w.x - c.x + Screen.width / 2, w.y - c.y + Screen.height / 2, 0);
	}

	static readonly Type[] PopupTypes = { typeof(PopupConfirmation), typeof(ShopScene), typeof(PopupWin), typeof(PopupPause), typeof(PopupAchievement), typeof(ObjectivePopup) };

	static void Show() {
		Console.WriteLine("scene: " + Application.loadedLevelName);
		// Every visible text, those of one object (a tile, a popup, a row) on one line.
		exSpriteFont[] texts = UnityEngine.Object.FindObjectsOfType(typeof(exSpriteFont)).Cast<exSpriteFont>()
			.Where(f => Visible(f.gameObject) && f.enabled && OnScreen(f.transform.position) && !string.IsNullOrEmpty(f.text)).ToArray();
		for (int i = 0; i < texts.Length; ) {
			Transform owner = texts[i].transform.parent;
			List<string> parts = new List<string>();
			for (; i < texts.Length && texts[i].transform.parent == owner; i++)
				parts.Add(texts[i].name + "=" + texts[i].text.Replace("\n", " / "));
			Console.WriteLine("  " + (owner != null ? owner.name + ": " : "") + string.Join(", ", parts));
		}
		foreach (GameObject go in SceneObjects().Where(o => OnScreen(o.transform.position)
				&& (o.name.Contains("Popup") || o.name.Contains("popup") || PopupTypes.Any(t => o.GetComponent(t) != null))))
			Console.WriteLine("popup: " + go.name);
		Console.WriteLine("buttons: " + string.Join(", ", SceneObjects().Where(o => o.GetComponent<Collider>() != null && o.tag != "Untagged"
			&& Visible(o) && OnScreen(o.transform.position)).GroupBy(o => o.name).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
		Goblin[] goblins = UnityEngine.Object.FindObjectsOfType(typeof(Goblin)).Cast<Goblin>().Where(g => Visible(g.gameObject) && OnScreen(g.transform.position)).ToArray();
		if (goblins.Length > 0) Console.WriteLine("goblins' hats: " + string.Join(", ", goblins.Select(g => g.hat == null || g.hat.atlas == null ? "none" : g.hat.atlas.names[g.hat.index])));
		Console.WriteLine("gold: " + PlayerInfo.Instance.getGold() + "  tickets: " + PlayerInfo.Instance.getTicket());
		MusicManager mm = (MusicManager)UnityEngine.Object.FindObjectOfType(typeof(MusicManager));
		AudioSource a = mm != null ? mm.GetComponent<AudioSource>() : null;
		Console.WriteLine("music: " + (a == null || a.clip == null ? "none" : a.clip.name + (a.isPlaying ? " (playing)" : " (stopped)")) + "  sound volume: " + AudioListener.volume);
	}
}
