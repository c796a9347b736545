// Stand-in for the Google Play game services plugin: an in-memory sign-in; each call is recorded.
using UnityEngine;

public static class GameServicesPluginAndroid
{
	public static bool Logged;

	public static void Init() { Rec("Init"); }
	public static bool IsLogged() { return Logged; }
	public static void Login() { Logged = true; Rec("Login"); }
	public static void Logout() { Logged = false; Rec("Logout"); }
	public static void SubmitScore(string leaderboardId, long score) { Rec("SubmitScore " + leaderboardId + " " + score); }
	public static void ShowAllLeaderboards() { Rec("ShowAllLeaderboards"); }
	public static void ShowAchievements() { Rec("ShowAchievements"); }
	public static void unlockAchievement(string id) { Rec("unlockAchievement " + id); }
	public static void unlockIncrementalAchievement(string id, int steps) { Rec("unlockIncrementalAchievement " + id + " " + steps); }

	static void Rec(string call) { Engine.Record("GameServicesPluginAndroid." + call); }
}
