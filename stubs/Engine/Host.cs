/*
 * Not part of Unity: the host side of the engine stand-in, which the player (stubs/Player) and the
 * tests drive. It keeps the scene's objects, registers the scene builders that stand in for Unity's
 * scene files, runs frames on simulated time (Start, FixedUpdate with the plain physics, Update,
 * coroutines, Invoke, Destroy, LoadLevel), and feeds the input a touch screen would give.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		/// <summary>
		/// Each Frame moves simulated time by this fixed 0.02 s times Time.timeScale, where Unity
		/// uses real time that varies from frame to frame. At timeScale 1, with the default
		/// fixedDeltaTime of 0.02, every frame runs one FixedUpdate and physics step; at timeScale
		/// 0.5 only every second frame does.
		/// </summary>
		public const float FrameTime = 0.02f;

		static List<GameObject> scene = new List<GameObject>();
		static Dictionary<string, KeyValuePair<int, Action>> scenes = new Dictionary<string, KeyValuePair<int, Action>>();
		static Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>> invokes = new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>>();
		internal static bool building;
		internal static string levelToLoad;
		internal static int frameCount;

		public static bool HasQuit { get; internal set; }

		public static void RegisterScene(string name, int index, Action build) {
			scenes[name] = new KeyValuePair<int, Action>(index, build);
		}

		internal static string SceneName(int index) {
			foreach (KeyValuePair<string, KeyValuePair<int, Action>> s in scenes) if (s.Value.Key == index) return s.Key;
			return null;
		}

		// Takes root and its children out of the scene: a prefab has no lifecycle and is never found.
		public static void MakePrefab(GameObject root) {
			root.prefab = true;
			scene.Remove(root);
			foreach (Transform child in root.transform.children) MakePrefab(child.gameObject);
		}

		public static void Press(Vector3 screenPoint) { Input.mousePosition = screenPoint; Input.down = true; }
		public static void MoveMouse(Vector3 screenPoint) { Input.mousePosition = screenPoint; }
		public static void Release() { Input.up = true; }
		public static void KeyDown(KeyCode key) { Input.keys.Add(key); }
		public static void Type(string text) {
			if (TouchScreenKeyboard.last == null) return;
			TouchScreenKeyboard.last.text = text;
			TouchScreenKeyboard.last.done = true;
		}

		public static void Run(float seconds) {
			for (int i = 0; i < Math.Round(seconds / FrameTime) && !HasQuit; i++) Frame();
		}

		public static void Frame() {
			frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			float frameTime = Time.time;
			RunStarts();
			while (Time.fixedTime + Time.fixedDeltaTime <= frameTime + 1e-5f) {
				Time.fixedTime += Time.fixedDeltaTime;
				Time.time = Time.fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour b in Behaviours()) if (b.enabled && !b.destroyed) Call(b, "FixedUpdate", null);
				Physics.Simulate(Time.fixedDeltaTime);
				RunStarts();
			}
			Time.time = frameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			foreach (MonoBehaviour b in Behaviours()) if (b.enabled && !b.destroyed) Call(b, "Update", null);
			foreach (Coroutine c in coroutines.ToArray()) if (!c.done && Ready(c)) Step(c);
			coroutines.RemoveAll(c => c.done);
			foreach (var invoke in invokes.ToArray()) {
				if (invoke.Value.Value > Time.time) continue;
				invokes.Remove(invoke);
				if (invoke.Key && !Call(invoke.Key, invoke.Value.Key, null))
					Debug.LogError("Trying to Invoke method: " + invoke.Key.GetType().Name + "." + invoke.Value.Key + " couldn't be called.");
			}
			Input.down = Input.up = false;
			Input.keys.Clear();
			foreach (var d in destroyQueue.ToArray()) {
				if (d.Value > Time.time) continue;
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			if (levelToLoad != null) Load();
		}

		static void RunStarts() {
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started || !b.awoken || !b.enabled || b.destroyed) continue;
				b.started = true;
				Call(b, "Start", null);
			}
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components) if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
			return all;
		}

		static void Load() {
			string name = levelToLoad;
			levelToLoad = null;
			KeyValuePair<int, Action> level;
			if (!scenes.TryGetValue(name, out level)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in scene.ToArray()) if (go.transform.parent == null && !go.kept) DestroyNow(go);
			Application.loadedLevelName = name;
			Application.loadedLevel = level.Key;
			building = true;
			try { level.Value(); } finally { building = false; }
			foreach (GameObject go in scene.ToArray()) AwakeAll(go);
		}

		// Ends the run as Unity's player does when it quits: OnApplicationQuit to every script, the
		// preferences written, then every object destroyed (OnDisable, OnDestroy).
		public static void Quit() {
			foreach (MonoBehaviour b in Behaviours()) if (!b.destroyed) Call(b, "OnApplicationQuit", null);
			PlayerPrefs.Save();
			foreach (GameObject go in scene.ToArray()) if (go.transform.parent == null) DestroyNow(go);
		}

		internal static GameObject[] Scene() {
			return scene.FindAll(go => !go.destroyed).ToArray();
		}
		internal static void Add(GameObject go) { scene.Add(go); }
		internal static bool Contains(GameObject go) { return scene.Contains(go); }

		internal static void AwakeAll(GameObject go) {
			if (building) return;
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) Awake((MonoBehaviour)c);
		}
		internal static void Awake(MonoBehaviour b) {
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake", null);
		}

		internal static void DestroyNow(Object obj) {
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) Disable((MonoBehaviour)c);
				foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) Call((MonoBehaviour)c, "OnDestroy", null);
				foreach (Component c in go.components) c.destroyed = true;
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				scene.Remove(go);
				go.destroyed = true;
				return;
			}
			Component component = (Component)obj;
			if (component is Transform) return;
			if (component is MonoBehaviour) { Disable((MonoBehaviour)component); Call((MonoBehaviour)component, "OnDestroy", null); }
			component.gameObject.components.Remove(component);
			component.destroyed = true;
		}

		// An enabled script that has had Awake gets OnDisable before it goes.
		static void Disable(MonoBehaviour b) {
			if (b.enabled && b.awoken) Call(b, "OnDisable", null);
		}

		// Calls the message on the most derived class that declares a method of that name.
		internal static bool Call(MonoBehaviour b, string name, object arg) {
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return false;
			try {
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + b.GetType().Name + "." + name + ")\n" + e.InnerException.StackTrace);
			}
			return true;
		}

		static MethodInfo Find(Type type, string name) {
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			methods[key] = found;
			return found;
		}

		static bool Ready(Coroutine c) {
			if (!c.owner || !c.owner.gameObject) { c.done = true; return false; }
			WWW www = c.waitingFor as WWW;
			if (www != null) return www.isDone;
			return frameCount >= c.resumeFrame && Time.time >= c.resumeTime - 1e-5f;
		}

		// Runs the coroutine to its next yield and records what it waits for.
		internal static void Step(Coroutine c) {
			c.waitingFor = null;
			c.resumeTime = 0;
			c.resumeFrame = frameCount + 1;
			while (c.stack.Count > 0) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) {
					Debug.LogError(e.GetType().Name + ": " + e.Message + " (coroutine of " + c.owner.GetType().Name + ")\n" + e.StackTrace);
					more = false;
					c.stack.Clear();
				}
				if (!more) { if (c.stack.Count > 0) c.stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator) { c.stack.Push((IEnumerator)current); continue; }
				if (current is WaitForSeconds) c.resumeTime = Time.time + ((WaitForSeconds)current).seconds;
				else c.waitingFor = current;
				return;
			}
			c.done = true;
		}
	}
}
