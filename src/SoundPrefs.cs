/*
 * Enables the attached AudioListener only when the saved Sounds setting is 1, which is also the
 * default.
 */
using UnityEngine;

public class SoundPrefs : MonoBehaviour {

	AudioListener myears;

	void Awake(){
		myears = GetComponent<AudioListener> ();
		myears.enabled = PlayerPrefs.GetInt ("Sounds", 1) == 1;
	}
}
