/*
 * Mirrors the ammo counts of the object tagged "ammo" into this Text every frame, as "Ammo :
 * ammoGui2 / ammoGui".
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoCanvas : MonoBehaviour {
	Text ammotxt;
	AmmoText ammoSrc;
	// Use this for initialization
	void Start () 
	{
		ammotxt=GetComponent<Text>();
		ammoSrc = GameObject.FindGameObjectWithTag("ammo").GetComponent<AmmoText>();
		ammotxt.text="Ammo : "+ammoSrc.ammoGui2+" / "+ammoSrc.ammoGui;
	}

	void Update()
	{
		ammotxt.text="Ammo : "+ammoSrc.ammoGui2+" / "+ammoSrc.ammoGui;
		// The colour follows ammoGui: green above 5, yellow strictly between 0 and 5, and red at 0
		// or below.
		if(ammoSrc.ammoGui>5)
			ammotxt.color=Color.green;
		
		else if(ammoSrc.ammoGui<5 && ammoSrc.ammoGui>0)
			ammotxt.color=Color.yellow;
		
		else if(ammoSrc.ammoGui<=0)
			ammotxt.color=Color.red;
		 
	}
}
