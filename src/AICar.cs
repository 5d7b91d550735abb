/*
 * Drives a wheel-collider car, either from the throttle (_adelante), reverse (_atras) and steering
 * (_giro) inputs or, when isAutomatic is set, by steering toward a loop of waypoints. Each
 * FixedUpdate measures speed, lets the AI set the inputs, narrows steering with speed, derives
 * engine RPM, shifts gears, and then applies motor and brake torque. Start has to run GetWaypoints
 * before AI navigation can index waypoints. The collision callbacks time any side contact, and
 * after five seconds against one object a GoBack coroutine takes over the inputs to reverse the
 * car away.
 */
using UnityEngine;
using System.Collections;


public class AICar : MonoBehaviour 
{
	//For Wheel Setup
	public WheelCollider FL;
	public WheelCollider FR;
	public WheelCollider RL;
	public WheelCollider RR;
	
	//Car Specs
	public float motorTorque = 400f;
	public float brakeTorque = 250f;
	public float[] GearRatio;
	public int CurrentGear = 0;
	public float MaxEngineRPM = 1000f;
	public float MinEngineRPM = 100f;	
	public float velocidadMaxima = 120f;
	public float velocidadMinima = -20f;
	public float giroMaximo = 16f;
	public float giroMinimo = 1f;
	public float velocidadParada = 4f;
	public Transform centerOfMass;
	
	//Car Info
	public float EngineRPM;
	public float velocidad;
	private bool brakePulsado = false;
	public bool isBraking = false;
	private float _adelante = 0f, _atras = 0f, _giro = 0f;
	
	//If AI is Enabled
	public bool isAutomatic = false;
	public GameObject waypointContainer;
	private Transform [] waypoints;
	public int currentWaypoint = 0;
	bool colision = false;
    Transform colisionado = null;
    float tiempoColision = 0f;

	

    
	void Awake ()
	{
		
	}
	void Start () 
	{
		// Sets the rigidbody's center of mass
		if(centerOfMass)
		{
			GetComponent<Rigidbody>().centerOfMass = centerOfMass.localPosition;
		}

		GetWaypoints();
    }
	
	void FixedUpdate()
	{
		//Rigidbody's drag added on mi speed
		GetComponent<Rigidbody>().drag = GetComponent<Rigidbody>().velocity.magnitude / 500;
		
		//Convert speed (1 unit = 2m)
		velocidad = Mathf.Round(transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity).z * 7.2f);
		
		if(isAutomatic)
		{
			NavigateTowardsWaypoint();
		}
		
		//Steering Angle inverse to speed
		float anguloGiro = giroMaximo - Mathf.Abs(velocidad)/velocidadMaxima * (giroMaximo - giroMinimo);
		FL.steerAngle = anguloGiro * _giro;
		FR.steerAngle = anguloGiro * _giro;

		// The Engine RPM is related to the Wheel's RPM and the gear ratio
		EngineRPM = ((FL.rpm + FR.rpm)/2) * GearRatio[CurrentGear];
		
		ShiftGears();
		
		//Smoth brake pedal to handbrak
		if(velocidad > 0f && _atras < -0.1f || velocidad < 0f && _adelante > 0.1f)
		{
			if(!isBraking)
			{
				Brake(true);
			}
		}
		
		if (_adelante > 0.1f && isBraking && velocidad >= 0f && !brakePulsado)
		{
			isBraking = false;
		}
		

		//Back to automatic gear shift when R pedal release
		if(_adelante == 0f && velocidad <= 0f && _atras < 0.1f) 
		{
			// A negative reverse value is copied into the throttle, so the motor-torque step
			// drives the wheels backward.
			_adelante = _atras;
			isBraking = false;
		}
		if(!isBraking && !brakePulsado)
		{
			Brake(false);
		}
		
		
		//Limits of the speed
		if(velocidad > velocidadMaxima || velocidad <= velocidadMinima)
		{
			FL.motorTorque = 0f;
			FR.motorTorque = 0f;
			RL.motorTorque = 0f;
			RR.motorTorque = 0f;
		}
		else
		{
			// Torque is divided by the gear ratio and scaled by throttle: 400 / 2 × 1 / 2 gives
			// 100 per wheel.
			FL.motorTorque = ((motorTorque/GearRatio[CurrentGear])*_adelante)/2;
			FR.motorTorque = ((motorTorque/GearRatio[CurrentGear])*_adelante)/2;
			RL.motorTorque = ((motorTorque/GearRatio[CurrentGear])*_adelante)/2;
			RR.motorTorque = ((motorTorque/GearRatio[CurrentGear])*_adelante)/2;
		}	
		
