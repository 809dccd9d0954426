// Stand-in for the Unity engine (UnityEngine.AudioSource): plays its clip over simulated time. isPlaying is
// true from Play for the clip's length (divided by pitch), then false unless loop; time is the play position
// in seconds. GetOutputData gives the clip's samples just before the play position (times volume; zero
// when muted or not playing). Nothing is heard.
using System;

namespace UnityEngine {
	public class AudioSource : Behaviour {
		AudioClip m_clip;
		bool m_playing;
		float m_time, m_oneShotLeft;
		int m_playFrame = -1;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public float minDistance = 1f;
		public float maxDistance = 500f;

		public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
		public bool isPlaying { get { return m_playing || m_oneShotLeft > 0f; } }
		public float time { get { return m_time; } }

		public void Play() {
			if (m_clip == null) return;
			m_playing = true;
			m_time = 0f;
			m_playFrame = Time.frameCount;
		}
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) {
			if (clip == null) return;
			m_oneShotLeft = Math.Max(m_oneShotLeft, clip.length / Math.Max(Math.Abs(pitch), 0.01f));
			m_playFrame = Time.frameCount;
		}
		public void Stop() {
			m_playing = false;
			m_time = 0f;
			m_oneShotLeft = 0f;
		}

		public void GetOutputData(float[] samples, int channel) {
			AudioClip c = m_clip;
			bool silent = !m_playing || mute || c == null || c.frequency == 0;
			long pos = silent ? 0 : (long)(m_time * c.frequency);
			for (int i = 0; i < samples.Length; i++) {
				long frame = pos - samples.Length + i;
				samples[i] = silent || (frame < 0 && !loop) ? 0f : c.Sample(frame, channel) * volume;
			}
		}

		// The frame Play is called in does not count, so after n more frames time is n * deltaTime * pitch.
		void Update() {
			if (Time.frameCount == m_playFrame) return;
			float dt = Time.deltaTime * Math.Abs(pitch);
			if (m_oneShotLeft > 0f) m_oneShotLeft = Math.Max(0f, m_oneShotLeft - Time.deltaTime);
			if (!m_playing) return;
			float len = m_clip == null ? 0f : m_clip.length;
			m_time += dt;
			if (m_time < len) return;
			if (loop && len > 0f) m_time %= len;
			else { m_playing = false; m_time = 0f; }
		}
		void OnDisable() { Stop(); }
	}
}
