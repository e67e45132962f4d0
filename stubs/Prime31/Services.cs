// Stand-ins for the mobile service plug-ins: Game Center, Flurry analytics, Twitter, Android
// dialogs and Android in-app billing. Each prints one line of what it would send or show; no
// service is reached. Billing answers unpaid: nothing is ever charged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum GameCenterLeaderboardTimeScope { Today, Week, AllTime }

public class GameCenterScore
{
	public int rank;
}

public static class GameCenterBinding
{
	public static void reportAchievement(string identifier, float percentComplete)
	{
		Console.WriteLine("[GameCenter] achievement " + identifier + " " + percentComplete + "%");
	}
	public static void showAchievements() { Console.WriteLine("[GameCenter] shows the achievements"); }
	public static void showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope timeScope, string leaderboardId)
	{
		Console.WriteLine("[GameCenter] shows the leaderboard " + leaderboardId + " (" + timeScope + ")");
	}
}

/// <summary>Its events are never raised here: there is no Game Center.</summary>
public static class GameCenterManager
{
	public static event Action<List<GameCenterScore>> scoresForPlayerIdLoaded;
	public static event Action<string> retrieveScoresForPlayerIdFailed;
}

public static class FlurryBinding
{
	public static void startSession(string apiKey) { Console.WriteLine("[Flurry] session started"); }
	public static void logEvent(string eventName) { logEvent(eventName, false); }
	public static void logEvent(string eventName, bool isTimed) { Console.WriteLine("[Flurry] " + eventName); }
	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters)
	{
		Console.WriteLine("[Flurry] " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}

public static class TwitterBinding
{
	/// <summary>This device has no tweet sheet.</summary>
	public static bool isTweetSheetSupported() { return false; }
	public static void showTweetComposer(string status, string pathToImage) { Console.WriteLine("[Twitter] " + status); }
}

public static class EtceteraAndroid
{
	public static void showProgressDialog(string title, string message) { Console.WriteLine("[Dialog] " + title + ": " + message); }
	public static void hideProgressDialog() { Console.WriteLine("[Dialog] hidden"); }
	public static void showAlert(string title, string message, string positiveButton) { Console.WriteLine("[Alert] " + title + ": " + message); }
}

/// <summary>Answers on the next frame, as the store's callbacks come: billing supported, and every
/// purchase failed.</summary>
public static class IABAndroid
{
	public static void init(string publicKey)
	{
		Console.WriteLine("[Billing] store connected");
		IABAndroidManager.Answer(() => IABAndroidManager.billingSupportedEvent?.Invoke(true));
	}
	public static void purchaseProduct(string productId)
	{
		Console.WriteLine("[Billing] purchase of " + productId + " not charged");
		IABAndroidManager.Answer(() => IABAndroidManager.purchaseFailedEvent?.Invoke("not charged: no store on this device"));
	}
}

/// <summary>Holds the store's events on the object that receives its callbacks.</summary>
public class IABAndroidManager : MonoBehaviour
{
	public static Action<bool> billingSupportedEvent;
	public static Action<string> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<string> purchaseCancelledEvent;

	static IABAndroidManager receiver;

	internal static void Answer(Action callback)
	{
		if (receiver == null) receiver = new GameObject("IABAndroidManager").AddComponent<IABAndroidManager>();
		receiver.StartCoroutine(NextFrame(callback));
	}
	static IEnumerator NextFrame(Action callback)
	{
		yield return null;
		callback();
	}
}
