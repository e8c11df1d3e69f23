/*
 * Turns the on-screen joystick, touches and UI buttons into static input flags that other scripts
 * read. Each Update resets movement and aim, thresholds the joystick at ±0.5 and reads the first
 * two touches. A touch that began outside the joystick rectangle supplies aim deltas. Button
 * methods either hold a flag (firing), toggle it (zoom) or pulse it true until the end of the
 * frame through coroutines. OnGUI draws joyImage under the start point of each aiming touch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScreenTouch : MonoBehaviour {

	public Texture joyImage;
	public MyClassicJoy movjoy;

	/// <summary>
	/// These flags are static, so any ScreenTouch instance writes the same values that all readers
	/// see.
	/// </summary>
	public static bool mvmntL = false;
	public static bool mvmntR = false;
	public static bool mvmntF = false;
	public static bool mvmntB = false;
	public static float AimV = 0f;
	public static float AimH = 0f;
	public static bool firing = false;
	public static bool zoom = false;
	public static bool crouch = false;
	public static bool Pick = false;
	public static bool WpnChng = false;
	public static bool reload = false;
	public static bool autoTargetSelected = false;


	private float AimSensitivity;
	Vector2 tchStrtPos = Vector2.zero;
	// Start positions by fingerId: a touch's index shifts when an earlier finger lifts.
	Dictionary<int, Vector2> TouchStartPos = new Dictionary<int, Vector2>();
	bool drawJoy = false;
	Vector2 startPos;
	RectTransform movjoyRect;

	// Use this for initialization
	void Start () {
		// Sensitivity falls back to 1 when no value has been saved.
		AimSensitivity = PlayerPrefs.GetFloat ("Sensitivity", 1f);
		startPos = Vector2.zero;
		movjoyRect = movjoy.GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void Update () {
		mvmntR = false;
		mvmntL = false;
		mvmntF = false;
		mvmntB = false;

		AimV = 0f;
		AimH = 0f;
		// autoTargetSelected ends the frame true unless some touch aimed during this frame.
		autoTargetSelected = true;

		Vector2 JoyVec = movjoy.InputValues;

		// For example, x = 0.7 sets mvmntR, while x = 0.3 sets neither direction.
		if (JoyVec.x > 0.5f) {
			mvmntR = true;
		} else if (JoyVec.x < -0.5f) {
			mvmntL = true;
		}

		if (JoyVec.y > 0.5f) {
			mvmntF = true;
		} else if (JoyVec.y < -0.5f) {
			mvmntB = true;
		}
			
		// Only the first two touches are read.
		for (int i = 0; i < Input.touchCount && i < 2; i++) {
			Touch tch = Input.GetTouch (i);

			// Start points are recorded here only for touches that begin outside the joystick.
			if (!RectTransformUtility.RectangleContainsScreenPoint (movjoyRect, tch.position) && tch.phase == TouchPhase.Began) {
				TouchStartPos [tch.fingerId] = tch.position;
			}

			// With no entry for this finger, tchStrtPos becomes Vector2.zero, and the test below
			// then checks the screen's bottom-left corner.
			TouchStartPos.TryGetValue (tch.fingerId, out tchStrtPos);
			if (!RectTransformUtility.RectangleContainsScreenPoint (movjoyRect, tchStrtPos)) {
				autoTargetSelected = false;
				// deltaPosition is the pixel movement since the last frame. For example, 12 px up
				// at sensitivity 1.5 gives AimV 18. When two fingers aim, the second index
				// overwrites the first.
				AimV = tch.deltaPosition.y * AimSensitivity;
				AimH = tch.deltaPosition.x * AimSensitivity;
			}
		}
	}

	public void Startfiring(){
		// firing stays true until Stopfiring is called.
		firing = true;
	}
	public void Stopfiring(){
		firing = false;
	}

	public void PickUp(){
		// StartCoroutine by name needs the string to match the method name exactly.
		StartCoroutine ("PickAfterSec");
	}

	IEnumerator PickAfterSec(){
		// Readers only see true for the rest of the frame in which the coroutine started. Scripts
		// that already ran that frame miss the pulse.
		Pick = true;
		yield return new WaitForEndOfFrame ();
		Pick = false;
	}

	public void ChangeWpn(){
		StartCoroutine ("ChngAfterSec");
	}

	IEnumerator ChngAfterSec(){
		WpnChng = true;
		yield return new WaitForEndOfFrame ();
		WpnChng = false;
	}

	public void Zoom(){
		// Zoom toggles, unlike the other button flags, which pulse.
		zoom = !zoom;
	}

	public void CrouchOrStand(){
		StartCoroutine ("CrouchAfterSeconds");
	}

	IEnumerator CrouchAfterSeconds(){
		crouch = true;
		yield return new WaitForEndOfFrame ();
		crouch = false;
	}

	public void Reload(){
		StartCoroutine ("ReloadAfterSeconds");
	}

	IEnumerator ReloadAfterSeconds(){
		reload = true;
		yield return new WaitForEndOfFrame ();
		reload = false;
	}

	void OnGUI(){
		for (int i = 0; i < Input.touchCount && i < 2; i++) {
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				// Unlike Update, this records start points even for touches that begin inside the
				// joystick, and the draw test below excludes those.
				TouchStartPos [Input.GetTouch (i).fingerId] = Input.GetTouch (i).position;
				drawJoy = true;
			} else if (Input.GetTouch (i).phase == TouchPhase.Ended || Input.GetTouch (i).phase == TouchPhase.Canceled) {
				drawJoy = false;
			}

			TouchStartPos.TryGetValue (Input.GetTouch (i).fingerId, out tchStrtPos);
			if (!RectTransformUtility.RectangleContainsScreenPoint (movjoyRect, Input.GetTouch(i).position) && !RectTransformUtility.RectangleContainsScreenPoint(movjoyRect, tchStrtPos)) {
				// GUI y runs top-down, so y is flipped with Screen.height. The square is 10% of
				// the screen width, centred horizontally on the start point and raised by 1.25 ×
				// 10% of the height. For example, at 1920×1080 a start of (500,300) gives a Rect
				// at (404,645) that is 192 px on each side.
				GUI.DrawTexture (new Rect(new Vector2 ( tchStrtPos.x - Screen.width * 0.1f * 0.5f, Screen.height - tchStrtPos.y - Screen.height * 0.1f * 1.25f), new Vector2(Screen.width * 0.1f, Screen.width * 0.1f)), joyImage);			
			}

		}
	}

}
