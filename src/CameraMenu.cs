/*
 * Orbits the camera around ObjetoCentral about the world up axis at 10 degrees per second, always
 * facing it.
 */
using UnityEngine;

public class CameraMenu : MonoBehaviour {

	public Transform ObjetoCentral;

	void Awake()
	{
		transform.LookAt (ObjetoCentral);
	}

	void Start () 
	{
	}
	
	void Update () 
	{
		transform.RotateAround(ObjetoCentral.position, Vector3.up, 10 * Time.deltaTime);
		transform.LookAt (ObjetoCentral);
	}
}
