// Stand-in for Unity Standard Assets' cross-platform input (UnityStandardAssets.CrossPlatformInput
// .CrossPlatformInputManager): a button named like a KeyCode ("Y", "A", ...) is that key of UnityEngine.Input.
using System;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		public static bool GetButtonDown(string name) {
			KeyCode key;
			return Enum.TryParse(name, true, out key) && key != KeyCode.None && Input.GetKeyDown(key);
		}
	}
}
