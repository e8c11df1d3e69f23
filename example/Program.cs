using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;

/// <summary>
/// Plays Unity's part for one scripted session: loads the menu, goes through the UI handlers and
/// touches as a player would, plays level 1 until it is won or lost, and prints what the scripts
/// changed. The scripts' own log lines are silenced; only this transcript is printed.
/// </summary>
public static class Program {

	static TextWriter say;
	static float clock;

	static void Frames(float seconds) {
		for (float t = 0; t < seconds && !Engine.quit; t += 0.02f) {
			Engine.Frame(0.02f);
			clock += 0.02f;
		}
	}

	static string Shown(params GameObject[] panels) {
		return string.Join(", ", panels.Where(p => p.activeInHierarchy).Select(p => p.name));
	}

	static void MenuState(string step) {
		MyMainMenu m = Layouts.Menu;
		say.WriteLine("{0}: shown [{1}]; {2}; {3}", step, Shown(new[] { m.MainPanel, m.WorldPanel, m.StoreScreen, m.SettingScreen, m.GunSelectionPanel, m.HelpScreen, m.loadingScreen, m.NoLifeWarning }.Concat(m.LevelPanels).ToArray()), m.LifeTxt.text, m.ScoreTxt.text);
	}

	static void BattleState() {
		say.WriteLine("  t={0,4:F0}s enemies left {1}, vehicles {2}, player health {3:F0}, friends {4}, score {5} (HUD {6})",
			clock, GameObject.FindGameObjectsWithTag("BadGuy").Length,
			string.Join("/", Layouts.Game.VehicleSet.Select(v => v ? (v.activeSelf ? "alive" : "waiting") : "destroyed")),
			Layouts.Player.hitPoints, GameObject.FindGameObjectsWithTag("GoodGuy").Length, PlayerPrefs.GetInt("Score", 0), ScoreManager.Score);
	}

	// The player marks the vehicle with the designator; the call is answered only when a strike is
	// available and the ray reaches the vehicle.
	static void AirStrike(Transform target) {
		Layouts.Designator.RayOriginator.LookAt(target.position + Vector3.up);
		Layouts.Designator.CallAirStrike();
		if (Layouts.AirPlane.gameObject.activeSelf) {
			say.WriteLine("  t={0,4:F0}s air strike called on {1}: the plane is on its way", clock, target.name);
		}
	}

	public static void Main() {
		say = Console.Out;
		Console.SetOut(TextWriter.Null);
		Layouts.Register();
		Advertisement.Initialize("1234567", true);
		Application.LoadLevel(0);
		Frames(0.1f);
		MyMainMenu m = Layouts.Menu;
		MenuState("Menu");
		say.WriteLine("Level buttons usable: {0}", m.lvlButtonsE1.Concat(m.lvlButtonsE2).Count(b => b.interactable));

		m.ShowSettings();
		m.SoundStng(false);
		m.MusicStng(true);
		m.AimSensitivity(1.5f);
		say.WriteLine("Settings: Sounds={0} Music={1} Sensitivity={2}; music playing {3}", PlayerPrefs.GetInt("Sounds"), PlayerPrefs.GetInt("Music"), PlayerPrefs.GetFloat("Sensitivity"), m.MusicGO.activeSelf);
		m.ShowMain();

		m.ShowGunMnu();
		m.NxtGun();
		say.WriteLine("Gun: {0} shown, SelectedGun={1}", string.Join(",", m.Guns.Where(g => g.activeInHierarchy).Select(g => g.name)), PlayerPrefs.GetInt("SelectedGun"));

		m.ShowStore();
		say.WriteLine("Store: {0}", Initializestore.storeStatus);
		Layouts.Store.BuyUnlimitedLives();
		say.WriteLine("Store after buying unlimited lives: {0}, Immortal={1} (the store stand-in answers unpaid)", Initializestore.storeStatus, PlayerPrefs.GetInt("Immortal", 0));

		m.ShowMain();
		m.ShowWorld();
		m.ShowLevels(0);
		MenuState("World 1");
		m.LoadLevel(1);
		Frames(0.1f);
		say.WriteLine("Level {0} loaded: {1}, lives saved {2}", Application.loadedLevel, Layouts.Game.name, PlayerPrefs.GetInt("Lives"));
		BattleState();

		Layouts.Joystick.OnPointerDown(new PointerEventData { position = new Vector2(120, 210) });
		Frames(0.02f);
		say.WriteLine("Joystick pushed up: input {0}, forward {1}, knob at {2}", Layouts.Joystick.InputValues, ScreenTouch.mvmntF, Layouts.Joystick.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().rectTransform.anchoredPosition);
		Layouts.Joystick.OnPointerUp(new PointerEventData());
		Input.touches = new[] { new Touch { position = new Vector2(900, 400), phase = TouchPhase.Began } };
		Frames(0.02f);
		Input.touches = new[] { new Touch { position = new Vector2(910, 395), deltaPosition = new Vector2(10, -5), phase = TouchPhase.Moved } };
		Engine.Frame(0.02f);
		say.WriteLine("Aiming touch: AimH {0}, AimV {1}, marker drawn {2}", ScreenTouch.AimH, ScreenTouch.AimV, GUI.drawn.Count);

		float nextReport = 0;
		while (clock < 120 && !Layouts.Game.SuccessMenu.activeSelf && !Layouts.Game.GameOverMenu.activeSelf) {
			if (clock >= nextReport) {
				BattleState();
				nextReport += 5;
			}
			GameObject vehicle = Layouts.Game.VehicleSet.FirstOrDefault(v => v != null && v.activeSelf);
			if (vehicle != null && !Layouts.AirPlane.gameObject.activeSelf) {
				AirStrike(vehicle.transform);
			}
			Frames(0.5f);
		}
		BattleState();
		say.WriteLine("Outcome: {0}; Environment1={1}, lives {2}", Layouts.Game.SuccessMenu.activeSelf ? "level won" : Layouts.Game.GameOverMenu.activeSelf ? "game over" : "undecided", PlayerPrefs.GetInt("Environment1", 1), PlayerPrefs.GetInt("Lives"));

		Layouts.Game.Exit();
		Frames(0.1f);
		MenuState("Back in the menu");
		say.WriteLine("Store: {0}", Initializestore.storeStatus);
		say.WriteLine("Level buttons usable: {0}", Layouts.Menu.lvlButtonsE1.Concat(Layouts.Menu.lvlButtonsE2).Count(b => b.interactable));
		Layouts.Menu.Quit();
		say.WriteLine("Quit: {0}", Engine.quit);
	}
}
