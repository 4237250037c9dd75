// Stand-in for the iOS Game Center plugin, a sign-in and leaderboard service that is not rebuilt
// here: it signs the local player in, and keeps and logs the last score report.
using UnityEngine;

public class GameCenterBinding
{
	static bool authenticated;
	public static long lastReportedScore;
	public static string lastReportedLeaderboard;

	public static void authenticateLocalPlayer() { authenticated = true; }

	public static bool isGameCenterAvailable() { return true; }

	public static bool isPlayerAuthenticated() { return authenticated; }

	public static string playerIdentifier() { return authenticated ? "LocalPlayer" : null; }

	public static void reportScore(long score, string leaderboardId)
	{
		lastReportedScore = score;
		lastReportedLeaderboard = leaderboardId;
		Debug.Log("reportScore " + score + " " + leaderboardId);
	}
}
