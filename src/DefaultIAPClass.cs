using UnityEngine;

public static class DefaultIAPClass {

	/// <summary>
	/// Identifier of the online leaderboard that receives the best score.
	/// </summary>
	public const string leaderboard_best_scorer = "YOUR_LEADERBOARD_ID";
}
