// Stand-in for the Unity engine (UnityEngine.Component, Behaviour): a part attached to a GameObject.
namespace UnityEngine {
	public class Component : Object {
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_started;
		internal bool m_pendingDestroy;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject == null ? null : m_gameObject.m_transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }
		internal override string GetName() { return m_gameObject == null ? m_name : m_gameObject.name; }
		internal override void SetName(string value) { if (m_gameObject == null) m_name = value; else m_gameObject.name = value; }
		// Loop-enabled: a Behaviour's enabled flag; other components always.
		internal virtual bool IsEnabled { get { return true; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
	}

	public class Behaviour : Component {
		internal bool m_enabled = true;
		internal override bool IsEnabled { get { return m_enabled; } }
		public bool enabled {
			get { return m_enabled; }
			set {
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_gameObject != null && m_awoken && m_gameObject.activeInHierarchy && !m_destroyed)
					PlayerLoop.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
	}
}
