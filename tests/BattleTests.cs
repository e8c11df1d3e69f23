/*
 * xUnit tests that load the menu or a battle scene through the Host base, reshape it by
 * destroying, moving or disabling units, step the game with Run and check game state: winning and
 * losing a level, touch controls, auto aim, shooting, soldier, carrier, tank, chopper and
 * air-strike behaviour, and the HUD. Every test loads a scene with LoadMenu or LoadBattle before
 * it reads Layouts, whose members reach into that scene. Place and Remove mimic a carrier drop and
 * clear away units, so each scenario keeps only the units it needs. Time-based checks bracket a
 * moment between two Run calls, such as 11.9 s and 12.1 s for the tank's spawn.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BattleTests : Host {

	/// <summary>
	/// A property, not a field, so Layouts.Game is read again at each use.
	/// </summary>
	GameController Game { get { return Layouts.Game; } }

	/// <summary>
	/// Soldiers keep their health on a MyNPCHealth component beside NPCAI; setting its Health
	/// drives the hurt and death paths checked below.
	/// </summary>
	static MyNPCHealth Health(NPCAI soldier) {
		return soldier.GetComponent<MyNPCHealth>();
	}

	// Out of the carrier and facing the friends, as a drop would leave it, with its start point there.
	static NPCAI Place(NPCAI enemy, Vector3 position) {
		enemy.transform.parent = null;
		enemy.transform.position = position;
		// The start point moves with the soldier, so where it stands is where it was sent.
		enemy.startMovPosition.position = position;
		// A turn of 180° about y takes forward from (0, 0, 1) to (0, 0, -1).
		enemy.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
		return enemy;
	}

	/// <summary>
	/// Through params this takes single units or whole arrays such as Layouts.Friends; the stub
	/// Destroy acts at once, so the units are gone before the next Run.
	/// </summary>
	static void Remove(params Component[] parts) {
		foreach (Component c in parts) {
			Object.Destroy(c.gameObject);
		}
	}

	[Fact]
	public void LevelIsWonWhenQuotaUsedEnemiesDownAndVehiclesGone() {
		LoadMenu();
		// Level 11 is the first of the second world, as the level buttons checked at the end show.
		Application.LoadLevel(11);
		Assert.False(Game.PauseMenu.activeSelf || Game.SuccessMenu.activeSelf || Game.GameOverMenu.activeSelf || Game.LoadingScreen.activeSelf);
		Assert.Equal(4, PlayerPrefs.GetInt("Lives"));
		Assert.True(Game.nextButton.activeSelf);

		// Pause toggles: the first call stops time and swaps the controls for the pause menu, the
		// second restores timeScale 1 and the controls.
		Game.Pause();
		Assert.Equal(0, Time.timeScale);
		Assert.True(Game.PauseMenu.activeSelf);
		Assert.False(Game.GameControls.activeSelf);
		Game.Pause();
		Assert.Equal(1, Time.timeScale);
		Assert.True(Game.GameControls.activeSelf);

		// With the tank gone, the chopper is the one vehicle left to hold back the win.
		Remove(Layouts.Tank);
		Run(4);
		foreach (NPCAI e in Layouts.Enemies) {
			Health(e).Health = 0;
		}
		// Enemies are gone, but the chopper still flies and the quota check comes at 10 s.
		Run(8.1f);
		Assert.False(Game.SuccessMenu.activeSelf);
		Remove(Layouts.Chopper);
		// Output gathers what is printed during the run; the score update message must be among
		// it.
		string log = Output(() => Run(3));
		Assert.True(Game.SuccessMenu.activeSelf);
		Assert.False(Game.GameControls.activeSelf);
		Assert.Equal(0, Time.timeScale);
		// The value 12 matches the level 12 button that opens in world 2; Lives has grown from 4
		// to 5.
		Assert.Equal(12, PlayerPrefs.GetInt("Environment2"));
		Assert.Equal(5, PlayerPrefs.GetInt("Lives"));
		Assert.Contains("Update Score Success", log);

		// Next leads to level 12; Restart and Exit are checked the same way, each after one short
		// Run.
		Game.Next();
		Run(0.02f);
		Assert.Equal(12, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		Application.LoadLevel(10);
		// Unlike level 11, level 10 hides the next button.
		Assert.False(Layouts.Game.nextButton.activeSelf);
		Layouts.Game.Restart();
		Run(0.02f);
		Assert.Equal(10, Application.loadedLevel);
		Layouts.Game.Exit();
		Run(0.02f);
		Assert.Equal(0, Application.loadedLevel);
		// Levels 11 and 12 are open in world 2; world 1 keeps its first level only.
		Assert.Equal(new[] { true, true, false, false, false, false, false, false, false, false }, Layouts.Menu.lvlButtonsE2.Select(b => b.interactable));
		Assert.Equal(1, Layouts.Menu.lvlButtonsE1.Count(b => b.interactable));
	}

	[Fact]
	public void PlayerShotDownEndsTheGame() {
		LoadMenu();
		// No lives left, and loading the level does not add one.
		PlayerPrefs.SetInt("Lives", 0);
		Application.LoadLevel(1);
		Assert.Equal(0, PlayerPrefs.GetInt("Lives"));
		// Two hits of 60: after the first the player still lives and no game-over menu shows; the
		// second goes past zero, yet hitPoints reads 0.
		Layouts.Player.ApplyDamage(60, null, false);
		Run(0.02f);
		Assert.False(Game.GameOverMenu.activeSelf);
		Layouts.Player.ApplyDamage(60, null, false);
		Run(0.02f);
		Assert.Equal(0, Layouts.Player.hitPoints);
		Assert.True(Game.GameOverMenu.activeSelf);
		Assert.False(Game.GameControls.activeSelf);
		Assert.Equal(0, Time.timeScale);
		// The game over is counted once under the adds key.
		Assert.Equal(1, PlayerPrefs.GetInt("adds"));
	}

	[Fact]
	public void TouchControlsMoveAimAndPulseButtons() {
		// Sensitivity 2 scales the aim deltas below: a move of (10, 4) gives AimH 20 and AimV 8.
		PlayerPrefs.SetFloat("Sensitivity", 2);
		LoadBattle();
		Run(0.02f);
		MyClassicJoy joy = Layouts.Joystick;
		RectTransform knob = (RectTransform)joy.transform.GetChild(0);
		// The stick spans x 20..220 and y 20..220 with its pivot at the bottom-right (220, 20).
		joy.OnPointerDown(new PointerEventData { position = new Vector2(220, 120) });
		// (220, 120) lies on the right edge at mid height, 100 px right of the centre (120, 120),
		// so the input is (1, 0).
		Assert.Equal(1, joy.InputValues.x, 3);
		Assert.Equal(0, joy.InputValues.y, 3);
		Assert.Equal(200 * Mathf.Abs(1.41421f) / 4, knob.anchoredPosition.x, 1);
		Run(0.02f);
		// The direction flags follow the stick only after a Run step, not during the pointer
		// event.
		Assert.True(ScreenTouch.mvmntR);
		Assert.False(ScreenTouch.mvmntF || ScreenTouch.mvmntL || ScreenTouch.mvmntB);
		// 30 px right of the centre is not enough to keep mvmntR set.
		joy.OnDrag(new PointerEventData { position = new Vector2(150, 120) });
		Run(0.02f);
		Assert.False(ScreenTouch.mvmntR || ScreenTouch.mvmntB);
		// (0, 0) lies past the bottom-left corner; the input is still cut to length 1 and points
		// left and back.
		joy.OnDrag(new PointerEventData { position = new Vector2(0, 0) });
		Assert.Equal(1, joy.InputValues.magnitude, 3);
		Run(0.02f);
		Assert.True(ScreenTouch.mvmntL && ScreenTouch.mvmntB);
		// Letting go zeroes both the input and the knob offset.
		joy.OnPointerUp(new PointerEventData());
		Assert.Equal(0, joy.InputValues.magnitude);
		Assert.Equal(0, knob.anchoredPosition.magnitude);

		// A touch that begins on the stick does not aim.
		Input.touches = new[] { new Touch { position = new Vector2(100, 100), phase = TouchPhase.Began } };
		Run(0.02f);
		Input.touches = new[] { new Touch { position = new Vector2(109, 109), deltaPosition = new Vector2(9, 9), phase = TouchPhase.Moved } };
		Run(0.02f);
		// After a touch that began on the stick, auto target stays on, aim stays 0 and nothing is
		// drawn.
		Assert.True(ScreenTouch.autoTargetSelected);
		Assert.Equal(0, ScreenTouch.AimH);
		Assert.Empty(GUI.drawn);

		// A touch away from the stick turns auto target off and draws one marker near the touch
		// point.
		Input.touches = new[] { new Touch { position = new Vector2(800, 400), phase = TouchPhase.Began } };
		Run(0.02f);
		Assert.False(ScreenTouch.autoTargetSelected);
		Rect marker = GUI.drawn.Single().Key;
		Assert.Equal(800 - 64, marker.position.x);
		Assert.Equal(720 - 400 - 90, marker.position.y);
		Assert.Equal(128, marker.size.y);
		// Aim is the touch delta times Sensitivity: 10 × 2 = 20 across and 4 × 2 = 8 up.
		Input.touches = new[] { new Touch { position = new Vector2(810, 404), deltaPosition = new Vector2(10, 4), phase = TouchPhase.Moved } };
		Run(0.02f);
		Assert.Equal(20, ScreenTouch.AimH);
		Assert.Equal(8, ScreenTouch.AimV);
		// A further step with the same touches gives aim back to auto target.
		Run(0.02f);
		Assert.True(ScreenTouch.autoTargetSelected);
		Assert.Equal(0, ScreenTouch.AimH);
		// The aiming finger lifts while a finger on the stick stays down and becomes the first touch.
		Input.touches = new[] { new Touch { position = new Vector2(810, 404), phase = TouchPhase.Ended }, new Touch { fingerId = 1, position = new Vector2(100, 100), phase = TouchPhase.Began } };
		Run(0.02f);
		Input.touches = new[] { new Touch { fingerId = 1, position = new Vector2(109, 109), deltaPosition = new Vector2(9, 9), phase = TouchPhase.Moved } };
		Run(0.02f);
		Assert.True(ScreenTouch.autoTargetSelected);
		Assert.Equal(0, ScreenTouch.AimH);

		// Startfiring and Stopfiring set and clear firing, Zoom flips zoom, and the other four
		// buttons raise flags that the next Run clears.
		ScreenTouch t = Layouts.Touch;
		t.Startfiring();
		Assert.True(ScreenTouch.firing);
		t.Stopfiring();
		Assert.False(ScreenTouch.firing);
		bool zoom = ScreenTouch.zoom;
		t.Zoom();
		Assert.NotEqual(zoom, ScreenTouch.zoom);
		t.PickUp();
		t.ChangeWpn();
		t.CrouchOrStand();
		t.Reload();
		Assert.True(ScreenTouch.Pick && ScreenTouch.WpnChng && ScreenTouch.crouch && ScreenTouch.reload);
		Run(0.02f);
		Assert.False(ScreenTouch.Pick || ScreenTouch.WpnChng || ScreenTouch.crouch || ScreenTouch.reload);
	}

	[Fact]
	public void AutoAimLocksAVisibleEnemyAndPrunesTheDead() {
		LoadBattle();
		Remove(Layouts.Friends);
		Remove(Layouts.Enemies[2], Layouts.Enemies[3]);
		// Both enemies stand 20 ahead of the player's side, 5 to either side of it.
		Place(Layouts.Enemies[0], new Vector3(-5, 0, 20));
		Place(Layouts.Enemies[1], new Vector3(5, 0, 20));
		Run(0.1f);
		Assert.True(ScreenTouch.autoTargetSelected);
		// Enemy1 stands 5 to the left: the offset is clamped to 0.2.
		Assert.Equal(0.2f, ScreenTouch.AimH, 3);
		Assert.Equal(-0.1f, ScreenTouch.AimV, 3);
		// The crosshair turns red once a target is locked.
		Assert.Equal(Color.red, Layouts.AutoAim.crosshairTexture.color);

		// TargetsInSight is private, so it is read by reflection; the list is held by reference,
		// so later asserts see its contents at that time.
		var inSight = (System.Collections.Generic.List<Transform>)typeof(AutoTarget).GetField("TargetsInSight", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Layouts.AutoAim);
		Assert.Equal(2, inSight.Count);
		// An inactive enemy counts as dead and is pruned from the list within 5 s.
		Layouts.Enemies[0].gameObject.SetActive(false);
		Run(5);
		Assert.Equal(new[] { Layouts.Enemies[1].transform }, inSight);
		// The lock passes to the enemy still in sight, 5 to the right.
		Assert.Equal(-0.2f, ScreenTouch.AimH, 3);
	}

	[Fact]
	public void ShotsHitBodyPartsAndThePlayerAndReloadRefills() {
		LoadBattle();
		Remove(Layouts.Friends[1], Layouts.Friends[2], Layouts.Enemies[1], Layouts.Enemies[2], Layouts.Enemies[3]);
		Place(Layouts.Enemies[0], new Vector3(-5, 0, 20));
		// With both AIs off, only the explicit Fire calls below shoot.
		Layouts.Friends[0].enabled = false;
		Layouts.Enemies[0].enabled = false;
		Weapon gun = Layouts.Friends[0].Gun;
		gun.lethality = 1;
		Layouts.Enemies[0].GetComponentsInChildren<BodyPart>()[0].damagefactor = 2;
		Run(0.1f);
		// The first Fire, 0.1 s in, spends nothing; after 0.2 s more, two Fire calls in a row
		// spend one round, so shots are spaced in time.
		gun.Fire();
		Assert.Equal(30, gun.Bulletsleft);
		Run(0.2f);
		gun.Fire();
		gun.Fire();
		Assert.Equal(29, gun.Bulletsleft);
		Assert.True(gun.barrel.gameObject.activeSelf);
		Assert.Equal(80, Health(Layouts.Enemies[0]).Health);
		// The pool's first bullet is the one just fired.
		BulletMvmnt bullet = GameObject.FindGameObjectWithTag("BagOfBullets").GetComponent<BulletPool>().BulletBag[0];
		Assert.True(bullet.gameObject.activeSelf);
		Vector3 start = bullet.transform.position;
		Run(0.02f);
		// 10 units in 0.02 s is a speed of 500 units per second; 0.04 s later the bullet and the
		// barrel object are hidden again.
		Assert.Equal(10, Vector3.Distance(start, bullet.transform.position), 2);
		Run(0.04f);
		Assert.False(bullet.gameObject.activeSelf);
		Assert.False(gun.barrel.gameObject.activeSelf);

		// Aimed at the player, one round with lethality 1 takes one point: 99 hit points, shown as
		// 99 / 100 = 0.99 on the bar.
		gun.transform.LookAt(Layouts.Player.transform);
		Run(0.3f);
		gun.Fire();
		Assert.Equal(99, Layouts.Player.hitPoints);
		Assert.Equal(0.99f, Layouts.HealthBar.value, 3);

		// Two rounds are spent, so 30 - 2 = 28; the refill lands between 2.9 s and 3.1 s after the
		// reload starts.
		gun.StartCoroutine("Reload");
		Run(2.9f);
		Assert.Equal(28, gun.Bulletsleft);
		Run(0.2f);
		Assert.Equal(30, gun.Bulletsleft);
	}

	[Fact]
	public void SoldierIsHurtTakesCoverDiesAndComesBackWhole() {
		LoadBattle();
		Remove(Layouts.Friends);
		Run(0.1f);
		MyNPCHealth h = Health(Layouts.Enemies[0]);
		Animator anim = h.GetComponent<Animator>();
		// A drop to 60 marks the soldier hurt, sends it to cover and plays a sound; the cover wish
		// ends within 2.1 s.
		h.Health = 60;
		Assert.True(anim.GetBool("Hurt"));
		Assert.True(h.ShouldTakeCover);
		Assert.True(h.GetComponent<AudioSource>().isPlaying);
		Run(2.1f);
		Assert.False(h.ShouldTakeCover);

		// Dying twice scores once: Score is 1 after Health 0 and then -10.
		h.Health = 0;
		h.Health = -10;
		Assert.Equal(1, PlayerPrefs.GetInt("Score"));
		Assert.True(anim.GetBool("Dead"));
		Assert.False(anim.enabled);
		// The body stays active for at least 1.9 s after death and is gone by 2.1 s.
		Run(1.9f);
		Assert.True(h.gameObject.activeSelf);
		Run(0.2f);
		Assert.False(h.gameObject.activeSelf);

		// Activating the soldier again restores full health and a live animator.
		h.gameObject.SetActive(true);
		Assert.Equal(100, h.Health);
		Assert.True(anim.enabled);
		Assert.False(anim.GetBool("Dead"));
	}

	[Fact]
	public void SoldiersTargetAimFireReloadAndTakeCover() {
		LoadBattle();
		Remove(Layouts.Friends[1], Layouts.Friends[2], Layouts.Enemies[2], Layouts.Enemies[3], Layouts.Chopper);
		NPCAI friend = Layouts.Friends[0], enemy = Layouts.Enemies[0];
		// Lethality 0 keeps both sides alive; one round in the friend's magazine forces a reload
		// after its first shot.
		friend.Gun.lethality = 0;
		enemy.Gun.lethality = 0;
		friend.Gun.maxbullets = 1;
		Run(0.02f);
		// Still in the carrier, the enemy plays its falling state until Place drops it.
		Assert.True(enemy.GetComponent<Animator>().GetBool("Falling"));
		Place(enemy, new Vector3(-5, 0, 20)).IsDeployed = true;
		// A second enemy in the sight sphere but behind the friend does not undo the target.
		Place(Layouts.Enemies[1], new Vector3(-5, 0, -12));
		Run(0.3f);
		Assert.True(friend.IsDeployed);
		Assert.Equal(enemy.transform, friend.Target);
		Assert.Equal(friend.transform, enemy.Target);
		Animator anim = friend.GetComponent<Animator>();
		NPCInverseKinematics ik = friend.GetComponent<NPCInverseKinematics>();
		// The friend's right hand is held on its gun grip by IK.
		Assert.Equal(ik.rightHandGrip.position, anim.GetIKPosition(AvatarIKGoal.RightHand));

		// One round, then a 3 s reload during which the left hand lets go.
		Assert.Equal(0, friend.Gun.Bulletsleft);
		Assert.True(friend.Reloading);
		Assert.True(anim.GetBool("Reload"));
		// Raising the magazine before the reload ends lets the refill reach more than 20 rounds.
		friend.Gun.maxbullets = 30;
		Run(3.1f);
		Assert.False(friend.Reloading);
		Assert.True(friend.Gun.Bulletsleft > 20);

		// Hit by the enemy, the friend runs to the nearest cover point with a crate between.
		Assert.True(enemy.Gun.Bulletsleft < 30);
		Assert.True(Vector3.Distance(friend.transform.position, Layouts.CoverPoints[1].position) < 0.5f);

		// Out of the sight sphere, the target is dropped.
		enemy.transform.position = new Vector3(-5, 0, 60);
		Run(0.02f);
		Assert.Null(friend.Target);
	}

	[Fact]
	public void SoldiersHearShotsDropTheGunOnDeathAndChangePosition() {
		LoadBattle();
		Remove(Layouts.Friends[2], Layouts.Enemies[1], Layouts.Enemies[2], Layouts.Enemies[3], Layouts.Chopper, Layouts.Tank);
		NPCAI near = Layouts.Friends[0], far = Layouts.Friends[1], enemy = Layouts.Enemies[0];
		near.Gun.lethality = 0;
		enemy.Gun.lethality = 0;
		// Moving the start point with the far friend leaves it no walk of its own.
		far.startMovPosition.position = far.transform.position = new Vector3(40, 0, -30);
		// Deployed at start, the near friend walks to its start point.
		Run(1.02f);
		Assert.True(Vector3.Distance(near.transform.position, near.startMovPosition.position) < 0.1f);
		Place(enemy, new Vector3(-5, 0, 20)).IsDeployed = true;
		Run(1);
		// The far friend turned to the shots and walks toward them.
		Assert.True(Vector3.Angle(far.transform.forward, enemy.transform.position - far.transform.position) < 5);
		// It has left its spot by more than 2 units.
		Assert.True(Vector3.Distance(far.transform.position, new Vector3(40, 0, -30)) > 2);

		// Both die; the near friend's gun drops free while its body stays where it fell.
		Health(near).Health = 0;
		Health(enemy).Health = 0;
		Run(0.02f);
		Vector3 fallen = near.transform.position;
		Run(0.5f);
		Assert.False(near.Gun.GetComponent<Rigidbody>().isKinematic);
		Assert.False(near.IsDeployed);
		Assert.Equal(fallen, near.transform.position);

		// At 10 s the survivor leaves for an attacking position.
		Run(7.2f);
		far.transform.position = new Vector3(0, 0, -10);
		Run(9.5f);
		GameObject[] places = GameObject.FindGameObjectsWithTag("Attacking Position");
		Assert.Contains(places, p => Vector3.Distance(p.transform.position, far.transform.position) < 0.5f);
	}

	[Fact]
	public void DeadEnemiesComeBackByCarrierUntilTheQuota() {
		LoadBattle();
		Remove(Layouts.Friends);
		Remove(Layouts.Tank, Layouts.Chopper);
		NPCAI[] enemies = Layouts.Enemies;
		// Four first drops and three more make the quota of 7, so the fourth enemy is never needed
		// again.
		Layouts.Pool.EnemyDeployNumber = 7;
		Vector3 drop = Layouts.Carrier.TroopsDropPos.position;
		// Dropped near the drop point, each walks off toward its start point.
		System.Action<NPCAI> dropped = e => Assert.True(e.IsDeployed && e.transform.parent == null && Vector3.Distance(e.transform.position, drop) < 15 && Vector3.Angle(e.transform.forward, e.startMovPosition.position - e.transform.position) < 1);
		// The carrier starts full: it flies at once and drops its troops.
		Run(5);
		Assert.All(enemies, dropped);
		foreach (NPCAI e in enemies) {
			Health(e).Health = 0;
		}
		// Three seats now: the fourth enemy waits, with no seat free, and the quota is reached first.
		Layouts.Carrier.maxTroops = 3;
		// After 5.2 s the carrier is back with three seated, healed soldiers; the fourth stays
		// inactive.
		Run(5.2f);
		Assert.True(Layouts.Carrier.atbase);
		NPCAI[] seated = enemies.Take(3).ToArray();
		Assert.All(seated, e => Assert.True(e.gameObject.activeSelf && !e.IsDeployed && e.transform.parent == Layouts.Carrier.transform));
		Assert.All(seated, e => Assert.Equal(100, Health(e).Health));
		Assert.False(enemies[3].gameObject.activeSelf);
		Assert.False(Layouts.Pool.AllEnemiesEliminated);

		// AllEnemiesEliminated turns true once the seventh drop is made, though the three just
		// dropped are alive.
		Run(5);
		Assert.All(seated, dropped);
		Assert.False(enemies[3].gameObject.activeSelf);
		Assert.True(Layouts.Pool.AllEnemiesEliminated);
		Run(5);
		Assert.True(Layouts.Carrier.atbase);
	}

	[Fact]
	public void TankSpawnsDrivesAndFiresWhenTurretAligned() {
		LoadBattle();
		Remove(Layouts.Chopper, Layouts.Carrier, Layouts.Friends[2]);
		NPCAI friend = Layouts.Friends[0];
		// The friends are disabled, so they neither move nor shoot back.
		friend.enabled = false;
		// A second friend in the sight sphere but behind the tank does not undo the target.
		Layouts.Friends[1].enabled = false;
		Layouts.Friends[1].transform.position = new Vector3(-15, 0, 75);
		TankAI tank = Layouts.Tank;
		tank.Gun.lethality = 0;
		// The tank spawns between 11.9 s and 12.1 s.
		Run(11.9f);
		Assert.False(tank.gameObject.activeSelf);
		Run(0.2f);
		Assert.True(tank.gameObject.activeSelf);
		Run(10);
		Assert.True(Vector3.Distance(tank.transform.position, tank.AttackingPlace.position) < 0.5f);
		VehicleSight sight = tank.GetComponent<VehicleSight>();
		Assert.Equal(friend.transform, sight.Target);
		Assert.True(tank.Gun.Bulletsleft < 30);
		Vector3 toFriend = friend.transform.position - tank.Turret.position;
		// The turret points at the friend within 2° on the horizontal plane, ignoring height.
		Assert.True(Vector3.Angle(tank.Turret.forward, new Vector3(toFriend.x, 0, toFriend.z)) < 2);

		// An inactive target is dropped within 0.1 s.
		friend.gameObject.SetActive(false);
		Run(0.1f);
		Assert.Null(sight.Target);
	}

	[Fact]
	public void ChopperLoopsItsWaypointsAndFiresOnSight() {
		LoadBattle();
		Remove(Layouts.Tank, Layouts.Carrier);
		foreach (NPCAI f in Layouts.Friends) {
			f.enabled = false;
		}
		ChopperAI chopper = Layouts.Chopper;
		// points also holds WayPointParent's own transform, as GetComponentsInChildren starts with
		// the object's own components.
		Transform[] points = chopper.WayPointParent.GetComponentsInChildren<Transform>();
		var visited = new System.Collections.Generic.HashSet<int>();
		bool fired = false;
		// 1500 steps of 0.02 s give the chopper 30 s of flight.
		for (int i = 0; i < 1500; i++) {
			Run(0.02f);
			for (int p = 0; p < points.Length; p++) {
				if (Vector3.Distance(chopper.transform.position, points[p].position) < 4) visited.Add(p);
			}
			// Target tests false when null or destroyed, and && stops there before tag is read.
			fired |= chopper.gun.Bulletsleft < 30 && chopper.GetComponent<VehicleSight>().Target && chopper.GetComponent<VehicleSight>().Target.tag == "GoodGuy";
		}
		Assert.Equal(4, visited.Count);
		Assert.True(fired);
	}

	[Fact]
	public void AirStrikeDestroysTheMarkedVehicleThenCoolsDown() {
		LoadBattle();
		Remove(Layouts.Friends);
		Remove(Layouts.Carrier);
		TargetDesignator designator = Layouts.Designator;
		AirPlaneAI plane = Layouts.AirPlane;
		GameObject tank = Layouts.Tank.gameObject;
		// At 19.9 s a strike is refused; at 20.1 s the same mark is accepted.
		Run(19.9f);
		designator.RayOriginator.LookAt(tank.transform.position + Vector3.up);
		designator.CallAirStrike();
		Assert.False(plane.gameObject.activeSelf);
		Run(0.2f);
		// A ray that marks nothing costs nothing.
		designator.RayOriginator.LookAt(tank.transform.position + Vector3.up * 30);
		designator.CallAirStrike();
		Assert.False(plane.gameObject.activeSelf);
		designator.RayOriginator.LookAt(tank.transform.position + Vector3.up);
		designator.CallAirStrike();
		Assert.True(plane.gameObject.activeSelf);

		Run(6);
		// The == of Object makes a destroyed tank equal null; the strike adds 10 to the score.
		Assert.True(tank == null);
		Assert.Equal(10, PlayerPrefs.GetInt("Score"));
		Assert.NotNull(GameObject.FindGameObjectWithTag("Explosion"));
		Run(5);
		Assert.Null(GameObject.FindGameObjectWithTag("Explosion"));
		Assert.False(plane.gameObject.activeSelf);
		// The plane ends hidden within 2 units of its stop point.
		Assert.True(Vector3.Distance(plane.transform.position, plane.StopPos.position) <= 2);

		Transform chopper = Layouts.Chopper.transform;
		designator.RayOriginator.LookAt(chopper.position + Vector3.up);
		designator.CallAirStrike();
		// Right after a strike the plane is cooling down; 4 s later it can be called again.
		Assert.False(plane.gameObject.activeSelf);
		Run(4);
		designator.RayOriginator.LookAt(chopper.position + Vector3.up);
		designator.CallAirStrike();
		Assert.True(plane.gameObject.activeSelf);
	}

	[Fact]
	public void HudShowsAmmoScoreAndFacesThePlayer() {
		LoadBattle();
		Remove(Layouts.Friends);
		// 50 damage leaves the player at half health.
		Layouts.Player.ApplyDamage(50, null, false);
		Run(2);
		Text label = Layouts.AmmoLabel;
		Assert.Equal("Ammo : 90 / 30", label.text);
		Assert.Equal(Color.green, label.color);
		// ammoGui sets the count after the slash; its colour goes yellow at 3 and red at 0, and
		// stays red at 5.
		Layouts.Ammo.ammoGui = 3;
		Run(0.02f);
		Assert.Equal(Color.yellow, label.color);
		Layouts.Ammo.ammoGui = 0;
		Run(0.02f);
		Assert.Equal(Color.red, label.color);
		Layouts.Ammo.ammoGui = 5;
		Run(0.02f);
		Assert.Equal("Ammo : 90 / 5", label.text);
		Assert.Equal(Color.red, label.color);

		// Eight body parts tagged Flesh, half health, 2.06 s: 8 × 0.5 × 100 / 2.06.
		Assert.InRange(ScoreManager.Score, 190, 196);

		Transform sign = Layouts.Sign.transform, player = Layouts.Player.transform;
		// The sign keeps facing the player within 0.1°, also after the player moves.
		Assert.True(Vector3.Angle(sign.forward, player.position - sign.position) < 0.1f);
		player.position = new Vector3(30, 1, 0);
		Run(0.02f);
		Assert.True(Vector3.Angle(sign.forward, player.position - sign.position) < 0.1f);
	}
}
