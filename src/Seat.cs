/*
 * Holds a single public flag that other scripts set and read to mark whether a seat is occupied.
 */
using UnityEngine;

public class Seat : MonoBehaviour {

	public bool Taken;
}
