/*
 * Marks an NPC waypoint in the editor with a cyan wire sphere and a red cube.
 */
using UnityEngine;

public class npcWaypointScript : MonoBehaviour {

	public float gizmoRadius = 0.3f;

	void OnDrawGizmos(){
		
		Vector3 cubeSize = new Vector3 (gizmoRadius,gizmoRadius,gizmoRadius);
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere (transform.position, gizmoRadius);
		Gizmos.color = Color.red;
		
		Gizmos.DrawCube (transform.position, cubeSize);
	}
}
