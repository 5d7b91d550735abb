/*
 * Drives a four-wheeled Rigidbody from the throttle, reverse and steering values written through
 * the adelante, atras and giro properties. Each FixedUpdate derives a signed speed, narrows
 * steering as speed rises, estimates engine RPM and picks a gear. It then chooses between brake
 * and drive torque, sets engine pitch, skid sound and light objects, and pushes speed and wheel
 * angle to gameGui. Collisions and trigger entries update GameData counters and flags and can
 * report achievements.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Car : MonoBehaviour {
	
	public InGameGUIBehaviour gameGui; 
	
	public WheelCollider FL;
	public WheelCollider FR;
	public WheelCollider RL;
	public WheelCollider RR;
	
	public float motorTorque = 400.0f;
	public float brakeTorque = 250.0f;
	
	public float MaxEngineRPM = 1000.0f;
	public float MinEngineRPM = 100.0f;
	public float[] GearRatio;
	public int CurrentGear = 0;
	public float velocidadMaxima = 120.0f;
	public float velocidadMinima = -20.0f;
	public float giroMaximo = 16.0f;
	public float giroMinimo = 1.0f;
	public float velocidadParada=4.0f;
	
	public GameObject lucesFreno;
	public GameObject lucesMarchaAtras;
	
	public Transform centerOfMass;
	
	public float EngineRPM;
	public float velocidad;
	
	public bool enabledInputs = true;
	
	public bool isBraking;
	
	private float _adelante;
	private float _atras;
	private float _giro;
	
	public AudioSource sonidoMotor;
	public AudioSource sonidoCrash;
	public AudioSource sonidoSkid;
		
	
	/// <summary>
	/// Any gameGui assigned in the Inspector is replaced here by the one on Root's in-game
	/// interface.
	/// </summary>
	private void Awake(){
		gameGui = Root.instance.InterfaceIngame.GetComponent<InGameGUIBehaviour> ();
	}
	// Use this for initialization
	private void Start () {
		if(centerOfMass)
			StartCoroutine(ChangeCenterOfMass(centerOfMass.localPosition));
		
		sonidoMotor.Play();
	}

	/// <summary>
	/// Eases the Rigidbody's centerOfMass toward cm once per physics step, moving Time.deltaTime of
	/// the remaining gap each time, until Utils.CompareVectors(origen, cm, 1) returns true.
	/// </summary>
	private IEnumerator ChangeCenterOfMass(Vector3 cm){
		
		bool llegando=true;
		while(llegando){
			Vector3 origen=GetComponent<Rigidbody>().centerOfMass;
			if(Utils.CompareVectors(origen, cm, 1)){
				llegando=false;
				StopCoroutine("ChangeCenterOfMass");
			}else{
				GetComponent<Rigidbody>().centerOfMass=Vector3.Lerp(origen, cm, Time.deltaTime);
				yield return new WaitForFixedUpdate();
			}
		}
		StopCoroutine("ChangeCenterOfMass");
	}
	
	void GetControls () {
	
	}
	
	
	private void FixedUpdate () {
		if (Root.gamePaused) {
			return;	
		}
		
		
		// Drag rises linearly with speed, so at 50 m/s it is 0.1.
		GetComponent<Rigidbody>().drag=GetComponent<Rigidbody>().velocity.magnitude/500;
		
		// Forward local velocity times 7.2, rounded: 10 m/s forward gives 72, and reversing gives
		// negative values.
		velocidad=Mathf.Round(transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity).z*(3.6f*2f));
				
		if (enabledInputs) {
			GetControls();
		}
		
		// The steering limit falls linearly from giroMaximo at rest to giroMinimo at
		// velocidadMaxima. With the defaults, 60 gives 16 - 0.5*15 = 8.5 degrees. Beyond
		// velocidadMaxima it keeps shrinking.
		float anguloGiro=giroMaximo-Mathf.Abs(velocidad)/velocidadMaxima*(giroMaximo-giroMinimo);
		FL.steerAngle=anguloGiro*_giro;
		FR.steerAngle=anguloGiro*_giro;
				
		gameGui.rotacionVolante=-FL.steerAngle*5;
		
		// GearRatio must hold at least one entry, because CurrentGear indexes it here and below.
		EngineRPM=(FL.rpm + FR.rpm)/2*(GearRatio[CurrentGear]);
		ShiftGears();
		
		
		
		// Forward counts as pressed when adelante is positive, and reverse when atras is negative.
		bool btnAdelante=false;
		bool btnAtras=false;
		if(_adelante>0){
			btnAdelante=true;
		}if(_atras<0){
			btnAtras=true;
		}
		
		isBraking=false;
		if((velocidad)>0 && btnAtras==true && btnAdelante==false){
			//ACELERO HACIA ATRAS
			isBraking=true;
		}
		
		if((velocidad)<0 && btnAdelante==true && btnAtras==false){
			//ACELERO HACIA DELANTE
			isBraking=true;
		}
		
		// When stopped or rolling back with only reverse pressed, _adelante takes the negative
		// atras value, so the drive torque below pushes backward instead of braking.
		if(btnAdelante==false && btnAtras==true && velocidad<=0){
			//MARCHA ATRAS
			_adelante=_atras;
			isBraking=false;	
		}
		
		if(btnAdelante==false && btnAtras==false){
			isBraking=true;
		}
				
		// Brake(true) also drops CurrentGear to 0.
		if(isBraking==false)
			Brake(false);
		else
			Brake(true);
		
		
		// Outside the speed window, torque is a small positive constant that ignores input:
		// motorTorque / ratio / 200 per wheel, so 400 with ratio 2 gives 1.
		if(velocidad>velocidadMaxima || velocidad<=velocidadMinima){
			FL.motorTorque=((motorTorque/(GearRatio[CurrentGear]))/100)/2;
			FR.motorTorque=((motorTorque/(GearRatio[CurrentGear]))/100)/2;
			RL.motorTorque=((motorTorque/(GearRatio[CurrentGear]))/100)/2;
			RR.motorTorque=((motorTorque/(GearRatio[CurrentGear]))/100)/2;
		}else{
			FL.motorTorque=(motorTorque/(GearRatio[CurrentGear]))*_adelante/2;
			FR.motorTorque=(motorTorque/(GearRatio[CurrentGear]))*_adelante/2;
			RL.motorTorque=(motorTorque/(GearRatio[CurrentGear]))*_adelante/2;
			RR.motorTorque=(motorTorque/(GearRatio[CurrentGear]))*_adelante/2;
		}
		
		// With no input this overrides the torque Brake(true) just set. Above velocidadParada
		// either way it scales with speed (|velocidad| 40 gives 200); near standstill it is a
		// fixed 250.
		if(_adelante==0 && _atras==0){
			if(velocidad>=velocidadParada || velocidad<-velocidadParada){
				FL.brakeTorque=100*(Mathf.Abs(velocidad)/20);
				FR.brakeTorque=100*(Mathf.Abs(velocidad)/20);
				RL.brakeTorque=100*(Mathf.Abs(velocidad)/20);
				RR.brakeTorque=100*(Mathf.Abs(velocidad)/20);
			}else if(velocidad<velocidadParada && velocidad>=-velocidadParada){
				FL.brakeTorque=250;
				FR.brakeTorque=250;
				RL.brakeTorque=250;
				RR.brakeTorque=250;
			}
		}
		
		if (sonidoMotor != null) {
			// At half of MaxEngineRPM the pitch is 1.0; the result stays within 0.5 to 1.8.
			sonidoMotor.pitch=Mathf.Clamp(Mathf.Abs((EngineRPM/MaxEngineRPM)+0.5f), 0.5f, 1.8f);
		}
		
		CheckSkidSound();
		CheckLucesFreno();
		CheckLucesMarchaAtras();
		
		gameGui.velocidad=velocidad;
		
	}
	
	/// <summary>
	/// The reverse light is on only while velocidad is negative.
	/// </summary>
	private void CheckLucesMarchaAtras() {
		if (lucesMarchaAtras) {
			if(velocidad<0)
				lucesMarchaAtras.SetActive(true);
			else
				lucesMarchaAtras.SetActive(false);
		}
	}
	/// <summary>
	/// The brake lights mirror isBraking as it ended this step.
	/// </summary>
	private void CheckLucesFreno() {
		if (lucesFreno) {
			if(isBraking)
				lucesFreno.SetActive(true);
			else
				lucesFreno.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Starts the skid sound at full volume when either rear wheel's sidewaysSlip exceeds 0.15, and
	/// fades it otherwise. Nothing runs while soundMute is 1.
	/// </summary>
	private void CheckSkidSound() {
		
		if(!sonidoSkid)
			return;
				
		if(GameData.soundMute==1)
			return;
		
		WheelHit whRR;
				
		RR.GetGroundHit(out whRR);
		
		WheelHit whRL;
		
		RL.GetGroundHit(out whRL);
				
		if(Mathf.Abs(whRR.sidewaysSlip) > 0.15f){
			if(!sonidoSkid.isPlaying){
				StopCoroutine("FadeOutSound");
				sonidoSkid.volume=1;
				sonidoSkid.Play();
			}
		}else if(Mathf.Abs(whRL.sidewaysSlip) > 0.15f){
			if(!sonidoSkid.isPlaying){
				StopCoroutine("FadeOutSound");
				sonidoSkid.volume=1;
				sonidoSkid.Play();
			}
		}else{
			// A running fade has already lowered the volume, so only one fade runs at a time.
			if(sonidoSkid.isPlaying && sonidoSkid.volume == 1)
				StartCoroutine(FadeOutSound(sonidoSkid));
		}
	}
	
	/// <summary>
	/// Volume drops by Time.deltaTime per frame, so a fade from 1 lasts about one second;
	/// sonidoSkid is then stopped and reset to volume 1.
	/// </summary>
	private IEnumerator FadeOutSound(AudioSource audio){
		
		while(audio.volume>0){
			audio.volume-=Time.deltaTime;
			yield return null;
		}
		
		sonidoSkid.Stop();
		sonidoSkid.volume=1;
		
	}
	
	public float giro{
		get{ return _giro; }
		set{ _giro = value; }
	}
	
	public float adelante{
		get{ return _adelante; }
		set{ _adelante = value; }
	}
	
	public float atras{
		get{ return _atras; }
		set{ _atras = value; }
	}
	
	
	private void Brake(bool state) {
		if(state){
			isBraking=true;
			CurrentGear=0;
			RL.brakeTorque=brakeTorque;
			RR.brakeTorque=brakeTorque;
			
			FL.brakeTorque=brakeTorque;
			FR.brakeTorque=brakeTorque;
			
		}else{
			isBraking=false;
			RL.brakeTorque=0f;
			RR.brakeTorque=0f;
			
			FL.brakeTorque=0f;
			FR.brakeTorque=0f;

		}
	}
	
	/// <summary>
	/// Above MaxEngineRPM this picks the lowest-index gear whose ratio keeps FL.rpm below the
	/// maximum, and below MinEngineRPM the highest-index gear above the minimum; if none qualifies,
	/// the gear stays. Example: FL.rpm 300, ratios {4,2,1}, max 1000 gives 1200 for gear 0, then
	/// 600, so gear 1.
	/// </summary>
	private void ShiftGears() {
		int AppropriateGear = CurrentGear;
		
		if ( EngineRPM >= MaxEngineRPM ) {
			for ( int i = 0; i < GearRatio.Length; i ++ ) {
				if ( FL.rpm * GearRatio[i] < MaxEngineRPM ) {
					AppropriateGear = i;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
		
		if ( EngineRPM <= MinEngineRPM ) {
			AppropriateGear = CurrentGear;
			
			for ( int j = GearRatio.Length-1; j >= 0; j -- ) {
				if ( FL.rpm * GearRatio[j] > MinEngineRPM ) {
					AppropriateGear = j;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
	}
	/// <summary>
	/// Only contacts on colliders other than the four wheels count. Above a relative speed of 3 the
	/// crash sound plays at magnitude/10 volume unless muted, and GameData.choques grows; from 50
	/// on, LOGRO_18 is reported. Nothing is counted when sonidoCrash is unassigned.
	/// </summary>
	private void OnCollisionEnter (Collision collision) {
		bool golpea=false;
		foreach (ContactPoint contact in collision.contacts) {
			if(contact.thisCollider!=FL && contact.thisCollider!=FR && contact.thisCollider!=RL && contact.thisCollider!=RR){
				golpea=true;
			}
		}
		if(golpea){
			if(collision.relativeVelocity.magnitude>3){
				if (sonidoCrash != null) {
					if(GameData.soundMute==0)
						sonidoCrash.volume=collision.relativeVelocity.magnitude/10;
					sonidoCrash.Play();
					
					GameData.choques+=1;
					if(GameData.choques>=50){
						Root.instance.mScores.reportAchievement(DGScores.LOGRO_18);
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Once all four extremo flags are 1, LOGRO_17 is reported again on every later trigger entry.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		
		Debug.Log ("COCHE ENTER ESQUINA "+ other.gameObject.name);
		
		switch(other.gameObject.name){
			case "Esquina1":
				GameData.extremo1=1;
				break;
			case "Esquina2":
				GameData.extremo2=1;
				break;
			case "Esquina3":
				GameData.extremo3=1;
				break;
			case "Esquina4":
				GameData.extremo4=1;
				break;
		}
		
		if(GameData.extremo1==1 && GameData.extremo2==1 && GameData.extremo3==1 && GameData.extremo4==1){
			Root.instance.mScores.reportAchievement(DGScores.LOGRO_17);
		}
		
	}
	
	/// <summary>
	/// true hides every child MeshRenderer, false shows them.
	/// </summary>
	public void DeactivateMeshRenderer(bool ok){
		MeshRenderer[] meshes = this.gameObject.GetComponentsInChildren<MeshRenderer>();
		for(int i=0; i<meshes.Length; i++) 
		{
			if(ok){
				meshes[i].enabled = false;
			}else if(!ok) {
				meshes[i].enabled = true;
			}
		}
	}
	
	
	
}
