/*
 * Drives the main menu through the Host harness and checks what it does from the outside: panel
 * switching, saved settings, level unlocking and lives, gun choice, the rewarded ad, the store and
 * the leaderboard. Each test builds a fresh engine through the Host constructor, loads the menu
 * and advances it with Run. Results are read back from PlayerPrefs, component state and console
 * text captured by Output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests : Host {

	/// <summary>
	/// Read through Layouts on every use, so after each LoadMenu it gives the menu loaded then.
	/// </summary>
	MyMainMenu Menu { get { return Layouts.Menu; } }

	GameObject[] Panels {
		// AssertShown compares names in this order.
		get { return new[] { Menu.MainPanel, Menu.WorldPanel, Menu.StoreScreen, Menu.SettingScreen, Menu.GunSelectionPanel, Menu.HelpScreen, Menu.LevelPanels[0], Menu.LevelPanels[1] }; }
	}

	void AssertShown(params GameObject[] shown) {
		// Compares the expected names with every active panel's name in Panels order, so callers
		// pass panels in that order (WorldPanel before a level panel). Any extra active panel
		// fails the check.
		Assert.Equal(shown.Select(p => p.name), Panels.Where(p => p.activeSelf).Select(p => p.name));
	}

	[Fact]
	public void WaveDriftsWithTheWindAndStopsWithout() {
		LoadMenu();
		Material m = Layouts.Grass.material;
		m.SetVector("_WaveAndDistance", new Vector4(0, 0, 7, 2));
		// One second here is 50 frames of 0.02 s.
		Run(1);
		Vector4 v = m.GetVector("_WaveAndDistance");
		// x and y started at 0 and must have moved inside these bounds, while z keeps its 7.
		Assert.InRange(v.x, 0.01f, 1.0001f);
		Assert.InRange(v.y, -1.8001f, -0.01f);
		Assert.Equal(7, v.z);
		// With z and w at zero, x and y must stay at the 1 they were set to.
		m.SetVector("_WaveAndDistance", new Vector4(1, 1, 0, 0));
		Run(1);
		Assert.Equal(1, m.GetVector("_WaveAndDistance").x);
		Assert.Equal(1, m.GetVector("_WaveAndDistance").y);
	}

	[Fact]
	public void EachScreenShowsItsPanelAloneWithAClick() {
		LoadMenu();
		AssertShown(Menu.MainPanel);
		// The click is judged by whether the menu's own AudioSource is playing.
		AudioSource click = Menu.GetComponent<AudioSource>();
		Menu.ShowStore();
		AssertShown(Menu.StoreScreen);
		Assert.True(click.isPlaying);
		Menu.ShowMain();
		Menu.ShowSettings();
		AssertShown(Menu.SettingScreen);
		Menu.ShowMain();
		Menu.ShowHelpScreen();
		AssertShown(Menu.HelpScreen);
		Menu.ShowMain();
		Menu.ShowWorld();
		// The world panel stays on beside the level panel that was chosen.
		Menu.ShowLevels(1);
		AssertShown(Menu.WorldPanel, Menu.LevelPanels[1]);
		Menu.ShowLevels(0);
		AssertShown(Menu.WorldPanel, Menu.LevelPanels[0]);

		// With the sound toggle on (muted) a button makes no click.
		Menu.soundToggle.isOn = true;
		// One frame lets the menu take up the toggle change before the next button.
		Run(0.02f);
		Menu.ShowMain();
		Assert.False(click.isPlaying);

		// Both links are written to the console, which Output captures.
		string links = Output(() => { Menu.Rate(); Menu.More(); });
		Assert.Contains("details?id=com.example.game", links);
		Assert.Contains("dev?id=", links);
		Assert.False(Engine.quit);
		Menu.Quit();
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SettingsAreSavedAndReadBackInverted() {
		LoadMenu();
		Assert.False(Menu.soundToggle.isOn);
		// A true setting is stored as 0, so true means off, and it turns off the listener and the
		// music object at once.
		Menu.SoundStng(true);
		Menu.MusicStng(true);
		Menu.AimSensitivity(0.4f);
		Assert.Equal(0, PlayerPrefs.GetInt("Sounds"));
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Assert.False(Menu.heliaudiolistener.enabled);
		Assert.False(Menu.MusicGO.activeSelf);

		LoadMenu();
		// After a reload the toggles read true back from the stored 0s, along with the saved
		// sensitivity.
		Assert.True(Menu.soundToggle.isOn);
		Assert.True(Menu.musicToggle.isOn);
		Assert.Equal(0.4f, Menu.sensitivitybar.value);
		Assert.False(Menu.MusicGO.activeSelf);
		Assert.False(Layouts.Ears.enabled);

		// Storing sound as on, then reloading, enables both listeners again.
		Menu.SoundStng(false);
		LoadMenu();
		Assert.True(Layouts.Ears.enabled);
		Assert.True(Menu.heliaudiolistener.enabled);
	}

	[Fact]
	public void LevelsUnlockAndLivesRefillAndGateLoading() {
		// Environment1 at 3 unlocks the first three world-1 buttons, while world 2 keeps only one.
		PlayerPrefs.SetInt("Environment1", 3);
		PlayerPrefs.SetInt("Lives", 2);
		// The 2.5 minutes since the last life bring 2 lives up to 4 on load.
		PlayerPrefs.SetString("LastTimeLifeGiven", DateTime.Now.AddMinutes(-2.5).ToString());
		LoadMenu();
		Assert.Equal(new[] { true, true, true, false, false, false, false, false, false, false }, Menu.lvlButtonsE1.Select(b => b.interactable));
		Assert.Equal(1, Menu.lvlButtonsE2.Count(b => b.interactable));
		Assert.Equal(4, PlayerPrefs.GetInt("Lives"));
		Assert.Equal("Lives : 4", Menu.LifeTxt.text);

		// Within the minute no life is added.
		Run(1);
		Assert.Equal(4, PlayerPrefs.GetInt("Lives"));
		// Bought lives are not cut to 5, by a refill or by starting a level.
		PlayerPrefs.SetInt("Lives", 200);
		// An empty timestamp triggers no refill, so the count stays at 200.
		PlayerPrefs.SetString("LastTimeLifeGiven", "");
		LoadMenu();
		// Starting level 1 costs one life, taking 200 to 199.
		Application.LoadLevel(1);
		Assert.Equal(199, PlayerPrefs.GetInt("Lives"));
		LoadMenu();

		PlayerPrefs.SetInt("Lives", 0);
		// With 0 lives the menu stays on level 0, shows the warning with a wait time and saves 5
		// as LevelToLoad.
		Menu.LoadLevel(5);
		Run(0.02f);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Menu.NoLifeWarning.activeSelf);
		Assert.Equal(5, PlayerPrefs.GetInt("LevelToLoad"));
		Assert.Matches("wait [0-9]+ seconds", Menu.NoLifeMessageTxt.text);
		Menu.NoLifeWarningHide();
		Assert.False(Menu.NoLifeWarning.activeSelf);

		// The menu takes up Immortal on the next frame. Loading a level then shows the loading
		// screen and switches level after one frame.
		PlayerPrefs.SetInt("Immortal", 1);
		Run(0.02f);
		Assert.Equal("Lives : InFinite ", Menu.LifeTxt.text);
		LoadMenu();
		Assert.Equal("Lives : InFinite ", Menu.LifeTxt.text);
		Menu.LoadLevel(5);
		Assert.True(Menu.loadingScreen.activeSelf);
		Run(0.02f);
		Assert.Equal(5, Application.loadedLevel);
	}

	[Fact]
	public void GunChoiceWrapsBothWays() {
		LoadMenu();
		Assert.All(Menu.Guns, g => Assert.False(g.activeSelf));
		Func<string> shown = () => string.Join(",", Menu.Guns.Where(g => g.activeInHierarchy).Select(g => g.name));
		// The guns map Pistol to 2, Rifle to 3 and Sniper to 4. PrevGun from 2 wraps round to 4,
		// and two NxtGun calls from 4 end on 3.
		Menu.ShowGunMnu();
		Assert.Equal("Pistol", shown());
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedGun"));
		Menu.PrevGun();
		Assert.Equal("Sniper", shown());
		Assert.Equal(4, PlayerPrefs.GetInt("SelectedGun"));
		Menu.NxtGun();
		Menu.NxtGun();
		Assert.Equal("Rifle", shown());
		Assert.Equal(3, PlayerPrefs.GetInt("SelectedGun"));
		// Leaving for the world screen hides every gun.
		Menu.ShowWorld();
		Assert.Equal("", shown());
	}

	[Fact]
	public void RewardedAdLoadsTheSavedLevelOnlyWhenReady() {
		LoadMenu();
		PlayerPrefs.SetInt("Lives", 0);
		// With no lives this only saves 3 as the level to load later.
		Menu.LoadLevel(3);
		GameObject noInternet = Menu.GetComponent<MyRewardedAd>().NoInternetMessage;
		// With no ad initialised, ShowAd swaps the warning for the no-internet message and loads
		// nothing.
		Menu.ShowAd();
		Assert.False(Menu.NoLifeWarning.activeSelf);
		Assert.True(noInternet.activeSelf);
		Menu.GetComponent<MyRewardedAd>().HideNoInternetMessage();
		Assert.False(noInternet.activeSelf);
		Assert.Equal(0, Application.loadedLevel);

		// Once initialised, the ad loads the saved level 3 and leaves Lives at 0.
		Advertisement.Initialize("1234567", true);
		Menu.ShowAd();
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(0, PlayerPrefs.GetInt("Lives"));
	}

	[Fact]
	public void StoreAnswersUnpaidAndGrantsOnlyPaidPurchases() {
		// A fresh run: the store's one-time event subscription happens again.
		typeof(Initializestore).GetField("count", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		LoadMenu();
		Assert.Equal(StoreStatus.Ready, Initializestore.storeStatus);
		// Back from a level (which cost a life), the store is still ready.
		Application.LoadLevel(1);
		// Leaving the level brings the menu back.
		Layouts.Game.Exit();
		Run(0.02f);
		Assert.Equal(StoreStatus.Ready, Initializestore.storeStatus);

		var seen = new List<StoreStatus>();
		// Put ahead of the store's handlers, this records the status at the moment each
		// cancellation arrives. Both unpaid taps were still Busy then, and nothing was granted.
		StoreEvents.OnMarketPurchaseCancelled = (Action<PurchasableVirtualItem>)(i => seen.Add(Initializestore.storeStatus)) + StoreEvents.OnMarketPurchaseCancelled;
		Layouts.Store.Buy200Lives();
		Layouts.Store.BuyUnlimitedLives();
		Assert.Equal(new[] { StoreStatus.Busy, StoreStatus.Busy }, seen);
		Assert.Equal(StoreStatus.Ready, Initializestore.storeStatus);
		Assert.Equal(4, PlayerPrefs.GetInt("Lives"));
		Assert.Equal(0, PlayerPrefs.GetInt("Immortal"));
		Assert.Equal(0, PlayerPrefs.GetInt("AdsPurchased"));

		// A deferred purchase or a store error also frees the store.
		Initializestore.storeStatus = StoreStatus.Busy;
		StoreEvents.OnMarketPurchaseDeferred(Storeitems.Lives200, "pending");
		Assert.Equal(StoreStatus.Ready, Initializestore.storeStatus);
		Initializestore.storeStatus = StoreStatus.Busy;
		StoreEvents.OnUnexpectedStoreError(3);
		Assert.Equal(StoreStatus.Ready, Initializestore.storeStatus);

		// While not ready a tap buys nothing.
		Initializestore.storeStatus = StoreStatus.NotReady;
		// NotReady blocks the purchase, so no third cancellation is recorded.
		Layouts.Store.Buy200Lives();
		Assert.Equal(2, seen.Count);

		// A paid Lives200 sets 200 lives and AdsPurchased, and frees the store.
		StoreEvents.OnMarketPurchase(Storeitems.Lives200, "", new Dictionary<string, string>());
		Assert.Equal(200, PlayerPrefs.GetInt("Lives"));
		Assert.Equal(1, PlayerPrefs.GetInt("AdsPurchased"));
		Assert.Equal(0, PlayerPrefs.GetInt("Immortal"));
		Assert.Equal(StoreStatus.Ready, Initializestore.storeStatus);
		StoreEvents.OnMarketPurchase(Storeitems.InfiniteLives, "", new Dictionary<string, string>());
		Assert.Equal(1, PlayerPrefs.GetInt("Immortal"));

		PlayerPrefs.SetInt("Immortal", 0);
		// Restoring with nothing owned keeps Immortal off. Once the inventory holds the unlimited
		// item, restoring turns it on.
		Layouts.Store.RestorePurchase();
		Assert.Equal(0, PlayerPrefs.GetInt("Immortal"));
		StoreInventory.GiveItem(Storeitems.UnlimitedLives_ID, 1);
		Layouts.Store.RestorePurchase();
		Assert.Equal(1, PlayerPrefs.GetInt("Immortal"));
		Assert.Equal(StoreStatus.Ready, Initializestore.storeStatus);
	}

	[Fact]
	public void LeaderboardTakesScoresOnlyWhileSignedIn() {
		LoadMenu();
		// Loading the menu has already signed in.
		Assert.True(Social.localUser.authenticated);
		CheckScript lb = Layouts.LeaderBoard;
		string log = Output(() => { lb.OnAddScoreToLeaderBorad(); lb.OnShowLeaderBoard(); });
		Assert.Contains("Update Score Success", log);
		Assert.Contains("best 1000", log);
		lb.OnLogOut();
		Assert.False(Social.localUser.authenticated);
		// Signed out, adding a score writes nothing at all.
		Assert.Equal("", Output(lb.OnAddScoreToLeaderBorad));
		lb.LogIn();
		Assert.True(Social.localUser.authenticated);
	}
}
