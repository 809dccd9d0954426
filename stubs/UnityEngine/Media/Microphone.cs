// Stand-in for the Unity engine (UnityEngine.Microphone): one device when env GAME_MIC_WAV names an existing
// WAV file (named after the file, without extension), else none. Start makes a mono clip of lengthSec *
// frequency samples; the WAV, from its beginning, is written into it over simulated time (Time.time since
// Start), resampled to the clip's frequency, silence after the WAV ends. A looping recording wraps around the
// clip; a non-looping one stops when the clip is full. The clip is brought up to date whenever it is read or
// the position asked (lazily). Any frequency is accepted.
using System;
using System.IO;

namespace UnityEngine {
	public static class Microphone {
		static AudioClip s_clip;
		static float[] s_source;
		static int s_sourceRate;
		static bool s_loop, s_recording;
		static double s_start;
		static long s_written;

		static string WavPath() {
			string p = Environment.GetEnvironmentVariable("GAME_MIC_WAV");
			return !string.IsNullOrEmpty(p) && File.Exists(p) ? p : null;
		}
		public static string[] devices {
			get {
				string p = WavPath();
				return p == null ? new string[0] : new[] { Path.GetFileNameWithoutExtension(p) };
			}
		}
		static bool Known(string device) {
			string[] d = devices;
			return d.Length > 0 && (string.IsNullOrEmpty(device) || device == d[0]);
		}

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) {
			if (!Known(deviceName)) { Debug.LogError("Microphone.Start: no device " + deviceName); return null; }
			if (lengthSec < 1 || frequency < 1) { Debug.LogError("Microphone.Start: bad length or frequency"); return null; }
			Sync(s_clip);
			AudioClip wav = AudioClip.FromWav(WavPath());
			s_sourceRate = wav == null ? frequency : wav.frequency;
			s_source = new float[wav == null ? 0 : wav.samples];
			for (int i = 0; i < s_source.Length; i++) {
				float sum = 0f;
				for (int ch = 0; ch < wav.channels; ch++) sum += wav.m_data[i * wav.channels + ch];
				s_source[i] = sum / wav.channels;
			}
			s_clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
			s_loop = loop;
			s_recording = true;
			s_start = Time.s_time;
			s_written = 0;
			return s_clip;
		}
		public static void End(string deviceName) {
			Sync(s_clip);
			s_recording = false;
		}
		public static bool IsRecording(string deviceName) {
			Sync(s_clip);
			return s_recording && Known(deviceName);
		}
		// Sample index the next recorded sample goes to (0 when not recording).
		public static int GetPosition(string deviceName) {
			Sync(s_clip);
			if (!s_recording || !Known(deviceName)) return 0;
			return (int)(s_written % s_clip.m_samples);
		}
		public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq) {
			minFreq = 0;
			maxFreq = 0;
		}

		// Writes what has been recorded up to Time.time into the recording clip.
		internal static void Sync(AudioClip clip) {
			if (!s_recording || clip == null || !ReferenceEquals(clip, s_clip)) return;
			// Time running backwards means the engine was reset: that recording is over.
			if (Time.s_time < s_start) { s_recording = false; return; }
			int len = s_clip.m_samples, freq = s_clip.m_frequency;
			long target = (long)((Time.s_time - s_start) * freq);
			if (!s_loop && target >= len) target = len;
			for (long n = Math.Max(s_written, target - len); n < target; n++) {
				long src = n * s_sourceRate / freq;
				s_clip.m_data[n % len] = src < s_source.Length ? s_source[src] : 0f;
			}
			if (target > s_written) s_written = target;
			if (!s_loop && s_written >= len) s_recording = false;
		}
	}
}
