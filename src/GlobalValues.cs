using UnityEngine;

public static class GlobalValues {

	/// <summary>
	/// Saves that the player bought something, which turns the ads off.
	/// </summary>
	public static void setAdsPurchased() {
		PlayerPrefs.SetInt("AdsPurchased", 1);
	}
}
