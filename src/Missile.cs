/*
 * Homing missile that stays idle until ShootMissile gives it a target. It then steers and moves
 * through its Rigidbody each physics step. Hitting an object whose root is tagged Vehicle spawns
 * an explosion, destroys that vehicle and the missile, and adds 10 to the saved Score.
 */
using UnityEngine;

public class Missile : MonoBehaviour {

	Rigidbody myrb;
	public float Speed;
	public float TurnSpeed;
	public GameObject ExplosionGO;
	public GameObject Trail;

	Transform Target;
	// Use this for initialization
	void Start () {
		myrb = GetComponent<Rigidbody> ();
	}
	
	void FixedUpdate () {
		if (Target) {
			Chase ();
		}
	}

	public void ShootMissile(Transform Target){
		this.Target = Target;
	}

	void Chase(){
		// TurnSpeed is a raw lerp fraction that is not scaled by time, so values from 0 to 1
		// matter. At 1 the missile points straight at the target every step.
		transform.LookAt (Vector3.Lerp (transform.position + transform.forward*2f, Target.position, TurnSpeed));
		myrb.MovePosition (transform.position + transform.forward *  Speed * Time.deltaTime);
	}

	void OnCollisionEnter (Collision other) {
		if (other.transform.root.tag == "Vehicle") {
			// The trail is detached so it is not destroyed together with the missile.
			Trail.transform.SetParent (null);
			GameObject explosionobj = Instantiate (ExplosionGO, other.transform.position, other.transform.rotation) as GameObject;
			Destroy (explosionobj, 5f);
			Destroy (other.transform.root.gameObject);
		
			Destroy (gameObject);
			PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score", 0) + 10);
		} 
		print ("Collde");
	}
}
