/*
 * Central game controller: on start it loads saved settings, applies audio mute and graphics
 * quality, creates the social and score services, and three seconds later builds the main menu
 * behind a fading loader. From the menu, SeleccionCoche spawns four selection cars and the camera
 * steps between them; onCarSelected keeps one as CocheHero, wires its checkpoints and hands the
 * camera to CarCamera, after which EnableCar and AvanzaCoche drive it forward before
 * EnableControls picks the interior or exterior camera. Static fields such as instance, CocheHero
 * and the selection flags are shared with other scripts, and canvases are recreated from prefabs
 * whenever they are missing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using System;

using NativeDialogModes;

public class Root : MonoBehaviour {

	// Canvas
	public UnityEngine.Canvas ControlMovil;
	public UnityEngine.Canvas InterfaceIngame;
	public UnityEngine.Canvas MenuPrincipal;
	public UnityEngine.Canvas Loader;
	public MenuOpciones ajustesIngame;
	Canvas CSeleccionCoche;

	//GameObjects
	public static GameObject CocheHero;
	
	// inGame
	public static bool selectingCar;	// disables spinning on cars while not needed
	public static bool carSelected;	// disables spinning on cars while not needed
	public static bool gamePaused = false;

	// audio stuff
	public AudioListener audioListener;
	public AudioMixer audioMixer;
	public AudioMixerSnapshot audioNormal, audioPausa;
	public AudioSource musicaMenu, musicaPaseo, musicaMision;
	private AudioSource currentMusic;
	public AudioSource sonidoClick;
	public AudioSource sonidoMisionCompletada, sonidoMisionFallada, sonidoSlide;
	
	// sprite execpciones
	public Sprite iconoTutorial;

	/// <summary>
	/// Assigned in Start rather than Awake, so it reads null until this object's Start has run.
	/// </summary>
	public static Root instance=null;

	// social network
	public DGSocial mSocial;
	public DGScores mScores;
	
	/// <summary>
	/// Index 1 to 4 of the selection slot the camera faces; nextVehicle and previousVehicle keep it
	/// within that range.
	/// </summary>
	public int CocheEnSeleccion;
	/// <summary>
	/// Set in onCarSelected from the chosen car's name, 1 to 4.
	/// </summary>
	public int CocheSeleccionado;

	// prefabs - Canvas
	public GameObject prefabInGame;
	public GameObject prefabAjustes;
	public GameObject prefabControlMovil;
	public GameObject prefabFinNivel;
	public GameObject prefabLoader;
	public GameObject prefabMenuPrinciapal;
	public GameObject prefabCamaraDentro;
	public GameObject prefabEligeVehiculo;
	public GameObject prefabCarteles;
	
	// prefabs - cars
	public GameObject prefabCoche1;
	public GameObject prefabCoche2;
	public GameObject prefabCoche3;
	public GameObject prefabCoche4;

	// sprites
	public Sprite calidadAlta;
	public Sprite calidadBaja;
	public Sprite camaraExt;
	public Sprite camaraInt;
	public Sprite musicaOn;
	public Sprite musicaOff;
	public Sprite sonidoOn;
	public Sprite sonidoOff;

	// positions
	// Camera position and rot
	Vector3 scPosCamara1;
	Vector3 scPosCamara2;
	Vector3 scPosCamara3;
	Vector3 scPosCamara4;
	// Cars position
	Vector3 scPosCoche1;
	Vector3 scPosCoche2;
	Vector3 scPosCoche3;
	Vector3 scPosCoche4;
	// Common car - camera rots
	Quaternion scRotCamara;
	Quaternion scRotCoche;

	/// <summary>
	/// Made from prefabCarteles in SeleccionCoche and destroyed once a car is chosen.
	/// </summary>
	GameObject carteles;
	/// <summary>
	/// Kept so later calls can stop the right coroutine: onCarSelected stops the selection fade-in,
	/// and PauseGame stops any pause or unpause still running.
	/// </summary>
	Coroutine fadeInSeleccionCo, pauseCo, unpauseCo;

	void Awake() {  
   
	}

	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus == false) {
		}
	}


	void Start () {
		
		instance=this;

		scPosCamara1=new Vector3(166f,1.15f,107.84f);
		scPosCamara2=new Vector3(166f,1.15f,101.66f);
		scPosCamara3=new Vector3(166f,1.15f,95.3f);
		scPosCamara4=new Vector3(166f,1.15f,89f);
		scPosCoche1 = new Vector3(168.91f, 0.14f, 107.84f);
		scPosCoche2 = new Vector3(168.91f, 0.14f, 101.66f);
		scPosCoche3 = new Vector3(168.91f, 0.14f, 95.3f);
		scPosCoche4 = new Vector3(168.91f, 0.14f, 89f);
		scRotCamara=Quaternion.Euler(new Vector3(0, 90, 0));
		scRotCoche=Quaternion.Euler(new Vector3(0, -35, 0));
				
		// Cargamos Loader
		Loader = Instantiate(prefabLoader).GetComponent<Canvas>();
		Debug.Log("Loader = Instantiate(Resources.Load('Menus/Loader') as GameObject).GetComponent<Canvas>()");

		// Cargamos datos desde local o preferencias
			GameData.LoadData();
			Debug.Log("DatosCargados OK");
		
		// soundMute = 0 (false)
		Debug.Log("sonido");
		// A stored 0 means unmuted and anything else mutes; muteSounds also writes the value back
		// to GameData.
		if (GameData.soundMute == 0) {
			muteSounds(false);
		} else {
			muteSounds(true);
		}

		// musicMute = 0 (false)
		Debug.Log("Musica");
		if (GameData.musicMute == 0) {
			muteMusic(false);
		} else {
			muteMusic(true);
		}

		// CalidadGrafica
		Debug.Log("QualitySettings");
		// GameData.calidad is used directly as the quality level index.
		QualitySettings.SetQualityLevel(GameData.calidad);

		Debug.Log("Iniciamos FaceBook");
		mSocial=new DGSocial();
		
		Debug.Log("Inicializacion GameCenter o GooglePlayGamesServices");
		mScores=new DGScores();

		Debug.Log("StartMenu");
		// StartMenu runs three seconds later through Invoke, so the loader stays up at least that
		// long.
		Invoke("StartMenu", 3f);		
	}


	public void ShowLoader(Action onComplete) {
		if (Loader == null) {
			Loader = Instantiate(instance.prefabLoader).GetComponent<Canvas>();
		}
		// Alpha is reset to 0 first, so a loader that already exists also fades in from
		// transparent; onComplete runs only once it is fully opaque.
		Loader.GetComponent<CanvasGroup>().alpha = 0;
		StartCoroutine( fadeInRectTransform( Loader.GetComponent<CanvasGroup>(), onComplete ) );
	}


	public void StartMenu() {

		Debug.Log("StartMenu()");
		// Restores normal time in case the menu is reached while the game is paused.
		Time.timeScale = 1;
		gamePaused = false;

		if (InterfaceIngame != null) Destroy(InterfaceIngame.gameObject);
		if (ControlMovil != null) Destroy(ControlMovil.gameObject);
		if (CocheHero != null) {
			// The car and its interior camera go only at the end of the frame, so that camera gives
			// up the MainCamera tag now.
			Transform camaraDentro = CocheHero.transform.FindChild("CamaraDentro");
			if (camaraDentro != null) camaraDentro.gameObject.tag = "Untagged";
			Destroy(CocheHero);
		}

		MenuPrincipal=Instantiate(instance.prefabMenuPrinciapal).GetComponent<Canvas>();

		// Camera.main returns the camera tagged MainCamera, so Root's own camera is retagged
		// before the Camera.main calls below.
		transform.FindChild("Main Camera").gameObject.tag = "MainCamera";
		Camera.main.transform.position = new Vector3(54,21,138);
		Camera.main.GetComponent<CameraMenu>().enabled= true;
		Camera.main.farClipPlane = 1000;
		Camera.main.nearClipPlane = 0.5f;
		Camera.main.fieldOfView = 60;
		Camera.main.GetComponent<CarCamera> ().enabled = false;

		PlayMusic (musicaMenu);

		// Menu clicks stay disabled until the loader has faded out and been destroyed; with no
		// loader they are enabled at once.
		if (Loader != null) {
			StartCoroutine( fadeOutRectTransform( Loader.GetComponent<CanvasGroup>(), () => {
				Loader.enabled = false;
				Destroy(Loader.gameObject);
				MenuPrincipal.GetComponent<MenuPrincipal>().clickEnabled = true;
			} ) );
		} else {
			MenuPrincipal.GetComponent<MenuPrincipal>().clickEnabled = true;
		}
	}

	public void PlayMusic(AudioSource music) {		
		// With music muted nothing plays and currentMusic is left unchanged.
		if (GameData.musicMute==1) return;
		// A different current track fades out while the new one fades in, each over 20 frames.
		if ((currentMusic != null) && ( music != currentMusic)) {
			StopMusic(() => {return;});
		}
		music.Play();
		// currentMusic becomes the new track only after its fade-in ends.
		StartCoroutine(fadeInMusic(music));
	}

	
	public void StopMusic(Action onComplete) {
		// Fades whichever track is current; the callback runs after that track has been stopped.
		StartCoroutine(fadeOutMusic(currentMusic, onComplete));
	}


	// fadeIn de sonido
	IEnumerator fadeInMusic(AudioSource music) {
		
		// Volume starts at 0 and rises 0.05 per frame, reaching 1 after 20 frames.
		music.volume = 0;
		while(music.volume < 1) {
			music.volume+=0.05f;
			if (music.volume>1) {
				music.volume = 1;
			}
			yield return 0;
		}		
		currentMusic=music;
	}
	
	// fadeOut de sonido
	IEnumerator fadeOutMusic(AudioSource music, System.Action callback) {
		
		// Volume starts from 1 whatever its level was and falls 0.05 per frame.
		music.volume = 1;
		while(music.volume > 0) {
			music.volume-=0.05f;
			if (music.volume<0) {
				music.volume = 0;
			}
			yield return 0;
		}
		// Stops the faded track; currentMusic is cleared only while it is that track, so a newer
		// track that finished fading in meanwhile stays current.
		music.Stop();
		if (currentMusic == music) currentMusic = null;
		callback();
	}

	/// <summary>
	/// Adds 0.03 alpha per frame, so a fade from 0 takes 34 frames, the last one clamped to 1.
	/// </summary>
	IEnumerator fadeInRectTransform(CanvasGroup cg, System.Action callback) {
		while(cg.alpha < 1) {
			cg.alpha += 0.03f;
			if (cg.alpha > 1) {
				cg.alpha = 1;
			}
			yield return 0;
		}
		callback();
	}

	/// <summary>
	/// Removes 0.25 alpha per frame, so from full opacity the group is gone in four frames.
	/// </summary>
	IEnumerator fadeOutRectTransform(CanvasGroup cg, System.Action callback) {
		
		while(cg.alpha > 0) {
			cg.alpha-=0.25f;
			if (cg.alpha<0) {
				cg.alpha = 0;
			}
			yield return 0;
		}
		callback();
	}
	
	/// <summary>
	/// Called by AvanzaCoche once the car's opening drive ends.
	/// </summary>
	public void EnableControls() {
		
		Debug.Log("Mobile");
		ControlMovil.enabled = true;
		
		ControlMovil.GetComponent<Animator>().Play("LoadPantalla");
		InterfaceIngame.GetComponent<InGameGUIBehaviour>().ShowMensaje("BUSCA LOS LUGARES SEÑALADOS EN VERDE PARA COMENZAR MISIONES Y SUMAR PUNTOS.",iconoTutorial);

		// modoVista 0 uses Root's own camera: any interior camera is untagged and destroyed.
		// Otherwise an interior camera is built from its prefab inside CocheHero, takes the
		// MainCamera tag from Root's camera, and its Volante3D child is handed to the in-game
		// interface.
		if (GameData.modoVista == 0) {
			Transform camaraDentroCoche= CocheHero.transform.FindChild("CamaraDentro"); 
			if (camaraDentroCoche != null) {
				camaraDentroCoche.gameObject.SetActive (false);
				camaraDentroCoche.gameObject.tag="Untagged";
				Destroy(camaraDentroCoche.gameObject);			
			}
			instance.transform.FindChild("Main Camera").gameObject.tag = "MainCamera";
			CocheHero.GetComponent<Car> ().DeactivateMeshRenderer (false);						
		} else {
			CocheHero.GetComponent<Car> ().DeactivateMeshRenderer (true);
			GameObject camaraDentroCoche= Instantiate(instance.prefabCamaraDentro);
			camaraDentroCoche.name = "CamaraDentro";
			camaraDentroCoche.transform.parent=CocheHero.transform;
			camaraDentroCoche.transform.localPosition = new Vector3(0.0f,0.78f,-0.1f);
			camaraDentroCoche.transform.localRotation = Quaternion.Euler(new Vector3(4,0,0));
			camaraDentroCoche.SetActive (true);
			camaraDentroCoche.tag="MainCamera";
			instance.transform.FindChild("Main Camera").gameObject.tag = "Untagged";
			instance.InterfaceIngame.gameObject.GetComponent<InGameGUIBehaviour>().volante3D = camaraDentroCoche.transform.FindChild("Volante3D").transform;
			print (Camera.current);
		}	
	}
	
	// Seleccionamos el coche
	public void SeleccionCoche()	{
		// In-game canvases are reused when present and instantiated only if missing; both stay
		// disabled during selection.
		if (!ControlMovil) {
			ControlMovil=Instantiate(instance.prefabControlMovil).GetComponent<Canvas>();					
		}
		if (!InterfaceIngame) {
			InterfaceIngame=Instantiate(instance.prefabInGame).GetComponent<Canvas>();				
		}
		CSeleccionCoche=Instantiate(instance.prefabEligeVehiculo).GetComponent<Canvas>();
		CSeleccionCoche.GetComponent<CanvasGroup>().alpha = 0;
		fadeInSeleccionCo = StartCoroutine( fadeInRectTransform( CSeleccionCoche.GetComponent<CanvasGroup>(), () => {
			return;
		} ) );
		carteles = Instantiate(prefabCarteles);

		ControlMovil.enabled=false;
		
		InterfaceIngame.enabled = false;

		ControlMovil.GetComponent<Animator>().StopPlayback();
		InterfaceIngame.GetComponent<Animator>().StopPlayback();
		
		// Any previous hero car is destroyed before the four selection cars are spawned.
		if(CocheHero) {	
			Destroy(CocheHero);
		}	
		
		selectingCar = true;
		carSelected = false;
		print("ASPECT RATIO DE CAMERA ->>>>  "+Camera.main.aspect);	
		//Camera Position								

		Camera.main.transform.position = scPosCamara1;
		Camera.main.transform.rotation = scRotCamara;
		
		// Selection always starts at slot 1, matching the camera placed at scPosCamara1.
		CocheEnSeleccion=1;

		GameObject coche1 = Instantiate(prefabCoche1);
		// onCarSelected relies on these names: it appends "-seleccion" to the name it receives and
		// reads the 001 to 004 digits from it.
		coche1.name = "preCoche_001-seleccion";
		coche1.transform.position = scPosCoche1;
		coche1.transform.rotation = scRotCoche;
		GameObject coche2 = Instantiate(prefabCoche2);
		coche2.name = "preCoche_002-seleccion";
		coche2.transform.position = scPosCoche2;
		coche2.transform.rotation = scRotCoche;
		GameObject coche3 = Instantiate(prefabCoche3);
		coche3.name = "preCoche_003-seleccion";
		coche3.transform.position = scPosCoche3;
		coche3.transform.rotation = scRotCoche;
		GameObject coche4 = Instantiate(prefabCoche4);
		coche4.name = "preCoche_004-seleccion";
		coche4.transform.position = scPosCoche4;
		coche4.transform.rotation = scRotCoche;
		
	}

	// flecha a the right - select next Vehicle
	public void nextVehicle()
	{
		// Does nothing at the last slot. Buttons stay disabled and selectingCar false until the
		// 0.5 second camera move ends; from slot 2, for example, the camera eases to scPosCamara3
		// at z 95.3.
		if (CocheEnSeleccion<4) {
			if(CSeleccionCoche != null) {
				CSeleccionCoche.GetComponent<EligeVehiculo>().DisableButtons();
			}
			selectingCar =false;
			
			CocheEnSeleccion++;			
			
			Vector3 targetPos= scPosCamara1;
			switch (CocheEnSeleccion)
			{
				case 1: targetPos= scPosCamara1; break;
				case 2: targetPos= scPosCamara2; break;
				case 3: targetPos= scPosCamara3; break;
				case 4: targetPos= scPosCamara4; break;
			}
			
			StartCoroutine(Auto.MoveTo(Camera.main.transform, targetPos, 0.5f, Ease.SineInOut, () => {
				selectingCar = true;
				if(CSeleccionCoche != null) {
					CSeleccionCoche.GetComponent<EligeVehiculo>().EnableButtons();
				}
			}));
		}
	}
	// flecha a left - select previus Vehicle
	public void previousVehicle()
	{		
		// Mirrors nextVehicle with slot 1 as the lower bound; stepping back from slot 3 moves the
		// camera to z 101.66.
		if (CocheEnSeleccion>1) {
			if(CSeleccionCoche != null) {
				CSeleccionCoche.GetComponent<EligeVehiculo>().DisableButtons();
			}
			selectingCar =false;
			
			CocheEnSeleccion--;			
			
			Vector3 targetPos= scPosCamara1;
			switch (CocheEnSeleccion)
			{
				case 1: targetPos= scPosCamara1; break;
				case 2: targetPos= scPosCamara2; break;
				case 3: targetPos= scPosCamara3; break;
				case 4: targetPos= scPosCamara4; break;
			}
			
			StartCoroutine(Auto.MoveTo(Camera.main.transform, targetPos, 0.5f, Ease.SineInOut, () => {
				if(CSeleccionCoche != null) {
					selectingCar = true;
					CSeleccionCoche.GetComponent<EligeVehiculo>().EnableButtons();
				}
			}));
		}
	}
	
	/// <summary>
	/// Holds the car's forward input at 1 until about one second of deltaTime has been added,
	/// resuming after each physics step, then releases it, enables player inputs and shows the
	/// controls. If the car is destroyed meanwhile the loop ends and nothing is enabled.
	/// </summary>
	IEnumerator AvanzaCoche()
	{		
		float cont = 0;
		while(cont < 1)
		{	
			if(CocheHero == null) {
				cont = 1;
			} else {
				cont += Time.deltaTime;
				CocheHero.GetComponent<Car>().adelante = 1f;
			}
			yield return new WaitForFixedUpdate();
		}
		
		if(CocheHero != null && CocheHero.GetComponent<Car>() != null) {
			Camera.main.nearClipPlane = 0.1f;
			CocheHero.GetComponent<Car>().adelante = 0;
			CocheHero.GetComponent<Car>().enabledInputs = true;			
			instance.EnableControls();
		}
	}	
	public void EnableCar() {
		CocheHero.GetComponent<Car>().enabled = true;		
		// Player inputs stay off while AvanzaCoche drives the car forward and are switched on when
		// it finishes with the car still present.
		CocheHero.GetComponent<Car>().enabledInputs = false;		
		instance.StartCoroutine(instance.AvanzaCoche());
		CocheHero.GetComponent<CarCheckPoints>().enabled = true;
		CocheHero.GetComponent<CheckUpsideDown>().enabled = true;		
		InterfaceIngame.enabled = true;
		InterfaceIngame.GetComponent<Animator>().Play("LoadPantalla");
	}
	
	public void onCarSelected(string carName)	{
		selectingCar = false;
		carSelected = true;
		Debug.Log("Coche seleccionado -> "+ carName);
		
		// Stops the selection fade-in so it does not fight the fade-out that starts next.
		StopCoroutine(fadeInSeleccionCo);
		StartCoroutine( fadeOutRectTransform( CSeleccionCoche.GetComponent<CanvasGroup>(), () => {
			DestroyImmediate (CSeleccionCoche.gameObject);
		} ) );
		
		// Each check is independent, so a name containing several of these digit groups ends with
		// the last match.
		if (carName.Contains("001")) {
			CocheSeleccionado = 1;
		}
		if (carName.Contains("002")) {
			CocheSeleccionado = 2;
		}
		if (carName.Contains("003")) {
			CocheSeleccionado = 3;
		}
		if (carName.Contains("004")) {
			CocheSeleccionado = 4;
		}
		
		if (InterfaceIngame != null) {
			InterfaceIngame.GetComponent<InGameGUIBehaviour>().ChangeSalpicadero();
		}
		
		// seleccionamos coche
		CocheHero = GameObject.Find (carName+"-seleccion");
		CocheHero.transform.parent = this.transform;
		CocheHero.name = "CocheHero";
		CocheHero.GetComponent<Car>().enabledInputs = false;
		
		// empuje coches
		Camera.main.GetComponent<CarCamera>().enabled = true;
		Camera.main.GetComponent<CarCamera>().car = CocheHero.transform;
		
		// check points de inicio
		GameObject checkPointIn = transform.FindChild("CheckPoints Salida").gameObject;
		if (checkPointIn) {
			int count = checkPointIn.transform.childCount;
			CocheHero.GetComponent<CarCheckPoints>().checkPoints = new CheckPoint[count];
			for (int i=0; i < count; i++) {
				CocheHero.GetComponent<CarCheckPoints>().checkPoints[i] = checkPointIn.transform.GetChild(i).gameObject.GetComponent<CheckPoint>();
			}
		}

		// check points destino
		GameObject checkPointFn = transform.FindChild("CheckPoints Destino").gameObject;
		if (checkPointIn) {
			int count = checkPointFn.transform.childCount;
			CocheHero.GetComponent<CarCheckPoints>().destinos = new CheckPoint[count];
			for (int i=0; i < count; i++) {
				CocheHero.GetComponent<CarCheckPoints>().destinos[i] = checkPointFn.transform.GetChild(i).gameObject.GetComponent<CheckPoint>();
			}
		}

		// DestroyImmediate removes the unchosen cars now rather than at the end of the frame.
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Coche");
		foreach(GameObject o in objs) {
			if (o.name.Contains("seleccion")) {
				DestroyImmediate(o);
			}
		}
		
		DestroyImmediate(carteles);
		
		Camera.main.GetComponent<CarCamera>().IrACoche();
	}

	/// <summary>
	/// A running pause or unpause coroutine is stopped first so two never change timeScale at once.
	/// The paused snapshot applies almost instantly, the normal one over half a second.
	/// </summary>
	public void PauseGame(bool value) {
		print("PAUSEGAME - " + value);
		if(value == true) {
			if(pauseCo != null) {
				StopCoroutine(pauseCo);
			}
			if(unpauseCo != null) {
				StopCoroutine(unpauseCo);
			}
			audioPausa.TransitionTo(0.001f);
			pauseCo = StartCoroutine(Pause());			
		} else {
			if(pauseCo != null) {
				StopCoroutine(pauseCo);
			}
			if(unpauseCo != null) {
				StopCoroutine(unpauseCo);
			}
			audioNormal.TransitionTo(0.5f);
			unpauseCo = StartCoroutine(UnPause());
		}
	}

	/// <summary>
	/// Steps of 0.5 take timeScale from 1 to 0 in two frames; yielding 0 keeps the coroutine
	/// running at timeScale 0, and gamePaused is set only at the end.
	/// </summary>
	IEnumerator Pause() {
		print("IEnumerator Pause()");
		while(Time.timeScale > 0) {
			Time.timeScale = Mathf.Clamp((Time.timeScale-0.5f), 0,1);
			yield return 0;
		}
		Root.gamePaused = true;
	}

	/// <summary>
	/// The reverse of Pause: gamePaused is cleared once timeScale is back at 1.
	/// </summary>
	IEnumerator UnPause() {
		print("IEnumerator UnPause()");
		while(Time.timeScale < 1) {
			Time.timeScale = Mathf.Clamp((Time.timeScale+0.5f), 0,1);
			yield return 0;
		}
		Root.gamePaused = false;
	}

	/// <summary>
	/// -80 dB silences the group through the exposed soundVolume parameter and 0 dB restores it;
	/// the GameData flag changes even with no mixer assigned.
	/// </summary>
	public void muteSounds(bool mute) {
		if(mute == true) {
			GameData.soundMute = 1;
			if (audioMixer) {
				audioMixer.SetFloat( "soundVolume", -80f );
			} else {
				Debug.LogError( "NO HAY AUDIO MIXER" );
			}
		}
		else {
			GameData.soundMute = 0;
			if (audioMixer) {
				audioMixer.SetFloat( "soundVolume", 0f );
			} else {
				Debug.LogError( "NO HAY AUDIO MIXER" );
			}
		} 
	}
	/// <summary>
	/// Same as muteSounds, using the musicVolume parameter and GameData.musicMute.
	/// </summary>
	public void muteMusic(bool mute) {
		if(mute == true) {
			GameData.musicMute = 1;
			if (audioMixer) {
				audioMixer.SetFloat( "musicVolume", -80f );
			} else {
				Debug.LogError( "NO HAY AUDIO MIXER" );
			}
		}
		else {
			GameData.musicMute = 0;
			if (audioMixer) {
				audioMixer.SetFloat( "musicVolume", 0f );
			} else {
				Debug.LogError( "NO HAY AUDIO MIXER" );
			}
		} 
	}

	void Update() {


		// Escape quits from the main menu. In game, an on-screen message is hidden with settings
		// queued as its callback; an open settings panel is destroyed and the loader fades in
		// before returning to the menu; otherwise settings open.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (MenuPrincipal != null) {
				Application.Quit();
			}
			else if (InterfaceIngame != null) {
				if (InterfaceIngame.GetComponent<InGameGUIBehaviour>().isMensajeOnScreen) {
					InterfaceIngame.GetComponent<InGameGUIBehaviour>().callback = () => {
						InterfaceIngame.GetComponent<InGameGUIBehaviour>().ShowSettingsInGame();
					};
					InterfaceIngame.GetComponent<InGameGUIBehaviour>().HideMensaje();
				} else {
					if (ajustesIngame != null) {
						DestroyImmediate(ajustesIngame.gameObject);
						ShowLoader(() => {
							StartMenu();
						});
					}
					else {
						InterfaceIngame.GetComponent<InGameGUIBehaviour>().ShowSettingsInGame();
					}
				}
			} 			
			
		}
		
	}

}
