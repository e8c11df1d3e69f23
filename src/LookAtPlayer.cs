/*
 * Each frame, rotates this object so its forward axis points at the assigned player transform.
 */
using UnityEngine;

public class LookAtPlayer : MonoBehaviour {

	public Transform player;



	void Start ()
	{

	}

	void Update ()
	{
		transform.LookAt(player);
	}
}
