/*
 * Pushes the two wheels of one axle toward equal suspension compression on each physics step. It
 * applies opposite vertical forces to this object's Rigidbody at each grounded wheel, in
 * proportion to how much their travel differs.
 */
using UnityEngine;

public class AntiRollBar : MonoBehaviour {
	
	public WheelCollider WheelL;
	public WheelCollider WheelR;
	public float AntiRoll = 5000.0f;

	public void FixedUpdate () {
			
		WheelHit hit;
		float travelL = 1.0f;
		float travelR = 1.0f;
		bool groundedL = WheelL.GetGroundHit(out hit);
		// travelL stays 1 (fully extended) when airborne. Otherwise it is the share of
		// suspensionDistance the wheel hangs below its collider, where 0 means fully compressed.
		if (groundedL)
			travelL = (-WheelL.transform.InverseTransformPoint(hit.point).y - WheelL.radius) / WheelL.suspensionDistance;
		
		bool groundedR = WheelR.GetGroundHit(out hit);
		if (groundedR)
			travelR = (-WheelR.transform.InverseTransformPoint(hit.point).y - WheelR.radius) / WheelR.suspensionDistance;
		
		float antiRollForce = (travelL - travelR) * AntiRoll;
		
		if (groundedL)
			GetComponent<Rigidbody>().AddForceAtPosition(WheelL.transform.up * -antiRollForce, WheelL.transform.position);
		if (groundedR)
			GetComponent<Rigidbody>().AddForceAtPosition(WheelR.transform.up * antiRollForce, WheelR.transform.position);

	}
}