		//Add brake per al IA.
		if(_adelante == 0 && _atras == 0) 
		{
			// Coasting brake grows with speed: at 40 each wheel gets 100 × 40 / 20 = 200. Inside
			// the stop band it is a flat 250.
			if(velocidad >= velocidadParada || velocidad < -velocidadParada)
			{
				FL.brakeTorque = 100 * (Mathf.Abs(velocidad) / 20);
				FR.brakeTorque = 100 * (Mathf.Abs(velocidad) / 20);
				RL.brakeTorque = 100 * (Mathf.Abs(velocidad) / 20);
				RR.brakeTorque = 100 * (Mathf.Abs(velocidad) / 20);
			}
			else if(velocidad >= -velocidadParada)
			{
				FL.brakeTorque = 250;
				FR.brakeTorque = 250;
				RL.brakeTorque = 250;
				RR.brakeTorque = 250;
			}
		}
	}
	
	//Frenos
	void Brake(bool state) 
	{
		if(state == true)
		{
			isBraking = true;
			CurrentGear = 0;
			RL.brakeTorque = brakeTorque;
			RR.brakeTorque = brakeTorque;
			FL.brakeTorque = brakeTorque;
			FR.brakeTorque = brakeTorque;
		}
		else
		{
			isBraking = false;
			RL.brakeTorque = 0f;
			RR.brakeTorque = 0f;
			FL.brakeTorque = 0f;
			FR.brakeTorque = 0f;
		}
	}
	
	/// <summary>
	/// Upshift takes the lowest-index gear whose ratio times FL.rpm falls below MaxEngineRPM.
	/// Downshift takes the highest-index gear above MinEngineRPM. If no gear fits, the current one
	/// is kept.
	/// </summary>
	void ShiftGears() 
	{
		int AppropriateGear = CurrentGear;
		
		if(EngineRPM >= MaxEngineRPM) 
		{
			for(int i = 0;i<GearRatio.Length;i++)
			{
				if(FL.rpm * GearRatio[i] < MaxEngineRPM)
				{
					AppropriateGear = i;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
		
		if(EngineRPM <= MinEngineRPM)
		{
			AppropriateGear = CurrentGear;
			
			for(int j = GearRatio.Length-1;j>=0;j--)
			{
				if(FL.rpm * GearRatio[j] > MinEngineRPM)
				{
					AppropriateGear = j;
					break;
				}
			}
			CurrentGear = AppropriateGear;
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if (isAutomatic)
		{
			foreach (ContactPoint contact in collision.contacts)
			{
				// Contacts whose normal is exactly up or down, such as the ground, are ignored, so
				// only side hits start the timer.
				if(!Vector3.down.Equals(contact.normal) && !Vector3.up.Equals(contact.normal))
				{
					colision = true;
					colisionado = collision.transform;
					tiempoColision = 0;
					return;
				}
			}
		}
	}
	
	void OnCollisionStay(Collision collisionInfo)
	{
		if (isAutomatic)
		{
			if(colision && collisionInfo.transform == colisionado)
			{
				tiempoColision += Time.deltaTime;
				if(tiempoColision >= 5f)
					StartCoroutine(GoBack(-_giro * 0.5f, 1.5f));
			}
		}
	}
	
	void OnCollisionExit(Collision collisionInfo)
	{
		if (isAutomatic)
		{
			if(colision && colisionado == collisionInfo.transform)
			{
				colision = false;
				colisionado = null;
				tiempoColision = 0;
			}
		}
	}
	
	IEnumerator GoBack(float giro, float duration)
	{
		float elapsed = 0.0f;
		while (elapsed < duration)
		{
			// The inputs are set again every frame so that FixedUpdate's own resets of throttle
			// and braking do not stop the reversing.
			elapsed = Mathf.MoveTowards(elapsed,duration,Time.deltaTime);
			isAutomatic = false;
			Brake(false);
			_giro = giro;
			_atras = -1f;
			_adelante = 0f;
			yield return 0;
		}
		colision = false;
		colisionado = null;
		tiempoColision = 0;
		_giro = 0f;
		_adelante = 0f;
		_atras = 0f;
		isAutomatic = true;
	}
	
	void GetWaypoints()
	{
		Transform [] potentialWaypoints = waypointContainer.GetComponentsInChildren<Transform>();
		// GetComponentsInChildren includes the container's own transform, so the array leaves one
		// slot out for it.
		waypoints = new Transform[potentialWaypoints.Length - 1];
		int j = 0;
		for(int i = 0; i< potentialWaypoints.Length; i++)
		{
			if(potentialWaypoints[i] != waypointContainer.transform)
			{
				waypoints[j] = potentialWaypoints[i];
				j++;
			}
		}
	}
	
	void NavigateTowardsWaypoint()
	{
		Vector3 nextWaypoint = transform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint].position.x,
		                                                                   transform.position.y, 
		                                                                   waypoints[currentWaypoint].position.z));

		// _giro is the sine of the angle to the target. Throttle is its cosine minus that sine,
		// taken as a magnitude: straight ahead gives 1, and 45 degrees gives 0.
		_giro = nextWaypoint.x / nextWaypoint.magnitude;
		_adelante = (nextWaypoint.z / nextWaypoint.magnitude) - Mathf.Abs(_giro);
		_adelante = Mathf.Abs(_adelante);

		// Within 3 units the car moves on to the next waypoint, wrapping to the first after the
		// last.
		if(nextWaypoint.magnitude < 3)
		{
			currentWaypoint ++;

			if(currentWaypoint >= waypoints.Length)
			{
				currentWaypoint = 0;
			}
			
		}
	}
}
