/*
 * Plays the Unity Ads placement "rewardedVideo" and acts on the result. A finished view loads the
 * level that MyMainMenu.LoadLevel stored under "LevelToLoad". A failure or an unready placement
 * shows NoInternetMessage, and a skip does nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class MyRewardedAd : MonoBehaviour
{
    public GameObject NoInternetMessage;
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            NoInternetMessage.SetActive(true);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // With no stored value, GetInt returns 0, so build index 0 is loaded.
                Application.LoadLevel(PlayerPrefs.GetInt("LevelToLoad"));
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                NoInternetMessage.SetActive(true);
                break;
        }
    }
    public void HideNoInternetMessage() {
        NoInternetMessage.SetActive(false);
    }
}
