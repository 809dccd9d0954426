// Stand-in for the Unity engine (UnityEngine.Touch, UnityEngine.TouchPhase): one finger on the screen, as the host feeds it.
namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		int m_FingerId, m_TapCount;
		Vector2 m_Position, m_DeltaPosition;
		float m_DeltaTime;
		TouchPhase m_Phase;

		public int fingerId { get { return m_FingerId; } set { m_FingerId = value; } }
		public Vector2 position { get { return m_Position; } set { m_Position = value; } }
		public Vector2 deltaPosition { get { return m_DeltaPosition; } set { m_DeltaPosition = value; } }
		public float deltaTime { get { return m_DeltaTime; } set { m_DeltaTime = value; } }
		public int tapCount { get { return m_TapCount; } set { m_TapCount = value; } }
		public TouchPhase phase { get { return m_Phase; } set { m_Phase = value; } }
	}
}
