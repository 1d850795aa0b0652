// Stand-in for the Google Play Games sign-in service, which is not rebuilt: a local player signs in
// at once, each leaderboard keeps its best score here, and the achievements and leaderboards are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		private bool conectado;

		public void Authenticate(Action<bool> callback)
		{
			conectado = true;
			callback(conectado);
		}

		public bool IsAuthenticated() { return conectado; }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
			Debug.Log("Score reported to " + board + ": " + score + " (best " + scores[board] + ")");
			callback(true);
		}

		public void ShowAchievementsUI() { Debug.Log("Achievements shown"); }
		public void ShowLeaderboardUI() { Debug.Log("Leaderboards: " + string.Join(", ", scores)); }
	}
}

// Imported by MenuScript; nothing in them is called.
namespace GooglePlayGames.BasicApi { internal static class Importado { } }
namespace GooglePlayGames.BasicApi.Multiplayer { internal static class Importado { } }
