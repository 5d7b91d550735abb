/*
 * Builds the whole game world in code. Build registers City as the loader for "Scene_1", then
 * creates an inactive Root, sets every field its scripts read, makes the prefabs through
 * Player.MakePrefab, places the checkpoints, and only then activates Root. Small helpers (Child,
 * Press, Label, Picture, Blank, Sound) create named children at local positions and return the
 * component the caller needs. Vehicle is shared by the player car prefabs and the AI traffic, so
 * both have the same body and wheel layout.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The scene the scripts were made for, built in code: "Root" with its cameras, sounds and
/// checkpoints, the prefabs it instantiates, and "Scene_1" (the city) for Loader to load. Each
/// object is wired before it becomes active, as a scene load does. Sprites and sounds are blank.
/// </summary>
public static class Scene
{
	public static void Build()
	{
		// Only registered here; City runs later, when "Scene_1" is loaded.
		Player.RegisterScene("Scene_1", City);

		GameObject go = new GameObject("Root");
		go.SetActive(false);
		go.AddComponent<TimeController>();
		Root root = go.AddComponent<Root>();

		// Root stays at the origin, so local positions under it are world positions.
		GameObject cam = Child(go.transform, "Main Camera", 54, 21, 138);
		// MainCamera is the tag Unity uses to find the main camera.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		root.audioListener = cam.AddComponent<AudioListener>();
		// Centro at (125, 0, 125) is the middle of the 250 by 250 terrain that City lays out, so
		// the menu camera centres on the city.
		cam.AddComponent<CameraMenu>().ObjetoCentral = Child(go.transform, "Centro", 125, 0, 125).transform;
		CarCamera carCamera = cam.AddComponent<CarCamera>();
		carCamera.enabled = false;
		carCamera.girarEnMarchaAtras = true;
		Arrow(cam);
		cam.AddComponent<FPS>();

		root.audioMixer = new AudioMixer { name = "Mezclador" };
		// Both snapshots belong to the one mixer.
		root.audioNormal = new AudioMixerSnapshot { name = "Normal", audioMixer = root.audioMixer };
		root.audioPausa = new AudioMixerSnapshot { name = "Pausa", audioMixer = root.audioMixer };
		Transform audio = Child(go.transform, "Audio").transform;
		root.musicaMenu = Sound(audio, "musicaMenu");
		root.musicaPaseo = Sound(audio, "musicaPaseo");
		root.musicaMision = Sound(audio, "musicaMision");
		root.sonidoClick = Sound(audio, "sonidoClick");
		root.sonidoMisionCompletada = Sound(audio, "sonidoMisionCompletada");
		root.sonidoMisionFallada = Sound(audio, "sonidoMisionFallada");
		root.sonidoSlide = Sound(audio, "sonidoSlide");

		// Blank sprites carry only a name, which is what Screen prints for whichever icon an Image
		// currently shows.
		root.iconoTutorial = Blank("iconoTutorial");
		root.calidadAlta = Blank("calidadAlta");
		root.calidadBaja = Blank("calidadBaja");
		root.camaraExt = Blank("camaraExt");
		root.camaraInt = Blank("camaraInt");
		root.musicaOn = Blank("musicaOn");
		root.musicaOff = Blank("musicaOff");
		root.sonidoOn = Blank("sonidoOn");
		root.sonidoOff = Blank("sonidoOff");

		root.prefabLoader = LoaderPrefab();
		root.prefabMenuPrinciapal = MenuPrefab();
		root.prefabEligeVehiculo = SelectionPrefab();
		root.prefabControlMovil = ControlsPrefab();
		root.prefabInGame = HudPrefab();
		root.prefabAjustes = OptionsPrefab(root);
		root.prefabFinNivel = EndPrefab();
		root.prefabCamaraDentro = InteriorCameraPrefab();
		root.prefabCarteles = SignsPrefab();
		root.prefabCoche1 = CarPrefab("preCoche_001");
		root.prefabCoche2 = CarPrefab("preCoche_002");
		root.prefabCoche3 = CarPrefab("preCoche_003");
		root.prefabCoche4 = CarPrefab("preCoche_004");

		// These two prefabs are shared by all six checkpoints below.
		GameObject arrow = Prefab("Flecha", false);
		Child(arrow.transform, "FlechaParent").AddComponent<Animator>();
		GameObject circle = Prefab("Circulo", false);
		circle.AddComponent<MeshRenderer>();

		// Start checkpoints carry a phrase with a %param% placeholder and isDestino false.
		// Destinations have a null phrase and isDestino true. Every checkpoint has radius 8.
		Transform salida = Child(go.transform, "CheckPoints Salida").transform;
		Place(salida, "Panadería", 155, 119, false, "¡Corre! Lleva el pan recién hecho a %param%.", arrow, circle);
		Place(salida, "Supermercado", 100, 100, false, "Reparte la compra en %param%.", arrow, circle);
		Place(salida, "Cine", 190, 190, false, "Lleva las entradas a %param%.", arrow, circle);
		Transform destino = Child(go.transform, "CheckPoints Destino").transform;
		Place(destino, "Plaza Mayor", 150, 180, true, null, arrow, circle);
		Place(destino, "Estación", 100, 150, true, null, arrow, circle);
		Place(destino, "Hospital", 200, 150, true, null, arrow, circle);

		// Activated only after everything under it is wired.
		go.SetActive(true);
	}

	// The city: the ground, a building, a wall, the four corners and one AI car on a loop.
	static void City()
	{
		// The ground box is centred at y -0.5 with height 1, so its top is at y 0. The building's
		// 10 m height centred at y 5 makes it sit on that ground.
		Box(new GameObject("Terrain"), 125, -0.5f, 125, 250, 1, 250);
		Box(new GameObject("Edificio 1"), 120, 5, 205, 20, 10, 20);
		GameObject wall = new GameObject("Muro");
		// The wall alone is on layer 8. It spans x 100 to 101, z 40 to 80, and stands 3 m high.
		wall.layer = 8;
		Box(wall, 100.5f, 1.5f, 60, 1, 3, 40);
		for (int i = 1; i <= 4; i++) {
			// Corner triggers sit 5 m in from each edge: i=1 is at (5, 5), i=2 at (245, 5), i=3 at
			// (5, 245) and i=4 at (245, 245).
			Box(new GameObject("Esquina" + i), i % 2 == 1 ? 5 : 245, 1, i <= 2 ? 5 : 245, 10, 4, 10).isTrigger = true;
		}

		GameObject waypoints = new GameObject("Waypoints");
		// The container stays inactive until every next link is set, so the WayPoint components
		// only start once the loop is complete.
		waypoints.SetActive(false);
		WayPoint first = null, last = null;
		for (int i = 0; i < 8; i++) {
			double a = i * Math.PI / 4;
			// Eight points lie on a circle of radius 20 round (60, 60), 45 degrees apart. i=0
			// gives (60, 80) and i=2 gives (80, 60).
			WayPoint p = Child(waypoints.transform, "Waypoint" + i, 60 + 20 * (float)Math.Sin(a), 0, 60 + 20 * (float)Math.Cos(a)).AddComponent<WayPoint>();
			// Each point links to the following one. The first point gets isStart, and the line
			// after the loop closes the ring back to it.
			if (last != null) last.next = p;
			else { first = p; p.isStart = true; }
			last = p;
		}
		last.next = first;
		waypoints.SetActive(true);

		// The car starts 8 m west of Waypoint0 at (60, 80). Its yaw of 90 turns forward from +z to
		// +x, towards that point.
		Traffic(new Vector3(52, 0.05f, 80), 90, waypoints);
	}

	// An AI car that drives round the waypoints under the container.
	public static AICar Traffic(Vector3 position, float yaw, GameObject waypoints)
	{
		GameObject car = new GameObject("AICar");
		// Kept inactive while its fields are set, like every other object here.
		car.SetActive(false);
		car.transform.position = position;
		car.transform.rotation = Quaternion.Euler(0, yaw, 0);
		WheelCollider[] w = Vehicle(car);
		AICar ai = car.AddComponent<AICar>();
		// Wheel order follows Vehicle's array: FL, FR, RL, RR.
		ai.FL = w[0]; ai.FR = w[1]; ai.RL = w[2]; ai.RR = w[3];
		ai.GearRatio = new float[] { 4, 3, 2, 1.5f };
		ai.velocidadMaxima = 40;
		ai.giroMinimo = 8;
		ai.isAutomatic = true;
		ai.waypointContainer = waypoints;
		car.SetActive(true);
		return ai;
	}

	static BoxCollider Box(GameObject go, float x, float y, float z, float sx, float sy, float sz)
	{
		// This sets the world position; the callers pass parentless objects.
		go.transform.position = new Vector3(x, y, z);
		// The collider is returned so that the caller can make it a trigger.
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(sx, sy, sz);
		return box;
	}

	static void Place(Transform parent, string name, float x, float z, bool destino, string frase, GameObject arrow, GameObject circle)
	{
		// The parent sits at the origin under Root, so x and z are world coordinates on the ground
		// plane.
		CheckPoint cp = Child(parent, name, x, 0, z).AddComponent<CheckPoint>();
		cp.NombreCheckpoint = name;
		cp.radious = 8;
		cp.isDestino = destino;
		cp.fraseIngeniosa = frase;
		// Each checkpoint gets its own blank icon named "icono" plus the place name.
		cp.icono = Blank("icono" + name);
		cp.arrowPrefab = arrow;
		cp.circuloPrefab = circle;
	}

	static GameObject LoaderPrefab()
	{
		GameObject go = Canvas("Loader", true);
		go.AddComponent<Loader>().slider = Picture(go.transform, "Slider", "barraCarga");
		return go;
	}

	static GameObject MenuPrefab()
	{
		GameObject go = Canvas("MenuPrincipal", true);
		MenuPrincipal menu = go.AddComponent<MenuPrincipal>();
		menu.btJugar = Press(go.transform, "btJugar");
		menu.btRanking = Press(go.transform, "btRanking");
		menu.btMedallas = Press(go.transform, "btMedallas");
		menu.btMasjuegos = Press(go.transform, "btMasJuegos");
		menu.btSetup = Press(go.transform, "btSetup");
		menu.btFacebook = Press(go.transform, "btFacebook");
		menu.btTwitter = Press(go.transform, "btTwitter");
		return go;
	}

	static GameObject SelectionPrefab()
	{
		GameObject go = Canvas("EligeVehiculo", true);
		EligeVehiculo elige = go.AddComponent<EligeVehiculo>();
		elige.btIzquierda = Press(go.transform, "btIzquierda");
		elige.btSeleccion = Press(go.transform, "btSeleccion");
		elige.btDerecha = Press(go.transform, "btDerecha");
		return go;
	}

	static GameObject ControlsPrefab()
	{
		// Created without a CanvasGroup, so this canvas counts as shown whenever its Canvas is
		// enabled. Its buttons are not stored anywhere; Host reaches ControlMobile by button name.
		GameObject go = Canvas("ControlMovil", false);
		go.AddComponent<Animator>();
		go.AddComponent<ControlMobile>();
		foreach (string name in new[] { "btIzquierda", "btDerecha", "btUp", "btDown" }) Press(go.transform, name);
		return go;
	}

	static GameObject HudPrefab()
	{
		GameObject go = Canvas("InterfaceIngame", false);
		go.AddComponent<Animator>();
		InGameGUIBehaviour hud = go.AddComponent<InGameGUIBehaviour>();
		Transform t = go.transform;
		hud.Mision = (RectTransform)Child(t, "Mision").transform;
		hud.txtDestino = Label(hud.Mision, "txtDestino", "DESTINO");
		hud.txtNombreMision = Label(hud.Mision, "txtNombreMision", "");
		hud.txtTiempo = Label(hud.Mision, "txtTiempo", "GASOLINA");
		hud.txtDistancia = Label(hud.Mision, "txtDistancia", "");
		// This CanvasGroup lets the distance text be faded; at alpha 0, Screen leaves it out.
		hud.txtDistancia.gameObject.AddComponent<CanvasGroup>();
		hud.Puntos = (RectTransform)Child(t, "Puntos").transform;
		hud.txtPuntos = Label(hud.Puntos, "txtPuntos", "PUNTOS");
		hud.txtNumPuntos = Label(hud.Puntos, "txtNumPuntos", "");
		hud.aguja = Picture(t, "aguja", "aguja");
		hud.sliderGasolina = Picture(hud.Mision, "sliderGasolina", "gasolina");
		hud.PrefabPilotoOn = Blank("pilotoOn");
		hud.PrefabPilotoOff = Blank("pilotoOff");
		hud.pilotoGasolina = Picture(hud.Mision, "pilotoGasolina", "pilotoOff");
		// Swaps in the same sprite instance held by PrefabPilotoOff, in place of the one Picture
		// made.
		hud.pilotoGasolina.sprite = hud.PrefabPilotoOff;
		hud.PrefabSalpicadero1 = Blank("salpicadero");
		hud.PrefabVolante1 = Blank("volante");
		hud.salpicadero = Picture(t, "salpicadero", "salpicadero");
		hud.volante = Picture(t, "volante", "volante");
		Press(t, "btPausa");
		// Mensaje is itself a Button, so clicking it reaches Host's HideMensaje branch.
		hud.Mensaje = (RectTransform)Press(t, "Mensaje").transform;
		// Starts at anchored y 600. Screen prints Mensaje's position, so its movement shows.
		hud.Mensaje.anchoredPosition3D = new Vector3(0, 600, 0);
		hud.txtMensaje = Label(hud.Mensaje, "txtMensaje", "");
		hud.icono = Picture(hud.Mensaje, "icono", "icono");
		return go;
	}

	static GameObject OptionsPrefab(Root root)
	{
		GameObject go = Canvas("Ajustes", true);
		MenuOpciones opciones = go.AddComponent<MenuOpciones>();
		opciones.background = Picture(go.transform, "Fondo", "fondo");
		// Panel is nested under an "opciones" child, not directly under the canvas.
		opciones.panel = (RectTransform)Child(Child(go.transform, "opciones").transform, "Panel").transform;
		opciones.txtPuntos = Label(opciones.panel, "txtPuntos", "");
		// These arrays pair up by index, so btSonido gets sonidoOn, btMusica gets musicaOn, and so
		// on. The first four are the same sprite instances as Root's fields.
		Sprite[] icons = { root.sonidoOn, root.musicaOn, root.calidadAlta, root.camaraExt, Blank("salir") };
		string[] names = { "btSonido", "btMusica", "btCalidad", "btModoVista", "btSalir" };
		for (int i = 0; i < names.Length; i++) {
			// Picture is given null so that no blank sprite is made; the shared icon is set right
			// after.
			Picture(Press(opciones.panel, names[i]).transform, "Image", null).sprite = icons[i];
		}
		Press(opciones.panel, "btCerrar");
		return go;
	}

	static GameObject EndPrefab()
	{
		GameObject go = Canvas("FinMision", true);
		FinMision fin = go.AddComponent<FinMision>();
		fin.background = Picture(go.transform, "Fondo", "fondo");
		fin.panel = (RectTransform)Child(go.transform, "Panel").transform;
		fin.txtPuntos = Label(fin.panel, "txtPuntos", "");
		fin.txtMisiones = Label(fin.panel, "txtMisiones", "");
		foreach (string name in new[] { "btContinuar", "btMasJuegos", "btFacebook", "btTwitter" }) Press(fin.panel, name);
		return go;
	}

	static GameObject InteriorCameraPrefab()
	{
		GameObject go = Prefab("CamaraDentro", false);
		go.AddComponent<Camera>();
		Arrow(go);
		Child(go.transform, "Volante3D");
		return go;
	}

	static GameObject SignsPrefab()
	{
		GameObject go = Prefab("Carteles", false);
		// Cartel1 to Cartel4 are given carName preCoche_001 to preCoche_004, the names given to
		// the four car prefabs.
		for (int i = 1; i <= 4; i++) Child(go.transform, "Cartel" + i).AddComponent<Cartel>().carName = "preCoche_00" + i;
		return go;
	}

	static GameObject CarPrefab(string name)
	{
		GameObject go = Prefab(name, false);
		// Every player car prefab is tagged "Coche"; the AI car is not.
		go.tag = "Coche";
		WheelCollider[] w = Vehicle(go);
		Car car = go.AddComponent<Car>();
		// Car, CarCheckPoints and CheckUpsideDown all start disabled on the prefab.
		car.enabled = false;
		car.FL = w[0]; car.FR = w[1]; car.RL = w[2]; car.RR = w[3];
		car.GearRatio = new float[] { 4, 3, 2, 1.5f };
		car.lucesFreno = Child(go.transform, "LucesFreno");
		car.lucesMarchaAtras = Child(go.transform, "LucesMarchaAtras");
		car.centerOfMass = Child(go.transform, "CentroDeMasas", 0, 0.25f, 0.1f).transform;
		car.sonidoMotor = go.AddComponent<AudioSource>();
		car.sonidoCrash = go.AddComponent<AudioSource>();
		car.sonidoSkid = go.AddComponent<AudioSource>();
		go.AddComponent<CarCheckPoints>().enabled = false;
		go.AddComponent<CheckUpsideDown>().enabled = false;
		// Despite the variable name, index 0 pairs FL with FR and index 2 pairs RL with RR, giving
		// one bar per axle.
		foreach (int front in new[] { 0, 2 }) {
			AntiRollBar bar = go.AddComponent<AntiRollBar>();
			bar.WheelL = w[front];
			bar.WheelR = w[front + 1];
		}
		return go;
	}

	// Body, box and four wheels (FL, FR, RL, RR) with their visual wheels and skid marks.
	public static WheelCollider[] Vehicle(GameObject go)
	{
		// The mass is 333. The body box is centred 0.6 m up and measures 0.9 by 0.5 by 2.1 m.
		go.AddComponent<Rigidbody>().mass = 333;
		BoxCollider body = go.AddComponent<BoxCollider>();
		body.center = new Vector3(0, 0.6f, 0);
		body.size = new Vector3(0.9f, 0.5f, 2.1f);
		Child(go.transform, "Carroceria").AddComponent<MeshRenderer>();
		string[] names = { "FL", "FR", "RL", "RR" };
		WheelCollider[] wheels = new WheelCollider[4];
		for (int i = 0; i < 4; i++) {
			// Even indices go left (-0.45) and indices below 2 go front (+0.6). So i=0 is FL at
			// (-0.45, 0.6), and i=3 is RR at (0.45, -0.6).
			float x = i % 2 == 0 ? -0.45f : 0.45f, z = i < 2 ? 0.6f : -0.6f;
			wheels[i] = Child(go.transform, "Wheel" + names[i], x, 0.3f, z).AddComponent<WheelCollider>();
			wheels[i].radius = 0.2f;
			wheels[i].suspensionDistance = 0.15f;
			// The visual wheel sits on its collider's spot and is driven by it through
			// WheelRotation, with a Derrape child for skid marks.
			GameObject rueda = Child(go.transform, "Rueda" + names[i], x, 0.3f, z);
			rueda.AddComponent<MeshRenderer>();
			WheelRotation rotation = rueda.AddComponent<WheelRotation>();
			rotation.correspondingCollider = wheels[i];
			rotation.slipPrefab = Child(rueda.transform, "Derrape");
		}
		return wheels;
	}

	static void Arrow(GameObject holder)
	{
		// Used by both the main camera and the interior camera.
		Child(Child(holder.transform, "Flecha").transform, "FlechaParent").AddComponent<Animator>();
		holder.AddComponent<FlechaApuntadora>();
	}

	static GameObject Prefab(string name, bool ui)
	{
		// UI prefabs get a RectTransform from creation, so their children are made as
		// RectTransforms too.
		GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		Player.MakePrefab(go);
		return go;
	}

	static GameObject Canvas(string name, bool group)
	{
		GameObject go = Prefab(name, true);
		go.AddComponent<Canvas>();
		if (group) go.AddComponent<CanvasGroup>();
		return go;
	}

	static GameObject Child(Transform parent, string name, float x = 0, float y = 0, float z = 0)
	{
		// Under a RectTransform the child also gets one, so UI nesting keeps RectTransforms and
		// the RectTransform casts in the prefab builders hold.
		GameObject go = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	static Sprite Blank(string name) { return new Sprite { name = name }; }

	static AudioSource Sound(Transform parent, string name) { return Child(parent, name).AddComponent<AudioSource>(); }

	static Button Press(Transform parent, string name) { return Child(parent, name).AddComponent<Button>(); }

	static Text Label(Transform parent, string name, string text)
	{
		Text label = Child(parent, name).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Image Picture(Transform parent, string name, string sprite)
	{
		Image image = Child(parent, name).AddComponent<Image>();
		if (sprite != null) image.sprite = Blank(sprite);
		return image;
	}
}
