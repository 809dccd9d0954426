// Stand-in for the Unity engine (UnityEngine.AudioClip): interleaved float samples with a frequency and a
// channel count. GetData/SetData wrap around the clip's end. FromWav reads a PCM 16-bit RIFF WAV file.
using System;
using System.IO;
using System.Text;

namespace UnityEngine {
	public class AudioClip : Object {
		internal float[] m_data = new float[0];
		internal int m_samples, m_channels = 1, m_frequency;

		internal AudioClip() { }

		public int samples { get { return m_samples; } }
		public int channels { get { return m_channels; } }
		public int frequency { get { return m_frequency; } }
		public float length { get { return m_frequency > 0 ? (float)m_samples / m_frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			// A lengthSamples of 0 passes this check and gives an empty clip, on which GetData and
			// SetData return false, whereas Unity rejects any length that is not above zero. The
			// stream flag is ignored: every clip keeps all its samples in memory.
			if (lengthSamples < 0 || channels < 1 || frequency < 1) throw new ArgumentException("AudioClip.Create: bad length, channels or frequency");
			AudioClip c = new AudioClip();
			c.name = name;
			c.m_samples = lengthSamples;
			c.m_channels = channels;
			c.m_frequency = frequency;
			c.m_data = new float[(long)lengthSamples * channels];
			return c;
		}

		// data.Length values from sample frame offsetSamples on.
		public bool GetData(float[] data, int offsetSamples) {
			Microphone.Sync(this);
			if (m_data.Length == 0 || data == null) return false;
			long start = (long)offsetSamples * m_channels;
			for (int i = 0; i < data.Length; i++) data[i] = m_data[Mod(start + i, m_data.Length)];
			return true;
		}
		public bool SetData(float[] data, int offsetSamples) {
			Microphone.Sync(this);
			if (m_data.Length == 0 || data == null) return false;
			long start = (long)offsetSamples * m_channels;
			for (int i = 0; i < data.Length; i++) m_data[Mod(start + i, m_data.Length)] = data[i];
			return true;
		}

		// One channel's value at a sample frame (wrapping), for players.
		internal float Sample(long frame, int channel) {
			Microphone.Sync(this);
			if (m_data.Length == 0) return 0f;
			return m_data[Mod(frame * m_channels + channel % m_channels, m_data.Length)];
		}
		static int Mod(long i, int n) { long r = i % n; return (int)(r < 0 ? r + n : r); }

		// Null when the file is not a PCM 16-bit RIFF WAV (e.g. a blank placeholder).
		internal static AudioClip FromWav(string path) {
			byte[] b;
			try { b = File.ReadAllBytes(path); } catch (IOException) { return null; }
			if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return null;
			int channels = 0, rate = 0, bits = 0, format = 0, pos = 12;
			while (pos + 8 <= b.Length) {
				string id = Encoding.ASCII.GetString(b, pos, 4);
				int size = BitConverter.ToInt32(b, pos + 4);
				int body = pos + 8;
				if (size < 0 || body + size > b.Length) size = b.Length - body;
				if (id == "fmt " && size >= 16) {
					format = BitConverter.ToUInt16(b, body);
					channels = BitConverter.ToUInt16(b, body + 2);
					rate = BitConverter.ToInt32(b, body + 4);
					bits = BitConverter.ToUInt16(b, body + 14);
				} else if (id == "data") {
					if (format != 1 || bits != 16 || channels < 1 || rate < 1) return null;
					int frames = size / (2 * channels);
					AudioClip c = Create(Path.GetFileNameWithoutExtension(path), frames, channels, rate, false);
					for (int i = 0; i < frames * channels; i++) c.m_data[i] = BitConverter.ToInt16(b, body + 2 * i) / 32768f;
					return c;
				}
				pos = body + size + (size & 1);
			}
			return null;
		}
	}
}
