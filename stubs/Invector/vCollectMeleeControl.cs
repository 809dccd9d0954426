// Stand-in for the Invector melee collector with the game's football addition (Invector.vMelee.vCollectMeleeControl):
// footballWeapon is the ball being carried (a child object); ShootFootball lets it go along the direction
// at ShootSpeed per unit of direction, falling under gravity until it is back at the height it left from.
using UnityEngine;

namespace Invector.vMelee {
	public class vCollectMeleeControl : MonoBehaviour {
		public GameObject footballWeapon;
		public float ShootSpeed = 8f;

		public void ShootFootball(Vector3 direction) {
			if (footballWeapon == null) return;
			GameObject ball = footballWeapon;
			footballWeapon = null;
			ball.transform.parent = null;
			vFlyingBall flight = ball.GetComponent<vFlyingBall>();
			if (flight == null) flight = ball.AddComponent<vFlyingBall>();
			flight.velocity = direction * ShootSpeed;
			flight.groundY = ball.transform.position.y;
		}
	}

	// Moves a shot ball over simulated time until it lands.
	public class vFlyingBall : MonoBehaviour {
		public const float Gravity = 9.81f;
		public Vector3 velocity;
		public float groundY;

		void Update() {
			if (velocity == Vector3.zero) return;
			float dt = Time.deltaTime;
			velocity.y -= Gravity * dt;
			Vector3 p = transform.position + velocity * dt;
			if (p.y <= groundY && velocity.y < 0f) {
				p.y = groundY;
				velocity = Vector3.zero;
			}
			transform.position = p;
		}
	}
}
