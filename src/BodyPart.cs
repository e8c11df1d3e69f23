using UnityEngine;

public class BodyPart : MonoBehaviour {
	MyNPCHealth myhealth;
	
	[Range(1,10)]

	public float damagefactor;
	// Use this for initialization
	void Start () {
		myhealth=GetComponentInParent<MyNPCHealth>();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Damage(float value)
	{
		// Example: a hit of 10 on a part with factor 3 removes 30 health.
		myhealth.Health-=value*damagefactor;
	}
}
