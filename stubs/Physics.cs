// Stand-in for the engine's physics (Collider, BoxCollider, Rigidbody, Collision, ContactPoint, RaycastHit,
// Physics): the engine is not on these machines. Plain rules: colliders are axis-aligned boxes around their
// transform; a Rigidbody moves by velocity x step unless that would newly overlap a collider outside its own
// hierarchy (of a layer that collides with its own), and touching sides get OnCollisionEnter or OnCollisionStay.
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
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>The engine's "Ignore Raycast" layer.</summary>
		public const int IgnoreRaycastLayer = 2;

		static readonly HashSet<KeyValuePair<int, int>> ignoredLayerPairs = new HashSet<KeyValuePair<int, int>> ();
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>> ();

		/// <summary>The project's layer collision matrix: colliders of these two layers pass through each other.</summary>
		public static void IgnoreLayerCollision (int layer1, int layer2)
		{
			ignoredLayerPairs.Add (new KeyValuePair<int, int> (layer1, layer2));
			ignoredLayerPairs.Add (new KeyValuePair<int, int> (layer2, layer1));
		}

		internal static void Step (float step)
		{
			List<Collider> colliders = Engine.ActiveComponents<Collider> ();
			Bounds[] boxes = new Bounds[colliders.Count];
			for (int i = 0; i < boxes.Length; i++) {
				boxes [i] = colliders [i].bounds;
			}
			HashSet<KeyValuePair<Collider, Collider>> touchingNow = new HashSet<KeyValuePair<Collider, Collider>> ();
			foreach (Rigidbody body in Engine.ActiveComponents<Rigidbody> ()) {
				if (body.destroyed || !body.gameObject.activeInHierarchy) {
					continue;
				}
				Vector3 delta = body.velocity * step;
				List<int> own = new List<int> ();
				for (int i = 0; i < boxes.Length; i++) {
					if (colliders [i].transform.IsChildOf (body.transform)) {
						own.Add (i);
					}
				}
				List<KeyValuePair<Collider, Collider>> hits = new List<KeyValuePair<Collider, Collider>> ();
				bool blocked = false;
				foreach (int i in own) {
					Bounds moved = new Bounds (boxes [i].center + delta, boxes [i].size);
					for (int j = 0; j < boxes.Length; j++) {
						if (own.Contains (j) || colliders [j].destroyed || !moved.Intersects (boxes [j])
							|| ignoredLayerPairs.Contains (new KeyValuePair<int, int> (colliders [i].gameObject.layer, colliders [j].gameObject.layer))) {
							continue;
						}
						hits.Add (new KeyValuePair<Collider, Collider> (colliders [i], colliders [j]));
						blocked |= !boxes [i].Intersects (boxes [j]);
					}
				}
				if (!blocked) {
					body.transform.position += delta;
					foreach (int i in own) {
						boxes [i].center += delta;
					}
				}
				foreach (KeyValuePair<Collider, Collider> hit in hits) {
					string message = touching.Contains (hit) ? "OnCollisionStay" : "OnCollisionEnter";
					touchingNow.Add (hit);
					Vector3 normal = ContactNormal (hit.Key.bounds, hit.Value.bounds, blocked ? delta : Vector3.zero);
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
				contacts = new ContactPoint[] { new ContactPoint { normal = normal } }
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
					hitInfo = new RaycastHit { distance = distance, collider = collider };
				}
			}
			return hitInfo.collider != null;
		}

		// Slab test: the distance at which the ray enters the box, or infinity.
		static float Entry (Vector3 origin, Vector3 dir, Bounds box)
		{
			float near = 0, far = float.PositiveInfinity;
			Vector3 min = box.min, max = box.max;
			return Slab (origin.x, dir.x, min.x, max.x, ref near, ref far) && Slab (origin.y, dir.y, min.y, max.y, ref near, ref far)
				&& Slab (origin.z, dir.z, min.z, max.z, ref near, ref far) ? near : float.PositiveInfinity;
		}

		static bool Slab (float origin, float dir, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs (dir) < 1e-9f) {
				return origin >= min && origin <= max;
			}
			float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
			near = Math.Max (near, Math.Min (t1, t2));
			far = Math.Min (far, Math.Max (t1, t2));
			return near <= far;
		}
	}
}
