/*
 * Flies a carrier between StartPos and TroopsDropPos. It waits at base while AddTroop seats
 * troops, and leaves once currTroops equals maxTroops. At the drop point, DropTroops releases the
 * active NPCAI children. ReturnToBase then clears the count and heads back, and reaching StartPos
 * marks the carrier at base again.
 */
using UnityEngine;
using System.Collections;

public class Carrier : MonoBehaviour {

	public Transform TroopsDropPos;
	public Transform StartPos;
	public Transform ReturnPos;
	public int maxTroops;

	public float stoppingDistance;
	public float speed;

	private Vector3 currDestination;

	private bool hasDroppedTroops;
	public bool atbase=true;
	private Seat[] AllSeats; 
	private int currTroops=4;

	void Start () 
	{
		AllSeats = GetComponentsInChildren<Seat>();
	}

	void OnEnable()
	{
		currDestination = StartPos.position;
	}

	void Update () 
	{

		if(atbase && currTroops == maxTroops)
		{currDestination = TroopsDropPos.position;}

		// The carrier looks at a point slid from 2 units ahead toward the destination by
		// deltaTime, so its heading turns gradually.
		transform.LookAt( Vector3.Lerp (transform.position + transform.forward * 2f,currDestination,Time.deltaTime) );

		if(Vector3.Distance( transform.position , currDestination ) > stoppingDistance)
		{			
			transform.position += transform.forward * speed * Time.deltaTime;
		}

		else if(currDestination == TroopsDropPos.position && !hasDroppedTroops)
		{			
			hasDroppedTroops = true;
				atbase=false;
			StartCoroutine("DropTroops");			
		}
		else if(currDestination == StartPos.position)
		{		
			atbase=true;
				hasDroppedTroops = false;			
		}
	}

	private void DropTroops()
	{				
		NPCAI[] allTroops = GetComponentsInChildren<NPCAI>();

		foreach (NPCAI troops in allTroops) 
		{
			if(troops.gameObject.activeSelf)
			{
				troops.transform.parent = null;
				// Integer Random.Range excludes its maximum, so each offset is a whole number from
				// -3 to 2.
				troops.transform.position = TroopsDropPos.position + new Vector3 (Random.Range (-3, 3), 0, Random.Range (-3, 3));
				troops.IsDeployed = true;
			}
		}
		StartCoroutine("ReturnToBase");
	}

	IEnumerator ReturnToBase()
	{
				yield return null;
		currDestination = StartPos.position;
		currTroops = 0;
	}

	public void AddTroop(Transform troop)
	{
		troop.SetParent(transform);
		print(currTroops+" currtroops");
		// The seat index is the current count, so AddTroop needs hasSpace to be true and a Seat
		// child for each slot.
		troop.localPosition = AllSeats[currTroops].transform.localPosition;		
		troop.LookAt(troop.position + transform.forward * 5);		
		currTroops++;
	}

	public bool hasSpace()
	{
		if(currTroops>=maxTroops)
		{return false;}

		return true;
		 
	}

}
