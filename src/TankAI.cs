/*
 * Enemy tank that hides on Awake, reappears after SpawnTime and navigates to AttackingPlace. While
 * VehicleSight has a target, the turret turns toward it on the horizontal plane. Once the turret
 * is nearly aligned, the gun aims with a random offset and fires. The offset is rerolled every 0.5
 * s after an initial 5 s.
 */
using UnityEngine;

public class TankAI : MonoBehaviour {
	public Transform AttackingPlace;
	public float SpawnTime;
	public Transform Turret;
	NavMeshAgent nav;
	VehicleSight mysight;
	public Weapon Gun;
	[Range(0f,1f)]
	public float aimaccuracyerror;
	Vector3 AimRotErrorVector;
	void Awake () {
		mysight = GetComponent<VehicleSight> ();
		nav = GetComponent<NavMeshAgent> ();
		gameObject.SetActive (false);
		Invoke ("Spawn", SpawnTime);
		InvokeRepeating ("RandomizeGunPos", 5f, 0.5f);
	}

	void Spawn(){
		gameObject.SetActive (true);
		nav.SetDestination (AttackingPlace.position);
	}
	
	// Update is called once per frame
	void Update () {
		if (mysight.Target) {
			// The target offset has y = 0, so only the horizontal parts of Turret.right count. The
			// sign says which side the target is on, and the magnitude shrinks as the turret
			// aligns. For example, a target 3 units to the right with a level turret gives 3
			// degrees this frame, unscaled by time.
			float rotationAmount = Vector3.Dot( Turret.right - new Vector3(0f,Turret.position.y,0f), mysight.Target.position - new Vector3(0f,mysight.Target.position.y,0f) - (Turret.position   - new Vector3(0f,Turret.position.y,0f)));
			Turret.Rotate (Turret.up, rotationAmount);
			// With a level turret this means the target lies less than 0.2 units to either side.
			if(Mathf.Abs(rotationAmount) < 0.2f){
				// The aim point is shifted by AimRotErrorVector, up to aimaccuracyerror on world x
				// and y, and the gun turns toward it by 5*deltaTime of the gap per frame.
				Gun.transform.LookAt (Vector3.Lerp (Gun.transform.position + Gun.transform.forward * 2f, mysight.Target.position - AimRotErrorVector, 5f * Time.deltaTime));
				Debug.DrawLine (Gun.transform.position, mysight.Target.position + mysight.Target.up*0.5f,Color.red);
				Gun.Fire ();	
			}
		}
	}

	void RandomizeGunPos(){
		if (mysight.Target) {
			// The error is only rerolled while a target exists, and otherwise keeps its last
			// value, which starts at zero.
			AimRotErrorVector = new Vector3 (Random.Range (-aimaccuracyerror, aimaccuracyerror), Random.Range (-aimaccuracyerror, aimaccuracyerror), 0f);
		}
	}
}
