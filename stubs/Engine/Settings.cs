/*
 * Not part of Unity: the settings of this stand-in, read from environment variables at start and
 * settable in code. PLAYERPREFS_FILE is where PlayerPrefs keeps its values (Unity keeps them in the
 * phone's preferences), UNITY_PLATFORM and UNITY_LANGUAGE give Application.platform and
 * systemLanguage, and SCOREOID_ADDRESS, when set, replaces "https://www.scoreoid.com" in the
 * addresses WWW posts to.
 */
using System;

namespace UnityEngine {
	public static class Settings {
		public static string PrefsFile = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
		public static RuntimePlatform Platform = Parse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), RuntimePlatform.Android);
		public static SystemLanguage Language = Parse(Environment.GetEnvironmentVariable("UNITY_LANGUAGE"), SystemLanguage.English);
		public static string ScoreoidAddress = Environment.GetEnvironmentVariable("SCOREOID_ADDRESS");

		static T Parse<T>(string value, T fallback) where T : struct {
			T result;
			return Enum.TryParse(value, true, out result) ? result : fallback;
		}
	}
}
