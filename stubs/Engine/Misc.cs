/*
 * Stand-in for the rest of UnityEngine that the game calls: Time, Input, Screen, Camera,
 * Application, PlayerPrefs (kept in the file Settings.PrefsFile), Debug (prints), and components
 * that only keep their state here because nothing is drawn or heard: Renderer, TrailRenderer,
 * AudioSource, AudioClip, AudioListener, ParticleSystem, TextAsset, TouchScreenKeyboard.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public enum KeyCode { Escape = 27 }
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { English = 10, French = 14 }
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public enum TouchScreenKeyboardType { Default }

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		internal static float fixedTime;
	}

	public static class Input {
		public static Vector3 mousePosition { get; internal set; }
		internal static bool down, up;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && down; }
		public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && up; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
	}

	public struct Resolution {
		public int width, height;
	}

	public static class Screen {
		/// <summary>
		/// The screen is always 640 by 960 whatever the device, where Unity reports the real
		/// screen.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public class Camera : Behaviour {
		/// <summary>
		/// Starts at 480 (960 / 2 in integer division), unlike Unity's default of 5, so one world
		/// unit matches one screen pixel in ScreenPointToRay until a scene sets it.
		/// </summary>
		public float orthographicSize = Screen.height / 2;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main {
			get {
				// Any camera tagged MainCamera counts, even a disabled one, where Unity's
				// Camera.main takes only enabled cameras.
				foreach (Camera c in (Camera[])FindObjectsOfType(typeof(Camera))) if (c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// Orthographic: the world point under the screen point, at the camera's z, looking along +z.
		public Ray ScreenPointToRay(Vector3 point) {
			float unit = orthographicSize / (Screen.height / 2f);
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + (point.x - Screen.width / 2f) * unit, p.y + (point.y - Screen.height / 2f) * unit, p.z), Vector3.forward);
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		public static RuntimePlatform platform { get { return Settings.Platform; } }
		public static SystemLanguage systemLanguage { get { return Settings.Language; } }

		public static void LoadLevel(string name) { Host.levelToLoad = name; }
		public static void LoadLevel(int index) { Host.levelToLoad = Host.SceneName(index) ?? index.ToString(); }
		/// <summary>
		/// Only marks the run as ended, so Host.Run stops before its next frame; unlike Unity's
		/// player, no OnApplicationQuit is sent and the preferences are not saved unless Host.Quit
		/// is called.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); Host.HasQuit = true; }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values() {
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (File.Exists(Settings.PrefsFile))
				foreach (string line in File.ReadAllLines(Settings.PrefsFile)) {
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
				}
			return values;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			string v;
			int i;
			return Values().TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) {
			string v;
			return Values().TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetInt(string key, int value) { Values()[key] = value.ToString(); }
		public static void SetString(string key, string value) { Values()[key] = value; }

		public static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> v in Values()) lines.Add(v.Key + "\t" + v.Value.Replace("\n", "\\n"));
			File.WriteAllLines(Settings.PrefsFile, lines);
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public class Renderer : Component {
		public bool enabled = true;
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer {
		public float time = 1, startWidth = 1, endWidth;
	}

	public class AudioClip : Object { }

	public static class AudioListener {
		public static float volume = 1;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float pitch = 1;
		public AudioRolloffMode rolloffMode;
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}

	public class ParticleSystem : Component {
		public float duration = 1, startLifetime = 1;
		public bool enableEmission = true;
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class TextAsset : Object {
		string content;
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}

	public class TouchScreenKeyboard {
		internal static TouchScreenKeyboard last;
		public string text;
		public bool done;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) {
			Debug.Log("TouchScreenKeyboard.Open \"" + textPlaceholder + "\"");
			last = new TouchScreenKeyboard { text = text };
			return last;
		}
	}

	public static class AndroidJNI {
		public static int AttachCurrentThread() { return 0; }
	}
}
