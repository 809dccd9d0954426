// Stand-in for the Unity engine (UnityEngine.EventSystems.EventSystem): the UI event system. current is the first
// enabled EventSystem. There is no UI layout to hit-test, so the pointer is over a UI object only when the host says so:
// host API HostPointerOver (true = every pointer is over the UI).
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
	public class EventSystem : MonoBehaviour {
		static readonly List<EventSystem> s_systems = new List<EventSystem>();

		public bool HostPointerOver;

		public static EventSystem current {
			get {
				s_systems.RemoveAll(s => !s);
				return s_systems.Count > 0 ? s_systems[0] : null;
			}
		}

		public bool IsPointerOverGameObject() { return HostPointerOver; }

		void OnEnable() { if (!s_systems.Contains(this)) s_systems.Add(this); }
		void OnDisable() { s_systems.Remove(this); }
	}
}
