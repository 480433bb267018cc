// Stand-in for sign-in and leaderboards (UnityEngine.Social, GooglePlayGames.PlayGamesPlatform): no
// game service can be reached here, so nobody is signed in and no score is reported.
using System;

namespace UnityEngine
{
	public static class Social
	{
		public class LocalUser
		{
			public bool authenticated => false;
		}

		public static LocalUser localUser { get; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public void ShowLeaderboardUI(string board) { Console.WriteLine($"leaderboard {board}: nobody is signed in (stand-in)"); }
	}
}
