/*
 * Runs the main menu scene. Awake copies saved PlayerPrefs values (lives, score, music and sound
 * flags, aim sensitivity, level progress) into the UI. Each public handler is wired to a UI
 * control: it switches which panel GameObjects are active and plays a click unless the sound
 * toggle is on. Update refills lives over time and keeps the no-lives countdown current. When
 * LoadLevel finds no lives, it stores the chosen build index under "LevelToLoad", which
 * MyRewardedAd loads after ShowAd plays a finished ad.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class MyMainMenu : MonoBehaviour {


    /// <summary>
    /// Each Show method turns on its own screen and turns off the screens it lists, and the lists
    /// differ from method to method.
    /// </summary>
    public GameObject MainPanel , WorldPanel , loadingScreen , StoreScreen , SettingScreen , GunSelectionPanel , GunsParent , HelpScreen;
	public GameObject[] LevelPanels;
    public GameObject MusicGO;
    AudioSource clickSnd;
    /// <summary>
    /// Both toggles mean muted when on. Awake sets them to the negation of the stored flags, and
    /// click sounds play only while soundToggle is off.
    /// </summary>
    public Toggle musicToggle, soundToggle;
    public Slider sensitivitybar;
    public Button[] lvlButtonsE1, lvlButtonsE2;
    public GameObject[] Guns;
    public AudioSource heliaudiolistener;
    public Text LifeTxt , ScoreTxt;
    public GameObject NoLifeWarning;
    public Text NoLifeMessageTxt;
    bool Soundbool;
    /// <summary>
    /// Index of the gun shown in the gun menu. It starts at 0 each time the menu loads and is not
    /// read back from "SelectedGun".
    /// </summary>
    int currGun = 0;
    /// <summary>
    /// Parsed copy of the "LastTimeLifeGiven" string. When that string does not parse, TryParse
    /// leaves DateTime.MinValue, so the next Update sees a very large gap and refills to the cap at
    /// once.
    /// </summary>
    DateTime lastlifegiventime;
    /// <summary>
    /// Read only in Awake. Later changes to the "Immortal" preference update the label in Update
    /// but not this field.
    /// </summary>
    bool HasInfiniteLives;
    void Awake () {
        ShowMain();	
        HasInfiniteLives = PlayerPrefs.GetInt("Immortal" , 0) == 1;
        DateTime.TryParse(PlayerPrefs.GetString("LastTimeLifeGiven" , string.Empty) , out lastlifegiventime);
        if (HasInfiniteLives) {
            LifeTxt.text = "Lives : InFinite ";
        }
        else {
            LifeTxt.text = "Lives : " + PlayerPrefs.GetInt("Lives" , 5);
        }
        ScoreTxt.text = "Score : " + PlayerPrefs.GetInt("Score" , 0);
        bool mus = PlayerPrefs.GetInt("Music" , 1) == 1;
        Soundbool = PlayerPrefs.GetInt("Sounds" , 1) == 1;
        heliaudiolistener.enabled = Soundbool;
        sensitivitybar.value = PlayerPrefs.GetFloat("Sensitivity" , 1);
        MusicGO.SetActive (mus);
        musicToggle.isOn = !mus;
        soundToggle.isOn = !Soundbool;
        clickSnd = GetComponent<AudioSource>();
        // Environment1 holds the count of unlocked levels; every button from that index up to 9 is
        // locked. A stored value of 3 leaves buttons 0 to 2 usable. The arrays need at least 10
        // entries. Environment2 holds a build index (12 after winning level 11), so 10 is taken
        // off to count world 2's unlocked levels.
        for (int i = PlayerPrefs.GetInt("Environment1" , 1); i < 10; i++) {
            lvlButtonsE1[i].interactable = false;
        }
        for (int i = PlayerPrefs.GetInt("Environment2" , 11) - 10; i < 10; i++) {
            lvlButtonsE2[i].interactable = false;
        }
        foreach (GameObject gun in Guns) {
            gun.SetActive(false);
        }
    }
    void Update() {
        // Once more than a minute has passed, one life is added per whole elapsed minute, capped
        // at 5. For example, 3 lives and 2.5 minutes gives 3 + 2 = 5. A bought count above 5 is kept.
        if ((DateTime.Now - lastlifegiventime).TotalMinutes > 1) {
            print("Giving Life");
            PlayerPrefs.SetInt("Lives" , Mathf.Clamp(PlayerPrefs.GetInt("Lives" , 5) + (int) (DateTime.Now - lastlifegiventime).TotalMinutes , 0 , Mathf.Max(5 , PlayerPrefs.GetInt("Lives" , 5))));
            // The timer restarts at now, so any part of a minute is dropped: after 2.5 minutes,
            // two lives are added and the half minute is lost. Reading the saved string back makes
            // the field match what the next Awake will parse.
            PlayerPrefs.SetString("LastTimeLifeGiven" , DateTime.Now.ToString());
            DateTime.TryParse(PlayerPrefs.GetString("LastTimeLifeGiven" , string.Empty) , out lastlifegiventime);
            if (!HasInfiniteLives) {
                LifeTxt.text = "Lives : " + PlayerPrefs.GetInt("Lives" , 5);
            }
            else {
                LifeTxt.text = "Lives : InFinite ";
            }
        }
        if (!HasInfiniteLives && PlayerPrefs.GetInt("Immortal" , 0) == 1) {
            LifeTxt.text = "Lives : InFinite ";
        }
        // Rewritten every frame, even while the warning is hidden. It uses the seconds part of the
        // time since the last refill, so 20 seconds elapsed shows 40.
        NoLifeMessageTxt.text = "You do not have lives to play the game. Watch this ad to get Instant lives or wait " +  (60 - (DateTime.Now - lastlifegiventime).Seconds) + " seconds?";
    }
    public void ShowMain()
    {
        if (!soundToggle.isOn) {
            clickSnd.Play();
        }
        MainPanel.SetActive (true);
        StoreScreen.SetActive(false);
        WorldPanel.SetActive (false);
        HelpScreen.SetActive(false);
        loadingScreen.SetActive(false);
        SettingScreen.SetActive(false);
        GunSelectionPanel.SetActive(false);
        GunsParent.SetActive(false);
		foreach (GameObject levelPanel in LevelPanels) {
			levelPanel.SetActive (false);
		}
				

    }

    public void ShowStore()
    {
        if (!soundToggle.isOn) {
            clickSnd.Play();
        }
        StoreScreen.SetActive (true);
        MainPanel.SetActive (false);
        WorldPanel.SetActive (false);
        loadingScreen.SetActive(false);
        SettingScreen.SetActive(false);
        GunSelectionPanel.SetActive(false);
        GunsParent.SetActive(false);
		foreach (GameObject levelPanel in LevelPanels) {
			levelPanel.SetActive (false);
		}
    }
    /// <summary>
    /// Unlike the other screens, this plays no click sound and hides only the main panel.
    /// </summary>
    public void ShowHelpScreen() {
        HelpScreen.SetActive(true);
        MainPanel.SetActive(false);
    }

    public void ShowWorld()
    {
        if (!soundToggle.isOn) {
            clickSnd.Play();
        }
        MainPanel.SetActive (false);
        GunSelectionPanel.SetActive(false);
        Guns[currGun].SetActive(false);
        GunsParent.SetActive(false);
        foreach (GameObject levelPanel in LevelPanels) {
            levelPanel.SetActive(false);
        }
        WorldPanel.SetActive (true);
    }
	/// <summary>
	/// i indexes LevelPanels. Every level panel is hidden first, so only panel i stays open.
	/// </summary>
	public void ShowLevels(int i)
	{
        if (!soundToggle.isOn) {
            clickSnd.Play();
        }
        foreach (GameObject levelPanel in LevelPanels) {
			levelPanel.SetActive (false);
		}
        LevelPanels[i].SetActive(true);
	}
    public void ShowSettings() {
        if (!soundToggle.isOn) {
            clickSnd.Play();
        }
        SettingScreen.SetActive(true);
        MainPanel.SetActive(false);
    }
    /// <summary>
    /// Saved for other scenes to read. Awake loads the slider from the same key, with 1 as the
    /// default.
    /// </summary>
    public void AimSensitivity(float sensitivity) {
        PlayerPrefs.SetFloat("Sensitivity" , sensitivity);
    }
    /// <summary>
    /// i is a build index passed to LoadLevelAsync. Lives are only checked here, not spent.
    /// </summary>
    public void LoadLevel(int i)
    {
        if (!soundToggle.isOn) {
            clickSnd.Play();
        }
        if (PlayerPrefs.GetInt("Lives" , 5) > 0 || HasInfiniteLives) {
            loadingScreen.SetActive(true);
            Application.LoadLevelAsync(i);
        }
        else {
            NoLifeWarning.SetActive(true);
            // Remembered so that MyRewardedAd.HandleShowResult can load this level after a
            // finished ad.
            PlayerPrefs.SetInt("LevelToLoad" , i);
            foreach (GameObject levelPanel in LevelPanels) {
                levelPanel.SetActive(false);
            }
        }
    }
    public void NoLifeWarningHide() {
        NoLifeWarning.SetActive(false);
    }
    public void ShowAd() {
        NoLifeWarning.SetActive(false);
        GetComponent<MyRewardedAd>().ShowRewardedAd();
    }
    /// <summary>
    /// stng is the toggle state, so true means muted: 0 is stored and the listener is turned off.
    /// MusicStng follows the same rule for the music object.
    /// </summary>
    public void SoundStng(bool stng)
    {
        PlayerPrefs.SetInt ("Sounds", stng?0:1);
        heliaudiolistener.enabled = !stng;
    }

    public void MusicStng(bool stng)
    {
        PlayerPrefs.SetInt ("Music", stng?0:1);
        MusicGO.SetActive (!stng);
    }
    public void Quit() {
        if (!soundToggle.isOn) {
            clickSnd.Play();
        }
        Application.Quit();
        
    }
    public void Rate() {
        if (!soundToggle.isOn) {
            clickSnd.Play();
        }
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }
    public void More() {
        if (!soundToggle.isOn) {
            clickSnd.Play();
        }
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }
    public void ShowGunMnu() {
        if (!soundToggle.isOn) {
            clickSnd.Play();
        }
        GunSelectionPanel.SetActive(true);
        Guns[currGun].SetActive(true);
        GunsParent.SetActive(true);
        MainPanel.SetActive(false);
        StoreScreen.SetActive(false);
        WorldPanel.SetActive(false);
        loadingScreen.SetActive(false);
        SettingScreen.SetActive(false);
        // The stored value is the index plus 2, so the first gun is saved as 2. NxtGun and PrevGun
        // save it the same way.
        PlayerPrefs.SetInt("SelectedGun" , currGun + 2);
    }
    public void NxtGun() {
        if (!soundToggle.isOn) {
            clickSnd.Play();
        }
        Guns[currGun].SetActive(false);
        currGun++;
        // Browsing wraps around: stepping past the last gun returns to index 0, and PrevGun steps
        // from 0 to the last gun.
        if (currGun >= Guns.Length) {
            currGun = 0;
        }
        Guns[currGun].SetActive(true);
        PlayerPrefs.SetInt("SelectedGun" , currGun + 2);
    }
    public void PrevGun() {
        if (!soundToggle.isOn) {
            clickSnd.Play();
        }
        Guns[currGun].SetActive(false);
        currGun --;
        if (currGun < 0) {
            currGun = Guns.Length - 1;
        }
        Guns[currGun].SetActive(true);
        PlayerPrefs.SetInt("SelectedGun" , currGun + 2);
    }
}
