using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Candidates are collected by the SphereCollider trigger. Target is chosen from those inside
/// fieldOfViewAngle with a clear line of sight.
/// </summary>
public class VehicleSight : MonoBehaviour {

	public Transform Target;
	public Transform EyePosition;
	public float fieldOfViewAngle = 90;
	bool enemyInSight = false;
	SphereCollider col;
	List<Transform> EnemiesInSight;
	// Use this for initialization
	void Start () {
		col = GetComponent<SphereCollider>();
		EnemiesInSight = new List<Transform> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!Target) {
			// With no target, candidates are checked in turn, and the first that passes the sight
			// test becomes Target.
			foreach (Transform trans in EnemiesInSight) {
				CheckEnemyInSight (trans, trans.tag);
				if (Target)
					break;
			}
		} else {	//Already in combat. Keep targeting
			CheckEnemyInSight (Target, Target.tag);
			// The check above may have cleared Target, so it is tested again before reading
			// activeSelf. Deactivated targets are removed from the list.
			if (Target && !Target.gameObject.activeSelf) {
				EnemiesInSight.Remove (Target);
				Target = null;
			}
		}
	}

	void OnTriggerEnter (Collider potentialEnemy) {
		// Candidates are stored by root so an object with several colliders counts once. GoodGuy
		// is tested on the root, while Player is tested on the collider itself.
		if (!EnemiesInSight.Contains (potentialEnemy.transform.root)) {
			if (potentialEnemy.transform.root.tag == "GoodGuy") {
				EnemiesInSight.Add (potentialEnemy.transform.root);
			} else if (potentialEnemy.tag == "Player") {
				EnemiesInSight.Add (potentialEnemy.transform.root);
			}
		}
	}

	void OnTriggerExit(Collider other){
		// A tracked object leaving the trigger clears Target only if it was the current target.
		if (EnemiesInSight.Contains (other.transform.root)) {
			if (Target == other.transform.root) {
				enemyInSight = false;
				Target = null;
			}
			EnemiesInSight.Remove (other.transform.root);
		}
	}

	void CheckEnemyInSight(Transform other, string opptag){
		enemyInSight = false;
		Vector3 direction = other.transform.position - transform.position; // create a vector towards the opponent and store the angle between it and forward.
		float angle = Vector3.Angle(direction, transform.forward);

		// With the default 90, enemies count as in view within 45° either side of forward.
		if (angle < fieldOfViewAngle * 0.5f) {    // if the angle is less than half the angle of view either way, the opponent is within the field of view.
			Debug.DrawLine (EyePosition.position, other.transform.position + other.transform.up * 1f,Color.green);
			CheckLineOfSight (other.transform, opptag);
		} else if(Target != null){
			enemyInSight = false;
			Target = null;
		}
	}

	void CheckLineOfSight(Transform other, string opptag){
		Vector3 direction = other.transform.position + other.transform.up * 1f - EyePosition.position; //Get vector pointing towards the opponent
		RaycastHit hit;
		// The ray is only as long as the trigger radius and aims 1 unit above the target's pivot.
		// The first hit must carry the target's tag on its root.
		if (Physics.Raycast (EyePosition.position, direction.normalized, out hit, col.radius)) {
			if (hit.collider.transform.root.tag == opptag) {
				enemyInSight = true;
				if (Target != other.transform) {
					Target = other.transform.root;
				}
			}
		}	
	}
}
