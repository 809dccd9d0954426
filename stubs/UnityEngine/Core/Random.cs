// Stand-in for the Unity engine (UnityEngine.Random): seedable pseudo-random numbers.
namespace UnityEngine {
	public static class Random {
		static System.Random s_rng = new System.Random(0);
		public static void InitState(int seed) { s_rng = new System.Random(seed); }
		// Integer range: max exclusive (min when max <= min).
		public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }
		// Float range: both ends inclusive.
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static float value { get { return (float)(s_rng.Next(0, 16777217) / 16777216.0); } }
	}
}
