/*
 * The game's leaderboards through the platform's Social service: the Endless score of each of the
 * five levels and the total kills. Scores are sent only when the player is signed in.
 */
using UnityEngine;

public static class LeaderboardController
{
	public static string gasEndlessScore = "LEADERBOARD_ID_GAS_ENDLESS_SCORE";
	public static string slumsEndlessScore = "LEADERBOARD_ID_SLUMS_ENDLESS_SCORE";
	public static string portEndlessScore = "LEADERBOARD_ID_PORT_ENDLESS_SCORE";
	public static string mansionEndlessScore = "LEADERBOARD_ID_MANSION_ENDLESS_SCORE";
	public static string bankEndlessScore = "LEADERBOARD_ID_BANK_ENDLESS_SCORE";
	public static string totalKills = "LEADERBOARD_ID_TOTAL_KILLS";

	public static void InitLeaderboards()
	{
	}

	public static void ReportLeaderboardScore(string leaderboardId, int score)
	{
		if (Social.localUser.authenticated)
			Social.ReportScore(score, leaderboardId, s => { });
	}

	public static void ShowLeaderBoardScores(string leaderboardId)
	{
		Social.ShowLeaderboardUI();
	}
}
