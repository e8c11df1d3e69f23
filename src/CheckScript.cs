/*
 * Keeps one object across scene loads and makes Play Games the active Social platform. It signs in
 * at start, and uses the leaderboard field as the id for both showing the leaderboard and
 * reporting scores. Score reports are skipped while the user is not authenticated.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

  



public class CheckScript : MonoBehaviour {

	public string leaderboard;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (gameObject);
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate makes Social.Active the Play Games platform, and OnLogOut's cast depends on
		// that.
		PlayGamesPlatform.Activate ();
		LogIn ();
	}
	
	public void LogIn(){
		Social.localUser.Authenticate ((bool success) => {
			if(success)
			{
				Debug.Log("Login Sucess");
			} else {
				Debug.Log("Login failed");
			}
		});
	}

	public void OnShowLeaderBoard(){
		PlayGamesPlatform.Instance.ShowLeaderboardUI (leaderboard);
	}

	public void OnAddScoreToLeaderBorad(){

		if (Social.localUser.authenticated) {
			// The score sent is always the fixed value 1000.
			Social.ReportScore (1000, leaderboard, (bool success) => {
				if(success)
				{
					Debug.Log("Update Score Success");
				} else {
					Debug.Log("Update Score Fail");
				}
			});
		}
	}

	public void OnLogOut(){
		((PlayGamesPlatform)Social.Active).SignOut();
	}
}
