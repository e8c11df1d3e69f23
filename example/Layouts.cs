using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds what the game's two scenes would hold, with the public fields set as the
/// scene files would set them. Level 0 is the menu, levels 1 to 20 the battle. Missing art is a
/// blank Texture.
/// </summary>
public static class Layouts {

	// The menu's objects, kept for the host to read.
	public static MyMainMenu Menu;
	public static ButtonActions Store;
	public static CheckScript LeaderBoard;
	public static Renderer Grass;
	public static AudioListener Ears;

	// The battle's objects.
	public static GameController Game;
	public static EnemyPool Pool;
	public static Carrier Carrier;
	public static NPCAI[] Enemies, Friends;
	public static FPSPlayer Player;
	public static AutoTarget AutoAim;
	public static TargetDesignator Designator;
	public static AirPlaneAI AirPlane;
	public static TankAI Tank;
	public static ChopperAI Chopper;
	public static ScreenTouch Touch;
	public static MyClassicJoy Joystick;
	public static AmmoText Ammo;
	public static Text AmmoLabel;
	public static LookAtPlayer Sign;
	public static Slider HealthBar;
	public static Transform[] CoverPoints;

	public static void Register() {
		Engine.Levels[0] = BuildMenu;
		for (int i = 1; i <= 20; i++) {
			Engine.Levels[i] = BuildBattle;
		}
	}

