// Stand-in for the Unity engine (UnityEngine.Collider, BoxCollider, Collider2D, Rigidbody, Collision): boxes in world space for
// Physics. A collider's bounds are its box (center, size) moved, scaled and turned by its transform, as an axis-aligned box.
namespace UnityEngine {
	public class Collider : Component {
		bool m_Enabled = true;
		public bool isTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		internal override bool IsEnabled { get { return m_Enabled; } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		public virtual Bounds bounds { get { return WorldBox(Vector3.zero, Vector3.one); } }

		// Axis-aligned box around the local box (center, size) in world space.
		internal Bounds WorldBox(Vector3 center, Vector3 size) {
			Transform t = transform;
			Vector3 e = Vector3.Scale(size, t.lossyScale) * 0.5f;
			Vector3 r = t.rotation * new Vector3(e.x, 0f, 0f), u = t.rotation * new Vector3(0f, e.y, 0f), f = t.rotation * new Vector3(0f, 0f, e.z);
			Vector3 ext = new Vector3(
				Mathf.Abs(r.x) + Mathf.Abs(u.x) + Mathf.Abs(f.x),
				Mathf.Abs(r.y) + Mathf.Abs(u.y) + Mathf.Abs(f.y),
				Mathf.Abs(r.z) + Mathf.Abs(u.z) + Mathf.Abs(f.z));
			return new Bounds(t.TransformPoint(center), ext * 2f);
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return WorldBox(center, size); } }
	}

	// No forces or gravity: each physics step moves the transform by velocity * deltaTime unless kinematic.
	// A collider pair where neither is a trigger raises OnCollisionEnter only if one of them has a Rigidbody.
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
	}

	public class Collision {
		Collider m_Collider;

		internal Collision(Collider other) { m_Collider = other; }

		public GameObject gameObject { get { return m_Collider.gameObject; } }
	}

	// 2D colliders take no part in the 3D raycasts; they only keep their enabled switch.
	public class Collider2D : Behaviour { }
}
