/*
 * Turns a touch inside the background Image into InputValues, a vector of length at most 1, and
 * moves the child knob to match; releasing the touch resets both.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyClassicJoy : MonoBehaviour,IDragHandler,IPointerUpHandler,IPointerDownHandler
{
	private Image BGImg;
	private Image joyStickImg;
	private Vector2 inputVector;

	public enum JoyStickPurpose {Handling, Shooting}
	public JoyStickPurpose PurposeOfStick;

	// Use this for initialization
	void Start () 
	{
		BGImg = GetComponent<Image>();
		joyStickImg = transform.GetChild(0).GetComponent<Image>();
	}
	
	public Vector2 InputValues
	{
		get{return inputVector;}
	}

	public virtual void OnPointerDown(PointerEventData ped)
	{		
		OnDrag (ped);	
	}

	public virtual void OnPointerUp(PointerEventData ped)
	{
		inputVector = Vector2.zero;
		joyStickImg.rectTransform.anchoredPosition = Vector2.zero;
	}

	public virtual void OnDrag(PointerEventData ped)
	{
		if(RectTransformUtility.ScreenPointToLocalPointInRectangle(BGImg.rectTransform,ped.position,ped.pressEventCamera, out inputVector))
		{
			// Maps local x from -width..0 and local y from 0..height to the range -1..1; for
			// example, on a 200 by 200 background, local (-100, 100) gives (0, 0).
			inputVector.x = inputVector.x/BGImg.rectTransform.sizeDelta.x*2+1;
			inputVector.y = inputVector.y/BGImg.rectTransform.sizeDelta.y*2-1;
			
			inputVector = (inputVector.magnitude >1.0f)? inputVector.normalized : inputVector;
			// At full tilt on a 200 by 200 background, the knob moves about 70.7 units, a quarter
			// of the diagonal.
			joyStickImg.rectTransform.anchoredPosition = inputVector* BGImg.rectTransform.sizeDelta.magnitude/4.0f;
		}
	}
}
