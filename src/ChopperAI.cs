/*
 * Loops a helicopter through the child transforms of WayPointParent, turning gradually and flying
 * forward. It also aims and fires the gun at whatever target VehicleSight holds.
 */
using UnityEngine;

public class ChopperAI : MonoBehaviour {
	public Transform WayPointParent;
	public float Speed;
	public float TurnSpeed;
	public float stoppingDistance;
	public Weapon gun;
	Transform[] AllWaypoints;
	VehicleSight mysight;
	int currWPIndex;

	void Start () {
		mysight = GetComponent<VehicleSight> ();
		currWPIndex = 0;
		// GetComponentsInChildren also returns WayPointParent's own Transform, so the parent is
		// waypoint 0 and is visited first.
		AllWaypoints = WayPointParent.GetComponentsInChildren<Transform> ();
	}

	void Update () {
		// The look point starts 2 units ahead and moves toward the waypoint by
		// TurnSpeed*deltaTime. For example, TurnSpeed 2 at 0.02 s per frame moves it 4% of the way
		// each frame.
		transform.LookAt (Vector3.Lerp (transform.position + transform.forward * 2f, AllWaypoints [currWPIndex].position, TurnSpeed * Time.deltaTime));

		if (Vector3.Distance (transform.position, AllWaypoints [currWPIndex].position) > stoppingDistance) {
			transform.position += transform.forward * Speed * Time.deltaTime;
		} else {
			// The helicopter only advances to the next waypoint once it is inside
			// stoppingDistance, and after the last one it wraps to 0.
			currWPIndex++;
			if (currWPIndex >= AllWaypoints.Length) {
				currWPIndex = 0;
			}
		}

		if (mysight.Target) {
			gun.transform.LookAt (mysight.Target.position);
			gun.Fire ();
		}
	}
}
