// Stand-in for the Invector third-person controller (Invector.vCharacterController.vThirdPersonController):
// only the character's animator, which src/ drives.
using UnityEngine;

namespace Invector.vCharacterController {
	public class vThirdPersonController : MonoBehaviour {
		Animator _animator;

		public Animator animator {
			get {
				if (_animator == null) _animator = GetComponent<Animator>();
				return _animator;
			}
		}
	}
}
