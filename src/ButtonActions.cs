using UnityEngine;

public class ButtonActions : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// These UI handlers forward to Initializestore.current, which must already exist when a button
	/// is pressed.
	/// </summary>
	public void Buy200Lives(){
		
		Initializestore.current.Buy200Lives ();
	}

	public void BuyUnlimitedLives(){

		Initializestore.current.BuyUnlimitedLives ();
	}

	public void RestorePurchase(){
		Initializestore.current.restorePurchase ();
	}
}