	static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] types) {
		GameObject g = new GameObject(name, types);
		g.transform.SetParent(parent, false);
		g.transform.localPosition = localPosition;
		return g;
	}

	static GameObject Make(string name, params Type[] types) {
		return Make(name, null, Vector3.zero, types);
	}

	static T Make<T>(string name) where T : Component {
		return Make(name, typeof(T)).GetComponent<T>();
	}

	static void BuildMenu() {
		GameObject canvas = Make("Canvas");
		Func<string, GameObject> panel = n => Make(n, canvas.transform, Vector3.zero);
		Menu = Make("Menu", typeof(AudioSource), typeof(MyMainMenu), typeof(MyRewardedAd)).GetComponent<MyMainMenu>();
		Menu.MainPanel = panel("MainPanel");
		Menu.WorldPanel = panel("WorldPanel");
		Menu.loadingScreen = panel("LoadingScreen");
		Menu.StoreScreen = panel("StoreScreen");
		Menu.SettingScreen = panel("SettingScreen");
		Menu.GunSelectionPanel = panel("GunSelectionPanel");
		Menu.GunsParent = Make("Guns");
		Menu.HelpScreen = panel("HelpScreen");
		Menu.LevelPanels = new[] { panel("Environment1Levels"), panel("Environment2Levels") };
		Menu.MusicGO = Make("Music", typeof(AudioSource));
		Menu.musicToggle = Make<Toggle>("MusicToggle");
		// The scene starts with the sound toggle on, since Awake runs ShowMain before it reads the
		// click sound.
		Menu.soundToggle = Make<Toggle>("SoundToggle");
		Menu.soundToggle.isOn = true;
		Menu.sensitivitybar = Make<Slider>("SensitivityBar");
		Menu.lvlButtonsE1 = new Button[10];
		Menu.lvlButtonsE2 = new Button[10];
		for (int i = 0; i < 10; i++) {
			Menu.lvlButtonsE1[i] = Make("Level" + (i + 1), Menu.LevelPanels[0].transform, Vector3.zero, typeof(Button)).GetComponent<Button>();
			Menu.lvlButtonsE2[i] = Make("Level" + (i + 11), Menu.LevelPanels[1].transform, Vector3.zero, typeof(Button)).GetComponent<Button>();
		}
		Menu.Guns = new[] { Make("Pistol", Menu.GunsParent.transform, Vector3.zero), Make("Rifle", Menu.GunsParent.transform, Vector3.zero), Make("Sniper", Menu.GunsParent.transform, Vector3.zero) };
		Menu.heliaudiolistener = Make<AudioSource>("Helicopter");
		Menu.LifeTxt = Make<Text>("LifeText");
		Menu.ScoreTxt = Make<Text>("ScoreText");
		Menu.NoLifeWarning = panel("NoLifeWarning");
		Menu.NoLifeMessageTxt = Make("NoLifeMessage", Menu.NoLifeWarning.transform, Vector3.zero, typeof(Text)).GetComponent<Text>();
		Menu.GetComponent<MyRewardedAd>().NoInternetMessage = panel("NoInternetMessage");
		Menu.NoLifeWarning.SetActive(false);
		Menu.GetComponent<MyRewardedAd>().NoInternetMessage.SetActive(false);
		Store = Make("Store", typeof(ButtonActions), typeof(Initializestore)).GetComponent<ButtonActions>();
		LeaderBoard = Make<CheckScript>("LeaderBoard");
		LeaderBoard.tag = "LeaderBoard";
		LeaderBoard.leaderboard = LeaderboardIds.leaderboard_best_scorer;
		Ears = Make("Camera", typeof(Camera), typeof(AudioListener), typeof(SoundPrefs)).GetComponent<AudioListener>();
		Grass = Make("Grass", typeof(Renderer), typeof(WaveAnimator)).GetComponent<Renderer>();
		Grass.material.SetVector("_WaveAndDistance", new Vector4(0, 0, 0, 1));
	}

	static GameObject Weapon(Transform parent, Vector3 localPosition, float lethality) {
		GameObject gun = Make("Gun", parent, localPosition, typeof(Rigidbody), typeof(AudioSource), typeof(Weapon));
		gun.GetComponent<Rigidbody>().isKinematic = true;
		Weapon w = gun.GetComponent<Weapon>();
		w.lethality = lethality;
		w.barrel = Make("Muzzle", gun.transform, new Vector3(0, 0, 0.6f)).transform;
		return gun;
	}

	static SphereCollider Sphere(GameObject g, float radius, bool trigger) {
		SphereCollider c = g.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	public static NPCAI Soldier(string name, string tag, Vector3 position, float facing, float lethality, Vector3 start) {
		GameObject s = Make(name, typeof(Animator), typeof(NavMeshAgent), typeof(AudioSource), typeof(MyNPCHealth), typeof(NPCSight), typeof(NPCCover), typeof(NPCAI), typeof(NPCInverseKinematics));
		s.tag = tag;
		s.transform.position = position;
		s.transform.rotation = Quaternion.Euler(new Vector3(0, facing, 0));
		Sphere(s, 30, true);
		s.GetComponent<NavMeshAgent>().speed = 3;
		s.GetComponent<MyNPCHealth>().hurtSound = new AudioClip();
		s.GetComponent<MyNPCHealth>().DieSound = new AudioClip();
		foreach (Vector3 part in new[] { new Vector3(0, 1.1f, 0), new Vector3(0, 0.4f, 0) }) {
			GameObject p = Make("BodyPart", s.transform, part, typeof(BodyPart));
			p.layer = 13;
			p.tag = tag == "BadGuy" ? "Flesh" : "Untagged";
			p.GetComponent<BodyPart>().damagefactor = 1;
			Sphere(p, 0.45f, false);
		}
		NPCAI ai = s.GetComponent<NPCAI>();
		ai.Gun = Weapon(s.transform, new Vector3(0.3f, 1.3f, 0.3f), lethality).GetComponent<Weapon>();
		ai.aimaccuracyerror = 0.1f;
		ai.startMovPosition = Make("StartMove", null, start).transform;
		NPCInverseKinematics ik = s.GetComponent<NPCInverseKinematics>();
		ik.leftHandGrip = Make("LeftGrip", ai.Gun.transform, new Vector3(0, 0, 0.3f)).transform;
		ik.rightHandGrip = Make("RightGrip", ai.Gun.transform, new Vector3(0, -0.1f, -0.1f)).transform;
		ik.idealElbowPos = Make("LeftElbow", s.transform, new Vector3(-0.3f, 1.1f, 0.2f)).transform;
		ik.rightElbowPos = Make("RightElbow", s.transform, new Vector3(0.4f, 1f, 0)).transform;
		return ai;
	}

	static GameObject Vehicle(string name, Vector3 position, float sight, float lethality, out Weapon gun) {
		GameObject v = Make(name, null, position, typeof(VehicleSight));
		v.tag = "Vehicle";
		Sphere(v, sight, true);
		Sphere(Make("Hull", v.transform, new Vector3(0, 1, 0)), 2, false);
		VehicleSight vs = v.GetComponent<VehicleSight>();
		vs.EyePosition = Make("Eye", v.transform, new Vector3(0, 2.5f, 2.5f)).transform;
		gun = Weapon(v.transform, new Vector3(0, 2, 2.5f), lethality).GetComponent<Weapon>();
		return v;
	}

	static void BuildBattle() {
		// Menus and the on-screen controls.
		GameObject canvas = Make("Canvas");
		Func<string, GameObject> panel = n => Make(n, canvas.transform, Vector3.zero);
		Game = Make<GameController>("GameController");
		Game.PauseMenu = panel("PauseMenu");
		Game.SuccessMenu = panel("SuccessMenu");
		Game.GameControls = panel("GameControls");
		Game.GameOverMenu = panel("GameOverMenu");
		Game.LoadingScreen = panel("LoadingScreen");
		Game.nextButton = Make("NextButton", Game.SuccessMenu.transform, Vector3.zero, typeof(Button));
		Game.worldName = Application.loadedLevel <= 10 ? "Environment1" : "Environment2";
		HealthBar = Make<Slider>("HealthBar");
		HealthBar.tag = "HealthBar";
		HealthBar.value = 1;
		GameObject joy = Make("Joystick", Game.GameControls.transform, Vector3.zero, typeof(RectTransform), typeof(Image), typeof(MyClassicJoy));
		RectTransform joyRect = (RectTransform)joy.transform;
		// Pivot at the bottom-right corner of a 200 × 200 stick at the screen's bottom-left.
		joyRect.pivot = new Vector2(1, 0);
		joyRect.sizeDelta = new Vector2(200, 200);
		joyRect.position = new Vector3(220, 20, 0);
		Make("Knob", joy.transform, Vector3.zero, typeof(RectTransform), typeof(Image));
		Joystick = joy.GetComponent<MyClassicJoy>();
		Touch = Make("TouchInput", Game.GameControls.transform, Vector3.zero, typeof(ScreenTouch)).GetComponent<ScreenTouch>();
		Touch.movjoy = Joystick;
		Touch.joyImage = new Texture();
		Ammo = Make<AmmoText>("AmmoSource");
		Ammo.tag = "ammo";
		Ammo.ammoGui = 30;
		Ammo.ammoGui2 = 90;
		AmmoLabel = Make("AmmoLabel", canvas.transform, Vector3.zero, typeof(Text), typeof(AmmoCanvas)).GetComponent<Text>();
		Make<ScoreManager>("ScoreManager");

		// The player, with auto-aim and the air-strike designator.
		GameObject player = Make("Player", null, new Vector3(0, 1, -40), typeof(FPSPlayer), typeof(TargetDesignator));
		player.tag = "Player";
		Sphere(player, 1, false);
		Player = player.GetComponent<FPSPlayer>();
		GameObject aim = Make("AutoTarget", player.transform, new Vector3(0, 0.6f, 0), typeof(AutoTarget));
		Sphere(aim, 80, true);
		AutoAim = aim.GetComponent<AutoTarget>();
		AutoAim.crosshairTexture = Make("Crosshair", canvas.transform, Vector3.zero, typeof(GUITexture)).GetComponent<GUITexture>();
		Designator = player.GetComponent<TargetDesignator>();
		Designator.RayOriginator = Make("Designator", player.transform, new Vector3(0, 0.5f, 0.5f)).transform;
		Sign = Make<LookAtPlayer>("Sign");
		Sign.transform.position = new Vector3(10, 0, -30);
		Sign.player = player.transform;

		// Bullets, missile and explosion prefabs, kept out of the live scene.
		GameObject bullet = Make("Bullet", typeof(BulletMvmnt));
		bullet.SetActive(false);
		BulletPool bag = Make<BulletPool>("BagOfBullets");
		bag.tag = "BagOfBullets";
		bag.BulletPoolSize = 20;
		bag.Bullet = Engine.Prefab(bullet);
		GameObject missile = Make("Missile", typeof(Rigidbody), typeof(Missile));
		Sphere(missile, 0.5f, false);
		Missile m = missile.GetComponent<Missile>();
		m.Speed = 80;
		m.TurnSpeed = 0.3f;
		m.Trail = Make("Trail", missile.transform, new Vector3(0, 0, -1));
		m.ExplosionGO = Make("Explosion");
		m.ExplosionGO.tag = "Explosion";
		Engine.Prefab(m.ExplosionGO);
		AirPlane = Make("AirPlane", typeof(AirPlaneAI)).GetComponent<AirPlaneAI>();
		AirPlane.StartPos = Make("PlaneStart", null, new Vector3(0, 60, -300)).transform;
		AirPlane.StopPos = Make("PlaneStop", null, new Vector3(0, 60, 300)).transform;
		AirPlane.EyePos = Make("PlaneEye", AirPlane.transform, new Vector3(0, -1, 3)).transform;
		AirPlane.MissileGO = Engine.Prefab(missile);
		AirPlane.Speed = 60;
		AirPlane.gameObject.SetActive(false);
		Designator.AirStrikeAirPlane = AirPlane;

		// Soldiers, the positions they move between, and cover.
		Friends = new[] { Soldier("Friend1", "GoodGuy", new Vector3(-5, 0, 0), 0, 10, new Vector3(-5, 0, 3)), Soldier("Friend2", "GoodGuy", new Vector3(5, 0, 0), 0, 10, new Vector3(5, 0, 3)), Soldier("Friend3", "GoodGuy", new Vector3(0, 0, -3), 0, 10, Vector3.zero) };
		foreach (Vector3 p in new[] { new Vector3(-8, 0, 10), new Vector3(0, 0, 12), new Vector3(8, 0, 10) }) {
			Make("AttackingPosition", null, p).tag = "Attacking Position";
		}
		CoverPoints = new Transform[3];
		for (int i = 0; i < 3; i++) {
			GameObject cover = Make("Cover", null, new Vector3(-12 + 12 * i, 0, -6));
			cover.tag = "Cover";
			CoverPoints[i] = cover.transform;
			Sphere(Make("Crate", null, new Vector3(-12 + 12 * i, 0.5f, -4.5f)), 1, false);
		}

		// The enemies arrive by carrier: it starts at base with all four seats taken, drops them
		// and comes back for the dead. Each drop sends them to their start point on the field.
		Pool = Make<EnemyPool>("EnemyPool");
		Pool.EnemyDeployNumber = 4;
		Carrier = Make("Carrier", null, new Vector3(20, 5, 45), typeof(Carrier)).GetComponent<Carrier>();
		Carrier.tag = "Carrier";
		Carrier.maxTroops = 4;
		Carrier.speed = 10;
		Carrier.stoppingDistance = 1;
		Carrier.StartPos = Make("CarrierBase", null, new Vector3(20, 5, 45)).transform;
		Carrier.TroopsDropPos = Make("DropPoint", null, new Vector3(0, 0, 45)).transform;
		Carrier.ReturnPos = Carrier.StartPos;
		Enemies = new NPCAI[4];
		for (int i = 0; i < 4; i++) {
			Vector3 seat = new Vector3(i < 2 ? -1 : 1, 0, i % 2 == 0 ? -1 : 1);
			Make("Seat", Carrier.transform, seat, typeof(Seat));
			Enemies[i] = Soldier("Enemy" + (i + 1), "BadGuy", Carrier.transform.position + seat, 180, 0.5f, new Vector3(-6 + 4 * i, 0, 25));
			Enemies[i].transform.SetParent(Carrier.transform);
		}

		// Vehicles.
		Weapon tankGun, chopperGun;
		GameObject tank = Vehicle("Tank", new Vector3(-30, 0, 70), 45, 0.5f, out tankGun);
		tank.AddComponent<NavMeshAgent>().speed = 4;
		Tank = tank.AddComponent<TankAI>();
		Tank.SpawnTime = 12;
		Tank.AttackingPlace = Make("TankPlace", null, new Vector3(-15, 0, 40)).transform;
		Tank.Turret = Make("Turret", tank.transform, new Vector3(0, 2, 0)).transform;
		tankGun.transform.SetParent(Tank.Turret);
		Tank.Gun = tankGun;
		Tank.aimaccuracyerror = 0.2f;
		GameObject chopper = Vehicle("Chopper", new Vector3(40, 15, 0), 30, 0.5f, out chopperGun);
		Chopper = chopper.AddComponent<ChopperAI>();
		Chopper.gun = chopperGun;
		Chopper.Speed = 8;
		Chopper.TurnSpeed = 1;
		Chopper.stoppingDistance = 3;
		Chopper.WayPointParent = Make("Waypoints", null, new Vector3(40, 15, 0)).transform;
		foreach (Vector3 p in new[] { new Vector3(40, 15, 40), new Vector3(20, 15, 40), new Vector3(20, 15, 0) }) {
			Make("Waypoint", null, p).transform.SetParent(Chopper.WayPointParent);
		}
		Game.mypool = Pool;
		Game.VehicleSet = new[] { tank, chopper };
	}
}
