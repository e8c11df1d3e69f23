// Stand-in for the Play Games sign-in and leaderboard service and Unity's Social API, not rebuilt
// here: a local player signs in at once, and best scores are kept per leaderboard in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active;
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }
		readonly Dictionary<string, long> best = new Dictionary<string, long>();
		bool signedIn;

		public static PlayGamesPlatform Activate()
		{
			if (Instance == null) Instance = new PlayGamesPlatform();
			UnityEngine.Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return signedIn; } }
		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (signedIn) {
				long old;
				best[board] = best.TryGetValue(board, out old) ? Math.Max(old, score) : score;
			}
			callback(signedIn);
		}

		public void ShowLeaderboardUI(string board)
		{
			long score;
			Console.WriteLine("Leaderboard " + board + ": " + (best.TryGetValue(board, out score) ? "best " + score : "no scores"));
		}

		public void SignOut() { signedIn = false; }
	}
}
