/*
 * Stand-ins for the ad, offer, sign-in and analytics plug-ins: TapjoyPlugin (offer wall),
 * ChartBoostAndroid (interstitials), MoPubAndroid and MoPubAdPlacement (banners), Prime31's
 * PlayGameServices and GPGLeaderboardTimeScope (Google Play Games) and FlurryAgent (analytics).
 * None of these services runs here: each call logs one line and nothing answers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TapjoyPlugin {
	/// <summary>
	/// No code in this stub raises these events, so a handler added to them never runs; the Tapjoy
	/// plug-in raises them when its service answers.
	/// </summary>
	public static event Action<int> getTapPointsSucceeded;
	public static event Action getTapPointsFailed;
	public static event Action<int> spendTapPointsSucceeded;
	public static event Action spendTapPointsFailed;
	public static event Action awardTapPointsSucceeded;
	public static event Action awardTapPointsFailed;
	public static event Action<int> tapPointsEarned;

	public static void EnableLogging(bool enable) { Debug.Log("Tapjoy: EnableLogging(" + enable + ")"); }
	public static void RequestTapjoyConnect(string appId, string secretKey) { Debug.Log("Tapjoy: RequestTapjoyConnect(" + appId + ")"); }
	public static void RequestTapjoyConnect(string appId, string secretKey, Dictionary<string, string> flags) { Debug.Log("Tapjoy: RequestTapjoyConnect(" + appId + ", " + flags.Count + " options)"); }
	public static void GetTapPoints() { Debug.Log("Tapjoy: GetTapPoints (no offer service here, no answer)"); }
	public static void ShowOffers() { Debug.Log("Tapjoy: ShowOffers (offer wall)"); }
	public static void ShowDefaultEarnedCurrencyAlert() { Debug.Log("Tapjoy: ShowDefaultEarnedCurrencyAlert"); }
}

public static class ChartBoostAndroid {
	public static void init(string appId, string appSignature) { Debug.Log("ChartBoost: init(" + appId + ")"); }
	public static void onStart() { Debug.Log("ChartBoost: onStart"); }
	public static void cacheInterstitial() { Debug.Log("ChartBoost: cacheInterstitial"); }
	public static void showInterstitial(string location) { Debug.Log("ChartBoost: showInterstitial(" + location + ")"); }
}

public enum MoPubAdPlacement { BottomCenter }

public static class MoPubAndroid {
	public static void createBanner(string adUnitId, MoPubAdPlacement position) { Debug.Log("MoPub: createBanner(" + adUnitId + ", " + position + ")"); }
	public static void hideBanner(bool shouldHide) { Debug.Log("MoPub: hideBanner(" + shouldHide + ")"); }
	public static void destroyBanner() { Debug.Log("MoPub: destroyBanner"); }
}

public enum GPGLeaderboardTimeScope { AllTime }

public static class PlayGameServices {
	/// <summary>
	/// Always false in this stub, so the game only takes its signed-out paths; the plug-in reports
	/// whether a Google account is signed in.
	/// </summary>
	public static bool isSignedIn() {
		Debug.Log("PlayGameServices: isSignedIn: false");
		return false;
	}
	public static void authenticate() { Debug.Log("PlayGameServices: authenticate: no Google account here, staying signed out"); }
	public static void submitScore(string leaderboardId, long score) { Debug.Log("PlayGameServices: submitScore(" + leaderboardId + ", " + score + "): not signed in, not sent"); }
	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope) { Debug.Log("PlayGameServices: showLeaderboard(" + leaderboardId + ", " + timeScope + "): not signed in"); }
}

public class FlurryAgent {
	static FlurryAgent instance;
	public static FlurryAgent Instance { get { if(instance == null) instance = new FlurryAgent(); return instance; } }
	public void logEvent(string eventId) { Debug.Log("Flurry: logEvent(" + eventId + ")"); }
}
