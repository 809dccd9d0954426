// Stand-in for the Unity engine (UnityEngine.RaycastHit): what Physics.Raycast found.
namespace UnityEngine {
	public struct RaycastHit {
		Vector3 m_Point, m_Normal;
		float m_Distance;
		Collider m_Collider;

		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		// Settable so that other stand-ins (an NGUI camera's hit) can report a collider too.
		public Collider collider { get { return m_Collider; } set { m_Collider = value; } }
		public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
		public Rigidbody rigidbody { get { return m_Collider == null ? null : m_Collider.attachedRigidbody; } }
	}
}
