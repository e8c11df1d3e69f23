// Stand-in for Unity's animation, sound, materials and immediate-mode GUI (UnityEngine): state holders,
// nothing is played or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
	public enum AvatarIKHint { LeftKnee, RightKnee, LeftElbow, RightElbow }

	// Keeps what its setters were given.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<object, object> ik = new Dictionary<object, object>();
		/// <summary>
		/// The flag stays true until set again; Unity resets a trigger once a transition consumes
		/// it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
		public void SetLookAtWeight(float weight) { ik["lookWeight"] = weight; }
		public void SetLookAtPosition(Vector3 position) { ik["look"] = position; }
		public void SetIKHintPositionWeight(AvatarIKHint hint, float weight) { ik["w" + hint] = weight; }
		public void SetIKHintPosition(AvatarIKHint hint, Vector3 position) { ik[hint] = position; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float weight) { ik["w" + goal] = weight; }
		public void SetIKPosition(AvatarIKGoal goal, Vector3 position) { ik[goal] = position; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float weight) { ik["rw" + goal] = weight; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) { ik["r" + goal] = rotation; }
		public Vector3 GetIKPosition(AvatarIKGoal goal) { object v; return ik.TryGetValue(goal, out v) ? (Vector3)v : Vector3.zero; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Unity keeps isPlaying true for as long as the clip sounds; this one is true for one
		/// frame only.
		/// </summary>
		int startedFrame = -1;
		// True in the frame a clip was started.
		public bool isPlaying { get { return startedFrame == Engine.frame; } }
		public void Play() { startedFrame = Engine.frame; }
		public void PlayOneShot(AudioClip clip) { startedFrame = Engine.frame; }
	}

	public class AudioListener : Behaviour { }
	public class Camera : Behaviour { }
	public class Texture : Object { }

	public class Material
	{
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		public Vector4 GetVector(string name) { Vector4 v; vectors.TryGetValue(name, out v); return v; }
		public void SetVector(string name, Vector4 value) { vectors[name] = value; }
	}

	public class Renderer : Component
	{
		Material own;
		// The renderer's own material instance.
		public Material material { get { return own ?? (own = new Material()); } }
	}

	public class GUITexture : Behaviour
	{
		public Color color = Color.white;
	}

	public static class GUI
	{
		// What was drawn in this frame's OnGUI, for the host to read.
		public static readonly List<KeyValuePair<Rect, Texture>> drawn = new List<KeyValuePair<Rect, Texture>>();
		public static void DrawTexture(Rect position, Texture image) { drawn.Add(new KeyValuePair<Rect, Texture>(position, image)); }
	}
}
