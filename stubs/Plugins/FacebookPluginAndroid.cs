// Stand-in for the Facebook SDK plugin: a local stand-in user who signs in and out, that user's friends
// (none unless the host or a test adds some), the scores posted, blank friend pictures; each call is recorded.
using System.Collections.Generic;
using UnityEngine;

public static class FacebookPluginAndroid
{
	public static string UserName = "Player";
	// true: sign-in fails as without a connection
	public static bool LoginFails;

	static bool logged;
	static int userScore;
	static readonly List<Dictionary<string, string>> friends = new List<Dictionary<string, string>>();

	// A friend of the stand-in user, with a best speed score (speed x 10, 0 = none)
	public static string AddFriend(string name, int score = 0)
	{
		string id = "friend" + (friends.Count + 1);
		friends.Add(new Dictionary<string, string> { { "id", id }, { "name", name }, { "score", score.ToString() } });
		return id;
	}

	public static void Reset()
	{
		LoginFails = false;
		logged = false;
		userScore = 0;
		friends.Clear();
	}

	public static bool IsFacebookInstalled() { return false; }
	public static bool IsLogged() { return logged; }

	public static bool Login()
	{
		logged = !LoginFails;
		Rec("Login " + (logged ? "ok" : "failed"));
		return logged;
	}

	public static void Logout() { logged = false; Rec("Logout"); }

	public static List<Dictionary<string, string>> GetFriends() { return logged ? friends : null; }

	public static Texture2D GetPicture(string friendId)
	{
		Rec("GetPicture " + friendId);
		return new Texture2D(50, 50);
	}

	public static int GetScore() { return userScore; }

	public static void PostScore(int score) { userScore = score; Rec("PostScore " + score); }

	// The user's and friends' scores, best first
	public static List<Dictionary<string, string>> GetScores()
	{
		List<Dictionary<string, string>> scores = new List<Dictionary<string, string>>();
		if (userScore > 0)
			scores.Add(new Dictionary<string, string> { { "name", UserName }, { "score", userScore.ToString() } });
		foreach (Dictionary<string, string> f in friends)
			if (f["score"] != "0")
				scores.Add(new Dictionary<string, string> { { "name", f["name"] }, { "score", f["score"] } });
		scores.Sort((a, b) => int.Parse(b["score"]).CompareTo(int.Parse(a["score"])));
		return scores;
	}

	public static void PostPhoto(byte[] png, string caption, string tagFriendId)
	{
		string tag = "";
		foreach (Dictionary<string, string> f in friends)
			if (f["id"] == tagFriendId) tag = " tag " + f["name"];
		Rec("PostPhoto " + png.Length + " bytes \"" + caption + "\"" + tag);
	}

	public static void LikePage(string pageId) { Rec("LikePage " + pageId); }

	static void Rec(string call) { Engine.Record("FacebookPluginAndroid." + call); }
}
