// Stand-in for Unity's Social API (sign-in, achievements, leaderboards), local: the user is signed in,
// ReportProgress/ReportScore keep the values and answer true, the Show...UI calls log.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		internal static readonly Dictionary<string, double> s_progress = new Dictionary<string, double>();
		internal static readonly Dictionary<string, long> s_scores = new Dictionary<string, long>();
		static readonly ILocalUser s_localUser = new LocalUser();

		public static ILocalUser localUser => s_localUser;

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social.ReportProgress(" + achievementID + ", " + progress + ")");
			s_progress[achievementID] = progress;
			if (callback != null)
				callback(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Social.ReportScore(" + score + ", " + board + ")");
			s_scores[board] = score;
			if (callback != null)
				callback(true);
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Social.ShowAchievementsUI()");
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Social.ShowLeaderboardUI()");
		}

		internal static void ResetState()
		{
			s_progress.Clear();
			s_scores.Clear();
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated => true;
		}
	}

	public static partial class Engine
	{
		/// <summary>Achievement progress reported through Social, by achievement id.</summary>
		public static IReadOnlyDictionary<string, double> Achievements => Social.s_progress;

		/// <summary>Scores reported through Social, the last one for each leaderboard id.</summary>
		public static IReadOnlyDictionary<string, long> Scores => Social.s_scores;
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// Only a `using` names this namespace; a namespace exists only with a type in it.
	internal static class GameCenterPlatform
	{
	}
}
