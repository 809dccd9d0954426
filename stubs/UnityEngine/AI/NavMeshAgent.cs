// Stand-in for the Unity engine (UnityEngine.AI.NavMeshAgent): no navigation mesh; while enabled, not stopped
// and given a destination, Update moves the transform in a straight line toward it at speed units per
// second, stopping stoppingDistance short of it. The rotation is left alone.
namespace UnityEngine.AI {
	public class NavMeshAgent : Behaviour {
		Vector3 m_destination;
		bool m_hasPath;
		public float speed = 3.5f;
		public float stoppingDistance;
		public bool isStopped;


		public bool SetDestination(Vector3 target) {
			m_destination = target;
			m_hasPath = true;
			return true;
		}

		void Update() {
			if (!m_hasPath || isStopped) return;
			Vector3 pos = transform.position;
			Vector3 to = m_destination - pos;
			float left = to.magnitude - stoppingDistance;
			if (left <= 0f) return;
			float step = speed * Time.deltaTime;
			transform.position = step >= left ? pos + to * (left / to.magnitude) : pos + to * (step / to.magnitude);
		}
	}
}
