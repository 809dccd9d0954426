// Stand-in for the Unity engine (UnityEngine.WebCamTexture, WebCamDevice, UserAuthorization): the cameras are
// the comma-separated names in env GAME_CAMERA (none when unset); a name containing "front" (any case) is a
// front-facing camera. A texture plays only when its device exists (an empty name = the first device); it
// shows no picture (its pixels stay black), 640x480 while playing, 16x16 otherwise.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum UserAuthorization { WebCam = 1 }

	public struct WebCamDevice {
		internal string m_name;
		internal bool m_front;
		public string name { get { return m_name; } }
		public bool isFrontFacing { get { return m_front; } }
	}

	public class WebCamTexture : Texture {
		string m_deviceName;
		bool m_playing;

		public WebCamTexture(string deviceName) { m_deviceName = deviceName ?? ""; }

		public static WebCamDevice[] devices {
			get {
				List<WebCamDevice> list = new List<WebCamDevice>();
				string env = Environment.GetEnvironmentVariable("GAME_CAMERA");
				if (!string.IsNullOrEmpty(env))
					foreach (string part in env.Split(',')) {
						string n = part.Trim();
						if (n.Length > 0) list.Add(new WebCamDevice { m_name = n, m_front = n.IndexOf("front", StringComparison.OrdinalIgnoreCase) >= 0 });
					}
				return list.ToArray();
			}
		}

		public string deviceName { get { return m_deviceName; } }
		public bool isPlaying { get { return m_playing; } }
		public override int width { get { return m_playing ? 640 : 16; } }
		public override int height { get { return m_playing ? 480 : 16; } }

		public void Play() {
			foreach (WebCamDevice d in devices)
				if (m_deviceName == "" || d.name == m_deviceName) { m_playing = true; return; }
			Debug.LogError("WebCamTexture.Play: no camera " + m_deviceName);
		}
		public void Pause() { m_playing = false; }
		public void Stop() { m_playing = false; }
	}
}
