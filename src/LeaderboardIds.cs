/*
 * Keeps the leaderboard identifier as a compile-time constant other scripts can reference.
 */
using UnityEngine;

public static class LeaderboardIds {

	public const string leaderboard_best_scorer = "YOUR_LEADERBOARD_ID";
}
