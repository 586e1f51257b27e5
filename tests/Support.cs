// Test helpers: Play runs the player (stubs/Player, the program the README starts) on typed commands
// in a process of its own, with its own PlayerPrefs file; Init sets up the engine stand-in for the
// tests that drive the game's classes in this process.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Support {
	public static readonly string Root = FindRoot();

	static string FindRoot() {
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.slnx"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	public static string NewPrefs() {
		return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
	}

	// What the player printed for these commands, one a line, run from the splash with the prefs file given.
	public static string PlayOn(string prefs, params string[] commands) { return PlayAt(null, prefs, commands); }

	// The same against the Scoreoid address given (null: the player starts its own stand-in).
	public static string PlayAt(string scoreoid, string prefs, params string[] commands) {
		string config = AppContext.BaseDirectory.Contains("Release") ? "Release" : "Debug";
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(Root, "stubs", "Player", "bin", config, "net10.0", "Player.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
			StandardInputEncoding = new System.Text.UTF8Encoding(false) };
		start.Environment["PLAYERPREFS_FILE"] = prefs;
		start.Environment.Remove("SCOREOID_ADDRESS");
		if (scoreoid != null) start.Environment["SCOREOID_ADDRESS"] = scoreoid;
		using (Process player = Process.Start(start)) {
			player.StandardInput.Write(string.Join("\n", commands) + "\n");
			player.StandardInput.Close();
			string output = player.StandardOutput.ReadToEnd();
			player.WaitForExit();
			return output;
		}
	}

	public static string Play(params string[] commands) { return PlayOn(NewPrefs(), commands); }

	// What the game's classes logged while action ran in this process.
	public static string Capture(Action action) {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	[ModuleInitializer]
	internal static void Init() {
		Settings.PrefsFile = NewPrefs();
		LanguageManager.Instance.loadLanguages(new TextAsset(File.ReadAllText(Path.Combine(Root, "src", "Languages", "english.xml"))));
	}
}
