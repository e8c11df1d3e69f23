/*
 * Lets the player call an air strike on the vehicle they are pointing at. The first call becomes
 * possible after 20 s. A 500-unit ray from RayOriginator that hits a root tagged Vehicle
 * dispatches AirStrikeAirPlane and starts a 15 s cooldown. Misses do not use up the strike.
 */
using UnityEngine;

public class TargetDesignator : MonoBehaviour {

	public AirPlaneAI AirStrikeAirPlane;
	public Transform RayOriginator;
	private bool canCallAirStrike = false;

	void Awake(){
		Invoke ("AirStrikeAvailable", 20f);
	}

	public void CallAirStrike(){
		if (canCallAirStrike) {
			RaycastHit hit;
			if (Physics.Raycast (RayOriginator.position, RayOriginator.forward, out hit, 500f)) {
				if (hit.transform.root.tag == "Vehicle") {
					// The root transform is passed, which matches the root comparison that
					// AirPlaneAI uses before firing.
					AirStrikeAirPlane.AirSupportCalled (hit.transform.root);
					canCallAirStrike = false;
					Invoke ("AirStrikeAvailable", 15f);
				}
			}
		}
	}

	void AirStrikeAvailable(){
		canCallAirStrike = true;
	}
}
