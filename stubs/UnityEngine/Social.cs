// Stand-in for the Unity engine: Social (the platform's game centre), kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		string id { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IScore {
		string leaderboardID { get; }
		string userID { get; }
		long value { get; }
	}
}

namespace UnityEngine {
	public static class Social {
		class LocalUser : ILocalUser {
			/// <summary>
			/// A fixed id; on a real platform the id comes from the signed-in account.
			/// </summary>
			public string id => "LocalUser";
			public bool authenticated { get; set; }
			public void Authenticate(Action<bool> callback) {
				Engine.Record("Social.Authenticate");
				authenticated = true;
				callback?.Invoke(true);
			}
		}

		class Score : IScore {
			public string leaderboardID { get; set; }
			public string userID { get; set; }
			public long value { get; set; }
		}

		static LocalUser user = new LocalUser();
		// board -> user -> best score
		static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

		public static ILocalUser localUser => user;

		public static void LoadScores(string leaderboardID, Action<IScore[]> callback) {
			Engine.Record("Social.LoadScores " + leaderboardID);
			boards.TryGetValue(leaderboardID, out var board);
			callback?.Invoke(board == null ? new IScore[0] : board.Select(s => (IScore)new Score { leaderboardID = leaderboardID, userID = s.Key, value = s.Value }).ToArray());
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Engine.Record("Social.ReportScore " + board + " " + score);
			if (user.authenticated) {
				if (!boards.TryGetValue(board, out var scores)) boards[board] = scores = new Dictionary<string, long>();
				if (!scores.TryGetValue(user.id, out long best) || score > best) scores[user.id] = score;
			}
			callback?.Invoke(user.authenticated);
		}

		public static void ReportProgress(string achievementID, double progressDone, Action<bool> callback) {
			Engine.Record("Social.ReportProgress " + achievementID + " " + progressDone.ToString(CultureInfo.InvariantCulture));
			callback?.Invoke(user.authenticated);
		}

		public static void ShowLeaderboardUI() { Engine.Record("Social.ShowLeaderboardUI"); }
		public static void ShowAchievementsUI() { Engine.Record("Social.ShowAchievementsUI"); }

		/// <summary>
		/// Not part of Unity's Social: starts a new signed-out user and clears every board.
		/// </summary>
		internal static void ResetState() {
			user = new LocalUser();
			boards.Clear();
		}
	}
}
