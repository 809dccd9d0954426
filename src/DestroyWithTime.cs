using UnityEngine;

public class DestroyWithTime : MonoBehaviour {
	public float LifeTime=2.5f;
	// Use this for initialization
	void Start () {
		// The whole object is destroyed LifeTime seconds after it starts, 2.5 by default.
		Destroy(this.gameObject,LifeTime);
	}
	
}
