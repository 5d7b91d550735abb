// Stand-in for the Google Play Games Services plug-in (GoogleGPGS, GoogleGPGSAgent,
// GoogleUILayout). Nothing goes on the network: sign-in completes on a later frame, scores and
// achievements are kept here, and the leaderboard and achievements are shown on the screen.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoogleUILayout { GravityCenter }

public static class GoogleGPGSAgent
{
	public static event Action OnUserLoggedIn;
	public static event Action<string> OnUserFailedToLogIn;

	internal static void LoggedIn() { if (OnUserLoggedIn != null) OnUserLoggedIn(); }
	internal static void FailedToLogIn(string error) { if (OnUserFailedToLogIn != null) OnUserFailedToLogIn(error); }
	internal static void Clear() { OnUserLoggedIn = null; OnUserFailedToLogIn = null; }
}

public class GoogleGPGS
{
	internal static GoogleGPGS instance;
	string appId;
	bool loggedIn;
	Dictionary<string, long> scores = new Dictionary<string, long>();
	List<string> achievements = new List<string>();

	public static GoogleGPGS Instance()
	{
		if (instance == null) instance = new GoogleGPGS();
		return instance;
	}

	public void Init(string appId, string secret, GoogleUILayout layout, bool useDialogs, bool discardAchievments, bool silentSignIn)
	{
		this.appId = appId;
	}

	public bool IsUserLoggedIn() { return loggedIn; }

	// Completes on a later frame, never inside this call; without Init it fails.
	public void Login()
	{
		Player.later.Add(() => {
			if (appId == null) {
				GoogleGPGSAgent.FailedToLogIn("not initialised");
				return;
			}
			loggedIn = true;
			GoogleGPGSAgent.LoggedIn();
		});
	}

	// Keeps the best score of each leaderboard.
	public void SubmitScore(string leaderboardId, long score)
	{
		long best;
		if (!scores.TryGetValue(leaderboardId, out best) || score > best) scores[leaderboardId] = score;
	}

	public void UnlockAchievement(string achievementId)
	{
		if (!achievements.Contains(achievementId)) achievements.Add(achievementId);
	}

	public void ShowLeaderboard(string leaderboardId)
	{
		long best;
		Player.Shown.Add("leaderboard " + leaderboardId + ": " + (scores.TryGetValue(leaderboardId, out best) ? best.ToString() : "no score"));
	}

	public void ShowAchievements()
	{
		Player.Shown.Add("achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements)));
	}
}
