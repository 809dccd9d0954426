// Stand-in for the Unity engine (UnityEngine.ParticleSystem): no particles are simulated; it keeps whether it
// is playing (Play/Stop; Clear has no particles to remove). withChildren also applies the call to the particle
// systems below it.
namespace UnityEngine {
	public class ParticleSystem : Component {
		bool m_playing;

		public bool isPlaying { get { return m_playing; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { Each(withChildren, p => p.m_playing = true); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Each(withChildren, p => p.m_playing = false); }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { }

		void Each(bool withChildren, System.Action<ParticleSystem> act) {
			if (!withChildren || gameObject == null) { act(this); return; }
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
		}
	}
}
