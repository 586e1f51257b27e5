/*
 * Stand-in for the iTween plug-in (iTween and iTweenEvent). Each tween is an iTween component added
 * to the tweened object: it runs in Update on scaled time after its delay (linear ease, exact end
 * value), stops with its object, and sends "oncomplete" when a non-looping tween ends. As in
 * iTween, a new tween of the same kind on the same object stops the older one when they differ.
 */
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	// All run-time state: a clone of a tweened object gets no tween.
	[System.NonSerialized] Hashtable args;	// lower-case keys, numbers as float
	[System.NonSerialized] string method;	// the kind of tween, a From turned into its To
	[System.NonSerialized] int prop;	// 0 position (world), 1 localScale, 2 euler angles
	[System.NonSerialized] int mode;	// 0 to, 1 add/by, 2 punch
	[System.NonSerialized] string loop;	// none, loop, pingpong
	[System.NonSerialized] float time, delay, clock;
	[System.NonSerialized] bool started, dead;
	[System.NonSerialized] Vector3 start, end, mask, moved;	// end: target (to) or amount (add, punch); mask: axes driven; moved: offset applied so far

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "MoveTo"); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "MoveFrom"); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, "MoveAdd"); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "MoveBy"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "ScaleTo"); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "ScaleFrom"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "RotateTo"); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, "RotateFrom"); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, "RotateAdd"); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "PunchScale"); }
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, args, "PunchPosition"); }

	internal const string Methods = " MoveTo MoveFrom MoveAdd MoveBy ScaleTo ScaleFrom RotateTo RotateFrom RotateAdd PunchScale PunchPosition ";

	internal static iTween Launch(GameObject target, Hashtable given, string method) {
		Hashtable a = new Hashtable();
		if(given != null) foreach(DictionaryEntry e in given) {
			object v = e.Value;
			if(v is int || v is double || v is long) v = System.Convert.ToSingle(v);
			a[e.Key.ToString().ToLowerInvariant()] = v;
		}
		int prop = method.StartsWith("Scale") || method == "PunchScale" ? 1 : method.StartsWith("Rotate") ? 2 : 0;
		if(method.EndsWith("From")) {
			// Jump to the given values now and tween back to the current ones.
			Vector3 now = Get(target.transform, prop);
			Set(target.transform, prop, Given(a, Key(prop), now));
			a[Key(prop)] = now;
			method = method.Replace("From", "To");
		}
		iTween t = target.AddComponent<iTween>();
		t.args = a;
		t.method = method;
		t.prop = prop;
		t.mode = method.EndsWith("To") ? 0 : method.StartsWith("Punch") ? 2 : 1;
		t.time = a["time"] is float ? (float)a["time"] : 1f;
		t.delay = a["delay"] is float ? (float)a["delay"] : 0f;
		t.loop = a["looptype"] == null ? "none" : a["looptype"].ToString().ToLowerInvariant();
		return t;
	}

	void Update() {
		if(args == null) { Destroy(this); return; }
		if(dead) return;
		clock += Time.deltaTime;
		if(clock < delay) return;
		if(!started) {
			Begin();
			if(dead) return;
		}
		float p = time > 0 ? (clock - delay) / time : 1f;
		if(loop == "loop") p = p % 1f;
		else if(loop == "pingpong") { p = p % 2f; if(p > 1f) p = 2f - p; }
		else if(p >= 1f) {
			Apply(1f);
			Dispose();
			if(args["oncomplete"] != null) {
				GameObject to = args["oncompletetarget"] as GameObject;
				(to != null ? to : gameObject).SendMessage(args["oncomplete"].ToString());
			}
			return;
		}
		Apply(p);
	}

	void Begin() {
		foreach(iTween other in gameObject.GetComponents<iTween>()) {
			if(other == this || !other.started || other.dead || other.method != method) continue;
			if(Same(other.args, args)) { Dispose(); return; }
			other.Dispose();
		}
		string key = mode == 0 ? Key(prop) : "amount";
		start = Get(transform, prop);
		end = Given(args, key, mode == 0 ? start : Vector3.zero);
		bool all = args[key] is Vector3;
		mask = new Vector3(all || args["x"] is float ? 1 : 0, all || args["y"] is float ? 1 : 0, all || args["z"] is float ? 1 : 0);
		if(prop == 2 && mode == 0) start = new Vector3(Near(start.x, end.x), Near(start.y, end.y), Near(start.z, end.z));
		started = true;
	}

	void Apply(float p) {
		Vector3 d;
		if(mode == 0) d = p >= 1f ? end : start + (end - start) * p;
		else if(mode == 1) d = start + end * p;
		else d = p >= 1f ? start : start + end * Mathf.Sin(p * Mathf.PI);
		if(prop == 0 && mode != 0) {
			// As iTween's Translate: moves by the change since the last frame, so a child follows its parent.
			Vector3 offset = d - start;
			transform.position += new Vector3((offset.x - moved.x) * mask.x, (offset.y - moved.y) * mask.y, (offset.z - moved.z) * mask.z);
			moved = offset;
			return;
		}
		// Only the driven axes change; position and scale keep what other tweens do to the rest.
		Vector3 v = prop == 2 ? start : Get(transform, prop);
		if(mask.x > 0) v.x = d.x;
		if(mask.y > 0) v.y = d.y;
		if(mask.z > 0) v.z = d.z;
		Set(transform, prop, v);
	}

	internal void Dispose() {
		if(dead) return;
		dead = true;
		Destroy(this);
	}

	static string Key(int prop) { return prop == 0 ? "position" : prop == 1 ? "scale" : "rotation"; }

	static Vector3 Get(Transform t, int prop) { return prop == 0 ? t.position : prop == 1 ? t.localScale : t.eulerAngles; }

	static void Set(Transform t, int prop, Vector3 v) {
		if(prop == 0) t.position = v;
		else if(prop == 1) t.localScale = v;
		else t.rotation = Quaternion.Euler(v.x, v.y, v.z);
	}

	// The Vector3 under key, else v with the x, y, z keys given.
	static Vector3 Given(Hashtable a, string key, Vector3 v) {
		if(a[key] is Vector3) return (Vector3)a[key];
		if(a["x"] is float) v.x = (float)a["x"];
		if(a["y"] is float) v.y = (float)a["y"];
		if(a["z"] is float) v.z = (float)a["z"];
		return v;
	}

	// angle a moved by whole turns to within half a turn of b (the short way round)
	static float Near(float a, float b) {
		while(a - b > 180f) a -= 360f;
		while(b - a > 180f) a += 360f;
		return a;
	}

	static bool Same(Hashtable a, Hashtable b) {
		if(a.Count != b.Count) return false;
		foreach(DictionaryEntry e in a)
			if(!b.ContainsKey(e.Key) || !object.Equals(e.Value, b[e.Key])) return false;
		return true;
	}
}

// One named tween on an object, set by the player: type is the iTween method, values its arguments.
public class iTweenEvent : MonoBehaviour {
	public string tweenName = "";
	public string type = "MoveTo";
	public Hashtable values = new Hashtable();
	[System.NonSerialized] iTween running;

	public static iTweenEvent GetEvent(GameObject obj, string name) {
		foreach(iTweenEvent e in obj.GetComponents<iTweenEvent>())
			if(e.tweenName == name) return e;
		Debug.LogError("iTweenEvent: no event named " + name + " on " + obj.name);
		return null;
	}

	public void Play() {
		Stop();
		if(iTween.Methods.Contains(" " + type + " ")) running = iTween.Launch(gameObject, values, type);
		else Debug.LogError("iTweenEvent " + tweenName + ": unknown tween type " + type);
	}

	public void Stop() {
		if(running != null) running.Dispose();
		running = null;
	}
}
