// Stand-in for the Unity engine (UnityEngine.Touch, UnityEngine.TouchPhase): one finger on the screen, as the host feeds it.
namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch {
		int m_FingerId;
		Vector2 m_Position;
		TouchPhase m_Phase;

		public int fingerId { get { return m_FingerId; } set { m_FingerId = value; } }
		public Vector2 position { get { return m_Position; } set { m_Position = value; } }
		public TouchPhase phase { get { return m_Phase; } set { m_Phase = value; } }
	}
}
