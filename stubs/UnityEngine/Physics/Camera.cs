// Stand-in for the Unity engine (UnityEngine.Camera). Nothing is rendered; the camera only maps screen points to
// world rays. Mapping (plain, orthographic-style, whatever the camera's settings): every camera looks along its
// transform.forward; the screen centre (Screen.width/2, Screen.height/2) is the camera's position; a world unit is
// 100 pixels, or Screen.height / (2 * orthographicSize) pixels when orthographicSize > 0. Screen x goes along
// transform.right and screen y along transform.up. ScreenPointToRay gives a ray from that point on the camera's
// plane along forward; WorldToScreenPoint is its exact inverse (z = distance in front of the camera plane), so
// Camera.main.WorldToScreenPoint(obj.transform.position) is a screen point whose ray hits obj.
namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize;

		// The first enabled camera tagged "MainCamera" on an active object; failing that, the first enabled camera.
		public static Camera main {
			get {
				Camera first = null;
				foreach (Camera c in FindObjectsOfType<Camera>()) {
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		float PixelsPerUnit { get { return orthographicSize > 0f ? Screen.height / (2f * orthographicSize) : 100f; } }

		public Ray ScreenPointToRay(Vector3 pos) {
			return new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f)), transform.forward);
		}
		public Vector3 ScreenToWorldPoint(Vector3 pos) {
			Transform t = transform;
			float ppu = PixelsPerUnit;
			float dx = (pos.x - Screen.width / 2f) / ppu, dy = (pos.y - Screen.height / 2f) / ppu;
			return t.position + t.right * dx + t.up * dy + t.forward * pos.z;
		}
		public Vector3 WorldToScreenPoint(Vector3 pos) {
			Transform t = transform;
			Vector3 d = pos - t.position;
			Vector3 r = t.right, u = t.up, f = t.forward;
			float ppu = PixelsPerUnit;
			return new Vector3(Screen.width / 2f + Vector3.Dot(d, r) * ppu, Screen.height / 2f + Vector3.Dot(d, u) * ppu, Vector3.Dot(d, f));
		}
	}
}
