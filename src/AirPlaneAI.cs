/*
 * Sends a plane on an air strike that fires one missile at a given target. The plane stays
 * inactive until AirSupportCalled moves it to StartPos, stores the target and activates it. Each
 * frame it then flies toward StopPos and raycasts from EyePos to the target, firing one missile
 * once the target is visible. It switches itself off within 2 units of StopPos.
 */
using UnityEngine;

public class AirPlaneAI : MonoBehaviour {

	public Transform StartPos;
	public Transform StopPos;
	public Transform EyePos;
	public GameObject MissileGO;
	public float Speed;

	private bool hasFired;
	private Transform Target;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Move uses the facing set by the previous frame's LookAt, so the plane keeps heading at
		// StopPos.
		Move ();
		transform.LookAt (StopPos.position);
		RaycastHit hit;
		if (!hasFired) {
			// Update reads Target every frame, so the plane must only be active after
			// AirSupportCalled has set Target.
			if (Physics.Raycast (EyePos.position, Target.position - EyePos.position, out hit)) {
				// Comparing roots lets a hit on any child collider of the target count, because
				// TargetDesignator passes a root transform.
				if (hit.transform.root == Target) {
					FireAtTarget ();
				}
			}
		}
		if (Vector3.Distance (transform.position, StopPos.position) <= 2f) {
			Despawn ();
		}
	}

	void FireAtTarget(){
		if (!hasFired) {
			GameObject missile = Instantiate (MissileGO, EyePos.position, EyePos.rotation) as GameObject;
			missile.GetComponent<Missile> ().ShootMissile (Target);
			// This flag limits the plane to one missile per AirSupportCalled.
			hasFired = true;
		}
	}

	public void AirSupportCalled(Transform Target){
		// Clearing the flag lets a reused plane fire again on its next pass.
		hasFired = false;
		transform.position = StartPos.position;
		this.Target = Target;
		gameObject.SetActive (true);
	}

	void Move(){
		transform.position += transform.forward * Speed * Time.deltaTime;
	}

	void Despawn(){
		gameObject.SetActive (false);
	}
}
