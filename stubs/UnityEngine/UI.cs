// Stand-in for Unity's UI, event system and touch input (UnityEngine.UI, UnityEngine.EventSystems,
// Input): state only, nothing is drawn; the host sets the touches and calls the pointer handlers.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Slider : Behaviour
	{
		float current;
		public float value { get { return current; } set { current = Mathf.Clamp(value, 0f, 1f); } }
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public Camera pressEventCamera;
	}

	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input
	{
		// The touches of this frame, set by the host.
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			Vector2 local = screenPoint - (Vector2)rect.position;
			float left = -rect.pivot.x * rect.sizeDelta.x, bottom = -rect.pivot.y * rect.sizeDelta.y;
			return local.x >= left && local.x <= left + rect.sizeDelta.x && local.y >= bottom && local.y <= bottom + rect.sizeDelta.y;
		}

		// The point relative to the rectangle's pivot point.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = screenPoint - (Vector2)rect.position;
			return true;
		}
	}
}
