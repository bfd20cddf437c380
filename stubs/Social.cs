// Stand-in for Unity's Social API and Game Center (not Unity's code): a local platform. The local user signs in,
// what is reported is kept for the run, and the achievements and leaderboard screens log what was reported.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value)
		{
			Social.showBanner = value;
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			/// <summary>
			/// Sign-in always succeeds in this stub and the callback runs before Authenticate
			/// returns, unlike Unity's Game Center platform, where sign-in can fail and its result
			/// arrives later.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback(true);
			}
		}

		static LocalUser user = new LocalUser();
		static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		internal static bool showBanner;

		public static ILocalUser localUser { get { return user; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok && (!scores.ContainsKey(board) || scores[board] < score))
				scores[board] = score;
			callback(ok);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
			{
				achievements[achievementID] = progress;
				if (showBanner && progress >= 100.0)
					Debug.Log("Achievement unlocked: " + achievementID);
			}
			callback(ok);
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Achievements: " + (achievements.Count == 0 ? "none" : Join(achievements, "F0")));
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("High scores: " + (scores.Count == 0 ? "none" : Join(scores, "D")));
		}

		static string Join<T>(Dictionary<string, T> values, string format) where T : IFormattable
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, T> pair in values)
				parts.Add(pair.Key + " " + pair.Value.ToString(format, CultureInfo.InvariantCulture));
			return string.Join(", ", parts);
		}

		internal static void Reset()
		{
			user = new LocalUser();
			scores.Clear();
			achievements.Clear();
			showBanner = false;
		}
	}
}
