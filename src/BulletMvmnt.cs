/*
 * Moves a pooled bullet forward at 500 units per second and deactivates it once it has covered the
 * distance given to Shoot.
 */
using UnityEngine;

public class BulletMvmnt : MonoBehaviour {

	private float bulletHitTime;
	private float bulletCurrTime;

	public void Shoot(float hitDistance)
	{
		// This is the flight time to the hit; for example, 100 units gives 0.2 seconds.
		bulletHitTime = hitDistance / 500f;
		gameObject.SetActive (true);
	}

	void OnEnable()
	{
		bulletCurrTime = 0;
	}

	void OnDisable()
	{

	}

	// Update is called once per frame
	void Update () 
	{
		transform.position += transform.forward * 500 * Time.deltaTime;
	
		bulletCurrTime += Time.deltaTime;

		if (bulletCurrTime >= bulletHitTime) 
		{
			gameObject.SetActive (false);
		}
	}
}
