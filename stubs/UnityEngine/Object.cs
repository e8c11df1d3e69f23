// Stand-in for Unity's object model (UnityEngine): objects, game objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;
		static int lastId;
		readonly int id = ++lastId;

		// Distinct for every object.
		public int GetInstanceID() { return id; }

		// As in Unity, a destroyed object tests false and equals null.
		internal virtual bool alive { get { return !destroyed; } }
		public static implicit operator bool(Object o) { return (object)o != null && o.alive; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			Engine.hold++;
			GameObject copy = Copy(src.transform, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			Engine.hold--;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Refresh(copy);
			return map[original];
		}

		static GameObject Copy(Transform t, Dictionary<Object, Object> map)
		{
			GameObject g = t.gameObject;
			// Every copied object gets the (Clone) suffix here; Unity adds it only to the root of
			// the copy, and children keep their names.
			var copy = new GameObject(g.name + "(Clone)", t is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.tag = g.tag;
			copy.layer = g.layer;
			copy.active = g.active;
			copy.transform.localPosition = t.localPosition;
			copy.transform.localRotation = t.localRotation;
			map[g] = copy;
			map[t] = copy.transform;
			foreach (Component c in g.components)
				if (!(c is Transform))
					map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in t.children)
				Copy(child, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		// Fields of the copied component; references into the copied tree point to the copy.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(from);
					Object o = v as Object;
					if ((object)o != null && map.ContainsKey(o))
						v = map[o];
					else if (v is Object[]) {
						var a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) {
							var e = a.GetValue(i) as Object;
							if ((object)e != null && map.ContainsKey(e)) a.SetValue(map[e], i);
						}
						v = a;
					}
					f.SetValue(to, v);
				}
		}

		/// <summary>
		/// Unity defers destruction to the end of the frame's update and, given a component,
		/// removes only that component; this stub destroys at once and casts to GameObject, so a
		/// component argument throws InvalidCastException.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!obj) return;
			var g = (GameObject)obj;
			foreach (Transform child in g.transform.children.ToArray())
				Destroy(child.gameObject);
			g.destroyed = true;
			Engine.Refresh(g);
			Engine.scene.Remove(g);
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.later.Add(Tuple.Create(obj, Engine.time + t));
		}

		/// <summary>
		/// Unity applies this only to root objects; this stub marks the root above whatever it is
		/// given, so a child keeps its whole tree.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			(obj as GameObject ?? ((Component)obj).gameObject).transform.root.gameObject.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		public Transform transform;
		public string tag = "Untagged";
		public int layer;
		internal bool active = true, kept, prefab;
		internal List<Component> components = new List<Component>();

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.scene.Add(this);
			Engine.hold++;
			foreach (Type t in types)
				if (t != typeof(RectTransform)) AddComponent(t);
			Engine.hold--;
			Engine.Refresh(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return !destroyed && !prefab && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Refresh(this);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Refresh(this);
			return c;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
		/// a UnityException; inactive objects are left out in both.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		// Life-cycle state kept by the engine stand-in: Awake ran, Start ran, OnEnable ran.
		internal bool awoken, started, running;
		internal override bool alive { get { return !gameObject.destroyed; } }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
		// This object's components and those of its active descendants.
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>(gameObject.components.OfType<T>());
			foreach (Transform child in transform.children)
				if (child.gameObject.activeSelf)
					found.AddRange(child.GetComponentsInChildren<T>());
			return found.ToArray();
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; Engine.Refresh(gameObject); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }
		public void StartCoroutine(string methodName) { Engine.StartCoroutine(this, Engine.Call(this, methodName)); }
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.time + time, rate = repeatRate });
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		// World position = parent position + parent rotation × local position (no scale).
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}
		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}
		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parent == null ? this : parent.root; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
			Engine.Refresh(gameObject);
		}

		public Transform GetChild(int index) { return children[index]; }
		public bool IsChildOf(Transform t)
		{
			for (Transform p = this; p != null; p = p.parent)
				if (p == t) return true;
			return false;
		}
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			if (worldPosition - position != Vector3.zero)
				rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}
		// As Unity's Rotate(axis, angle): the axis is taken in local space.
		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}
	}

	// The transform of an object made with typeof(RectTransform); its position is its pivot point
	// in screen pixels.
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition, sizeDelta, pivot = new Vector2(0.5f, 0.5f);
	}
}
