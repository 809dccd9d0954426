// Stand-in for the Unity engine (UnityEngine.Physics): ray tests and overlap events over the colliders' world boxes.
// Only enabled colliders on active objects take part. Raycasts hit triggers too, skip colliders the ray starts
// inside, and report the nearest hit first. Each frame (Simulate, called by the player loop after Update) moves
// non-kinematic rigidbodies by their velocity, then compares overlapping box pairs with the last frame:
// a pair with a trigger sends OnTriggerEnter / OnTriggerExit(Collider other) to both objects; a pair of
// non-triggers where one has a Rigidbody sends OnCollisionEnter(Collision) to both when they first touch.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Physics {
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		static Dictionary<(int, int), (Collider, Collider)> s_triggers = new Dictionary<(int, int), (Collider, Collider)>();
		static Dictionary<(int, int), (Collider, Collider)> s_contacts = new Dictionary<(int, int), (Collider, Collider)>();

		public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray, out h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in LiveColliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				if (b.Contains(ray.origin)) continue;
				float d;
				if (!RayBox(ray, b, out d) || d > maxDistance) continue;
				hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		// Slab test against an axis-aligned box.
		static bool RayBox(Ray ray, Bounds b, out float dist) {
			Vector3 mn = b.min, mx = b.max, o = ray.origin, dir = ray.direction;
			float tMin = 0f, tMax = float.PositiveInfinity;
			dist = 0f;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(dir[i]) < 1e-8f) {
					if (o[i] < mn[i] || o[i] > mx[i]) return false;
					continue;
				}
				float t1 = (mn[i] - o[i]) / dir[i], t2 = (mx[i] - o[i]) / dir[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tMin) tMin = t1;
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			dist = tMin;
			return true;
		}

		static List<Collider> LiveColliders() {
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.enabled) list.Add(c);
			return list;
		}

		internal static void Simulate() {
			float dt = Time.deltaTime;
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
				if (!rb.isKinematic && rb.velocity != Vector3.zero) rb.transform.position += rb.velocity * dt;

			List<Collider> cs = LiveColliders();
			Bounds[] bs = new Bounds[cs.Count];
			for (int i = 0; i < cs.Count; i++) bs[i] = cs[i].bounds;
			var triggers = new Dictionary<(int, int), (Collider, Collider)>();
			var contacts = new Dictionary<(int, int), (Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++) {
					Collider a = cs[i], b = cs[j];
					if (a.gameObject == b.gameObject || !bs[i].Intersects(bs[j])) continue;
					var key = Key(a, b);
					if (a.isTrigger || b.isTrigger) triggers[key] = (a, b);
					else if (a.attachedRigidbody != null || b.attachedRigidbody != null) contacts[key] = (a, b);
				}

			var oldTriggers = s_triggers;
			var oldContacts = s_contacts;
			s_triggers = triggers;
			s_contacts = contacts;
			foreach (var p in oldTriggers)
				if (!triggers.ContainsKey(p.Key)) Pair(p.Value, "OnTriggerExit", false);
			foreach (var p in triggers)
				if (!oldTriggers.ContainsKey(p.Key)) Pair(p.Value, "OnTriggerEnter", false);
			foreach (var p in contacts)
				if (!oldContacts.ContainsKey(p.Key)) Pair(p.Value, "OnCollisionEnter", true);
		}

		static (int, int) Key(Collider a, Collider b) {
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x, y) : (y, x);
		}

		static void Pair((Collider, Collider) p, string message, bool collision) {
			Send(p.Item1, p.Item2, message, collision);
			Send(p.Item2, p.Item1, message, collision);
		}
		static void Send(Collider to, Collider other, string message, bool collision) {
			if (!to || !other) return;
			object arg = collision ? new Collision(other) : (object)other;
			to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset() {
			s_triggers.Clear();
			s_contacts.Clear();
		}
	}
}
