/*
 * Hitscan gun limited by fire rate and magazine size. Fire checks the cooldown and ammo, plays the
 * sound, shows the barrel object and raycasts from it. A hit spawns a pooled bullet out to the hit
 * distance and damages a BodyPart or FPSPlayer. Update hides the barrel 0.05 s after each shot,
 * and the Reload coroutine refills the magazine after 3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour {

	public Transform barrel;
	public int maxbullets = 30;
	public float lethality = 10f;
	public float BulletsPerSecond = 4f;

	BulletPool bPool;
	int bulletsInMag;
	float fireTime;
	AudioSource gunSound;
	public int Bulletsleft {
		get {
			return bulletsInMag;
		}
	}
	// Use this for initialization
	void Start () {
		// Start needs an object tagged BagOfBullets that carries a BulletPool.
		bPool = GameObject.FindGameObjectWithTag("BagOfBullets").GetComponent<BulletPool> ();
		bulletsInMag = maxbullets;
		gunSound = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		fireTime += Time.deltaTime;
		if (fireTime >= 0.05f) {
			barrel.gameObject.SetActive (false);
		}
	}

	public void Fire(){
		// For example, BulletsPerSecond 4 gives 0.25 s between shots. fireTime starts at 0, so
		// even the first shot waits that long.
		if (fireTime >= 1f/BulletsPerSecond && bulletsInMag > 0) {
			gunSound.Play ();
			barrel.gameObject.SetActive (true);
			fireTime = 0f;
			bulletsInMag--;
			RaycastHit hit;
			// A ray that hits nothing still spends a bullet but spawns no pooled bullet.
			if (Physics.Raycast (barrel.position, barrel.forward, out hit)) {
				bPool.ShootBullet(barrel.position, Quaternion.LookRotation(barrel.forward, barrel.up), hit.distance);

				if (hit.collider.GetComponent<BodyPart> ()) {
					// BodyPart takes ten times lethality while FPSPlayer takes lethality itself,
					// so lethality 10 deals 100 and 10.
					hit.collider.GetComponent<BodyPart> ().Damage (lethality * 10f);
				}
				if (hit.collider.gameObject.GetComponent<FPSPlayer> ()) {
					hit.collider.gameObject.GetComponent<FPSPlayer> ().ApplyDamage (lethality, transform, false);
				}
			}
		}
	}

	public IEnumerator Reload(){
		// The magazine count is unchanged during the 3 s wait, so Fire keeps using the remaining
		// bullets, and the caller must start this with StartCoroutine.
		yield return new WaitForSeconds (3f);
		bulletsInMag = maxbullets;
	}
}
