// Stands in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms), the sign-in,
// leaderboard and achievement service: the local user signs in at once; reported scores and
// achievement progress are recorded and printed; the service's screens print what they would show.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static readonly LocalUser user = new LocalUser();

		/// <summary>Best score reported per leaderboard id.</summary>
		public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		/// <summary>Progress (0..100) reported per achievement id.</summary>
		public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();

		public static ILocalUser localUser { get { return user; } }

		/// <summary>
		/// Keeps the best score locally and always reports success; Unity sends the score to the
		/// platform, whose callback can report failure.
		/// </summary>
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (!Scores.TryGetValue(board, out best) || score > best) Scores[board] = score;
			Debug.Log("Social: score " + score + " reported to leaderboard " + board);
			if (callback != null) callback(true);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			double had;
			if (!Achievements.TryGetValue(achievementID, out had) || progress > had) Achievements[achievementID] = progress;
			Debug.Log("Social: achievement " + achievementID + " at " + progress + "%");
			if (callback != null) callback(true);
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Social: achievements screen: " + (Achievements.Count == 0 ? "none" : Describe(Achievements)));
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Social: leaderboards screen: " + (Scores.Count == 0 ? "no scores" : Describe(Scores)));
		}

		static string Describe<T>(Dictionary<string, T> d)
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, T> kv in d) parts.Add(kv.Key + "=" + kv.Value);
			return string.Join(", ", parts);
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public string id { get { return authenticated ? "local-player" : "0"; } }
			public string userName { get { return authenticated ? "Player" : ""; } }

			/// <summary>
			/// Signs in at once and never fails, unlike Unity, where sign-in can fail or be
			/// refused.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Debug.Log("Social: signed in as " + userName);
				if (callback != null) callback(true);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
		string userName { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}
