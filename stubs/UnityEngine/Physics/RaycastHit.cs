// Stand-in for the Unity engine (UnityEngine.RaycastHit): what Physics.Raycast found.
namespace UnityEngine {
	public struct RaycastHit {
		Vector3 m_Point;
		float m_Distance;
		Collider m_Collider;

		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		// Settable so that other stand-ins (an NGUI camera's hit) can report a collider too.
		public Collider collider { get { return m_Collider; } set { m_Collider = value; } }
	}
}
