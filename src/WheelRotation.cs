/*
 * Places and spins a visual wheel to follow correspondingCollider every frame, and shows
 * slipPrefab while that collider slides sideways.
 */
using UnityEngine;

public class WheelRotation : MonoBehaviour {
	public WheelCollider correspondingCollider;
	public GameObject slipPrefab;
	public float rotationValue = 0.0f;
	public float slipThreshold = 0.55f;
	
	// Use this for initialization
	void Start () {
		if(slipPrefab)
			slipPrefab.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		Vector3 ColliderCenterPoint = correspondingCollider.transform.TransformPoint( correspondingCollider.center );
		
		// The ray reaches suspension plus radius. On a hit the wheel sits one radius above the
		// ground point; otherwise it hangs at full suspension extension.
		if ( Physics.Raycast( ColliderCenterPoint, -correspondingCollider.transform.up, out hit, correspondingCollider.suspensionDistance+correspondingCollider.radius) ){
			transform.position = hit.point + (correspondingCollider.transform.up * correspondingCollider.radius);
		}else{
			transform.position = ColliderCenterPoint - (correspondingCollider.transform.up * correspondingCollider.suspensionDistance);
		}
		
		transform.rotation = correspondingCollider.transform.rotation * Quaternion.Euler(0 ,correspondingCollider.steerAngle-90,-rotationValue);
		// rpm*6 turns revolutions per minute into degrees per second (360/60), which accumulate in
		// rotationValue.
		rotationValue += correspondingCollider.rpm*6*Time.deltaTime;
		
		
		WheelHit wheelHit;
		
		correspondingCollider.GetGroundHit(out wheelHit);
		
		
		// Between 0.025 and 0.15 slip, the prefab keeps its current state, so it does not flicker
		// near a single threshold.
		if(Mathf.Abs(wheelHit.sidewaysSlip) > 0.15f){
			if(slipPrefab)
				slipPrefab.gameObject.SetActive(true);
		}else if(Mathf.Abs(wheelHit.sidewaysSlip) <= 0.025f){
			if(slipPrefab)
				slipPrefab.gameObject.SetActive(false);
		}
	}
}
