// Stand-in for Unity's physics and navigation (UnityEngine): not a physics engine and no navigation
// mesh. Every collider is a sphere around its transform; agents move in straight lines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		/// <summary>
		/// The move happens at once here; Unity applies MovePosition at the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public class Collision
	{
		public Transform transform;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		internal static HashSet<Tuple<SphereCollider, SphereCollider>> touching = new HashSet<Tuple<SphereCollider, SphereCollider>>();

		static SphereCollider[] Colliders()
		{
			return Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<SphereCollider>()).Where(c => c.enabled).ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			return Cast(origin, 0f, direction, out hitInfo, maxDistance);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo)
		{
			return Cast(origin, radius, direction, out hitInfo, Mathf.Infinity);
		}

		// The nearest non-trigger sphere (grown by radius) that the ray enters within maxDistance;
		// one that holds the origin is not hit.
		static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			Vector3 d = direction.normalized;
			foreach (SphereCollider c in Colliders()) {
				if (c.isTrigger) continue;
				float r = c.radius + radius;
				Vector3 oc = origin - c.transform.position;
				float b = Vector3.Dot(oc, d), k = oc.sqrMagnitude - r * r, disc = b * b - k;
				if (k <= 0 || disc < 0) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t >= 0 && t <= maxDistance && t < hitInfo.distance)
					hitInfo = new RaycastHit { collider = c, distance = t };
			}
			return hitInfo.collider != null;
		}

		// Trigger enter/exit and collision enter for spheres that start or stop overlapping.
		internal static void Contacts()
		{
			SphereCollider[] all = Colliders();
			var now = new HashSet<Tuple<SphereCollider, SphereCollider>>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++) {
					SphereCollider a = all[i], b = all[j];
					bool trigger = a.isTrigger || b.isTrigger;
					// Trigger pairs pass even when neither sphere has a Rigidbody; Unity sends
					// trigger messages only when at least one of the two has one.
					if (!trigger && !a.GetComponent<Rigidbody>() && !b.GetComponent<Rigidbody>()) continue;
					if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
					var pair = Tuple.Create(a, b);
					now.Add(pair);
					if (touching.Contains(pair)) continue;
					if (trigger) {
						Engine.Send(a.gameObject, "OnTriggerEnter", b);
						Engine.Send(b.gameObject, "OnTriggerEnter", a);
					} else {
						Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { transform = b.transform });
						Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { transform = a.transform });
					}
				}
			// Only trigger pairs get an exit call; Unity also sends OnCollisionExit when
			// non-trigger colliders part.
			foreach (var pair in touching)
				if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger) && all.Contains(pair.Item1) && all.Contains(pair.Item2)) {
					Engine.Send(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
					Engine.Send(pair.Item2.gameObject, "OnTriggerExit", pair.Item1);
				}
			touching = now;
		}
	}

	public class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
	}

	// Moves its object straight toward the destination at speed each frame until within
	// stoppingDistance.
	public class NavMeshAgent : MonoBehaviour
	{
		public float speed = 3.5f, stoppingDistance;
		public bool updateRotation = true;
		public Vector3 velocity;
		Vector3 destination;
		bool moving;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			moving = true;
			return true;
		}
		public void Stop() { moving = false; }
		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			moving = false;
			return true;
		}
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			path.corners = new[] { transform.position, targetPosition };
			return true;
		}

		void Update()
		{
			velocity = Vector3.zero;
			Vector3 to = destination - transform.position;
			if (!moving || to.magnitude <= stoppingDistance || Time.deltaTime <= 0) return;
			Vector3 step = to.normalized * Math.Min(speed * Time.deltaTime, to.magnitude);
			transform.position += step;
			velocity = step / Time.deltaTime;
			if (updateRotation && new Vector3(step.x, 0, step.z) != Vector3.zero)
				transform.rotation = Quaternion.LookRotation(new Vector3(step.x, 0, step.z));
		}
	}
}
