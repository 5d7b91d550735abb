/*
 * Waypoints form a chain through next; one flagged isStart becomes the static start in Awake, and
 * the editor draws each as a cube linked to its successor.
 */
using UnityEngine;

public class WayPoint : MonoBehaviour {

	public static WayPoint start;
	public WayPoint next;
	public bool isStart;

	void Awake() {
		if (!next) {
			Debug.Log("No esta conectado!!!!!!!!!",this);
		}
		if (isStart) start=this;
	}

	void OnDrawGizmos() {
		Gizmos.color=new Vector4(1f,0f,0f,0.5f);	
		Gizmos.DrawCube(transform.position, new Vector3(1f,1f,1f));
		if (next) {
			Gizmos.color=Color.green;
			Gizmos.DrawLine(transform.position,next.transform.position);
		}
	}

	Vector3 CalculateTargetPosition(Vector3 position){
		// Within 6 units of this waypoint, the target moves on to the next one.
		if (Vector3.Distance(transform.position,position)<6f) return next.transform.position;
		return transform.position;
	}

}
