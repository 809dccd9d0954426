// Stand-in for the Unity engine (UnityEngine.KeyCode): the keyboard keys the game reads (the engine's numbering).
namespace UnityEngine {
	public enum KeyCode {
		None = 0, Escape = 27,
		A = 97, B = 98, X = 120, Y = 121,
		F12 = 293
	}
}
