// Stand-in for the engine's physics (Collider, BoxCollider, Rigidbody, Collision, ContactPoint, RaycastHit,
// Physics): the engine is not on these machines. Plain rules: colliders are axis-aligned boxes around their
// transform; a Rigidbody moves by velocity x step unless that would newly overlap a collider outside its own
// hierarchy, and touching sides get OnCollisionEnter or OnCollisionStay.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
		public Bounds bounds { get { return new Bounds (transform.position, size); } }
	}

	public class BoxCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public float distance;
		public Vector3 point;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>The engine's "Ignore Raycast" layer.</summary>
		public const int IgnoreRaycastLayer = 2;

		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>> ();

		internal static void Step (float step)
		{
			List<Collider> colliders = Engine.ActiveComponents<Collider> ();
			HashSet<KeyValuePair<Collider, Collider>> touchingNow = new HashSet<KeyValuePair<Collider, Collider>> ();
			foreach (Rigidbody body in Engine.ActiveComponents<Rigidbody> ()) {
				if (body.destroyed || !body.gameObject.activeInHierarchy) {
					continue;
				}
				Vector3 delta = body.velocity * step;
				List<KeyValuePair<Collider, Collider>> hits = new List<KeyValuePair<Collider, Collider>> ();
				bool blocked = false;
				foreach (Collider own in colliders) {
					if (!own.transform.IsChildOf (body.transform)) {
						continue;
					}
					Bounds moved = new Bounds (own.bounds.center + delta, own.size);
					foreach (Collider other in colliders) {
						if (other.transform.IsChildOf (body.transform) || other.destroyed || !moved.Intersects (other.bounds)) {
							continue;
						}
						hits.Add (new KeyValuePair<Collider, Collider> (own, other));
						blocked |= !own.bounds.Intersects (other.bounds);
					}
				}
				if (!blocked) {
					body.transform.position += delta;
				}
				foreach (KeyValuePair<Collider, Collider> hit in hits) {
					string message = touching.Contains (hit) ? "OnCollisionStay" : "OnCollisionEnter";
					touchingNow.Add (hit);
					Vector3 normal = ContactNormal (hit.Key.bounds, hit.Value.bounds, delta);
					Tell (hit.Key, hit.Value, normal, message);
					Tell (hit.Value, hit.Key, -normal, message);
				}
			}
			touching = touchingNow;
		}

		/// <summary>The message goes to the collider's rigidbody's object if it has one, else to the collider's.</summary>
		static void Tell (Collider receiver, Collider other, Vector3 normal, string message)
		{
			if (receiver.destroyed || !receiver.gameObject.activeInHierarchy) {
				return;
			}
			Rigidbody body = receiver.GetComponentInParent<Rigidbody> ();
			GameObject target = body != null ? body.gameObject : receiver.gameObject;
			Collision collision = new Collision {
				collider = other,
				contacts = new ContactPoint[] { new ContactPoint { point = other.bounds.center, normal = normal } }
			};
			foreach (Component component in target.components.ToArray ()) {
				if (component is MonoBehaviour && ((MonoBehaviour)component).awoken) {
					Engine.Send ((MonoBehaviour)component, message, collision);
				}
			}
		}

		/// <summary>Points from the other box to the moving one, along the axis of least overlap after the move.</summary>
		static Vector3 ContactNormal (Bounds mine, Bounds other, Vector3 delta)
		{
			Vector3 d = mine.center + delta - other.center;
			float ox = (mine.size.x + other.size.x) / 2 - Math.Abs (d.x);
			float oy = (mine.size.y + other.size.y) / 2 - Math.Abs (d.y);
			float oz = (mine.size.z + other.size.z) / 2 - Math.Abs (d.z);
			if (ox <= oy && ox <= oz) {
				return new Vector3 (d.x < 0 ? -1 : 1, 0, 0);
			}
			if (oz <= oy) {
				return new Vector3 (0, 0, d.z < 0 ? -1 : 1);
			}
			return new Vector3 (0, d.y < 0 ? -1 : 1, 0);
		}

		/// <summary>The nearest box that the ray hits, ignoring boxes that hold the origin and the Ignore Raycast layer.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit ();
			Vector3 dir = direction.normalized;
			float nearest = float.PositiveInfinity;
			foreach (Collider collider in Engine.ActiveComponents<Collider> ()) {
				Bounds box = collider.bounds;
				if (collider.gameObject.layer == IgnoreRaycastLayer || box.Contains (origin)) {
					continue;
				}
				float distance = Entry (origin, dir, box);
				if (distance <= maxDistance && distance < nearest) {
					nearest = distance;
					hitInfo = new RaycastHit { distance = distance, point = origin + dir * distance, collider = collider };
				}
			}
			return hitInfo.collider != null;
		}

		// Slab test: the distance at which the ray enters the box, or infinity.
		static float Entry (Vector3 origin, Vector3 dir, Bounds box)
		{
			float near = 0, far = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
			float[] min = { box.min.x, box.min.y, box.min.z }, max = { box.max.x, box.max.y, box.max.z };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs (d [i]) < 1e-9f) {
					if (o [i] < min [i] || o [i] > max [i]) {
						return float.PositiveInfinity;
					}
					continue;
				}
				float t1 = (min [i] - o [i]) / d [i], t2 = (max [i] - o [i]) / d [i];
				near = Math.Max (near, Math.Min (t1, t2));
				far = Math.Min (far, Math.Max (t1, t2));
			}
			return near <= far ? near : float.PositiveInfinity;
		}
	}
}
