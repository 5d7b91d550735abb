/*
 * Plays the whole game through the host as a player would. Host.Click, Press and Release stand for
 * touches on named buttons, and Host.Wait and Player.Frame move time on. Host.Screen returns a
 * text dump in which panels show as bracketed names and widgets as "name: value" lines. Most tests
 * reach their starting point through Game's chain of helpers (ToMenu, ToRace, StartMission,
 * CompleteMission, ToEndScreen), each of which begins a new run with its saved data deleted;
 * Game.Restart alone keeps what was saved. In the mixer, a muted channel reads -80 and a full one
 * reads 0.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// One test for each thing a player does, played through the host's scene as a player plays it.
public class PlayTests
{
	static Root Root { get { return global::Root.instance; } }

	/// <summary>
	/// Gives 0 when the mixer holds no value under that name, because GetFloat then leaves value at
	/// its default.
	/// </summary>
	static float Mixer(string name)
	{
		float value;
		Root.audioMixer.GetFloat(name, out value);
		return value;
	}

	/// <summary>
	/// Counts the occurrences of part: splitting "[A]x[A]" on "[A]" gives three pieces, so the
	/// result is 2.
	/// </summary>
	static int Count(string screen, string part) { return screen.Split(new[] { part }, StringSplitOptions.None).Length - 1; }

	[Fact]
	public void StartUpLoadsTheCityAndShowsTheMenuWithItsMusicAndTheSavedSettings()
	{
		Game.Fresh();
		// These settings are saved before start-up, with sound muted and quality index 0, and the
		// menu must load them back.
		PlayerPrefs.SetInt("soundMute", 1);
		PlayerPrefs.SetInt("calidad", 0);
		PlayerPrefs.Save();
		Host.Start();
		Host.Wait(1);
		Assert.Contains("[Loader]", Host.Screen());
		// The camera's position while the loader is up, kept to show later that the menu has moved
		// the camera.
		Vector3 camera = Camera.main.transform.position;
		Host.Wait(3);

		Assert.NotNull(GameObject.Find("Terrain"));
		Assert.DoesNotContain("[Loader]", Host.Screen());
		Assert.True(Root.musicaMenu.isPlaying);
		Assert.Equal(-80, Mixer("soundVolume"));
		Assert.Equal(0, Mixer("musicVolume"));
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.True(GoogleGPGS.Instance().IsUserLoggedIn());
		Assert.NotEqual(camera, Camera.main.transform.position);
		Assert.True(Host.Click("btMedallas"));
		Assert.Contains("shows: achievements: none", Host.Screen());
	}

	[Fact]
	public void TheMainMenuOpensLinksAndFadesToCarSelectionOnce()
	{
		Game.ToMenu();
		Host.Click("btMasJuegos");
		Assert.Contains("shows: open http://www.syvalor.example", Host.Screen());
		Host.Click("btJugar");
		// The second tap must not start a second fade: only one car-selection panel may appear.
		Host.Click("btJugar");
		Host.Wait(1);

		string screen = Host.Screen();
		Assert.DoesNotContain("[MenuPrincipal]", screen);
		Assert.Equal(1, Count(screen, "[EligeVehiculo]"));
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("Coche").Length);
		Assert.False(Camera.main.GetComponent<CameraMenu>().enabled);
	}

	[Fact]
	public void RankingSignsInFirstAndShowsTheScoreThatMissionsSubmitAndTheirAchievements()
	{
		Game.Start();
		while (Root.MenuPrincipal == null) Player.Frame();
		// Waiting for the menu object rather than a fixed time lets the test check before any
		// sign-in; the first ranking tap then signs in and shows an empty board.
		Assert.False(GoogleGPGS.Instance().IsUserLoggedIn());
		Host.Click("btRanking");
		Host.Wait(0.1f);
		Assert.Contains("shows: leaderboard YOUR_LEADERBOARD_ID: no score", Host.Screen());

		Game.CompleteMission();
		int points = GameData.puntuacion;
		// The completion message is still up: the first back-key press clears it and opens
		// options, and the second leaves the race for the menu.
		Host.Key();
		Host.Wait(2);
		Host.Key();
		Host.Wait(3);
		Host.Click("btRanking");
		Assert.Contains("shows: leaderboard YOUR_LEADERBOARD_ID: " + points, Host.Screen());
		Host.Click("btMedallas");
		Assert.Contains("shows: achievements: YOUR_ACHIEVEMENT_ID_3", Host.Screen());
	}

	[Fact]
	public void SharingPostsToFacebookAfterSignInAndTweetsWithTheLinkFromMenuAndEndScreen()
	{
		Game.ToMenu();
		Host.Click("btFacebook");
		Assert.Contains("shows: facebook post: Estoy jugando a Syvalor City Racing, ¿Quieres jugar? [City Racing Game http://www.toymaker.example] Jugar http://www.toymaker.example", Host.Screen());
		Host.Click("btTwitter");
		Assert.Contains("shows: tweet: Estoy jugando a Syvalor City Racing, ¿Quieres jugar? http://www.toymaker.example", Host.Screen());

		Game.ToEndScreen();
		// On the end screen the posts carry the run's score instead of the menu's invitation, and
		// the tweet still adds the link.
		string score = "He conseguido " + GameData.ultimaPuntuacion + " puntos jugando a Syvalor City Racing, ¿Podrás superarme?";
		Host.Wait(1);
		Host.Click("btFacebook");
		Host.Wait(0.1f);
		Assert.Contains("shows: facebook post: " + score, Host.Screen());
		Host.Click("btTwitter");
		Assert.Contains("shows: tweet: " + score + " http://www.toymaker.example", Host.Screen());
	}

	[Fact]
	public void OptionsSetSoundMusicQualityAndViewSaveOnCloseAndLeaveARaceForTheMenu()
	{
		Game.ToMenu();
		Host.Click("btSetup");
		Host.Wait(1);
		Assert.DoesNotContain("btSalir", Host.Screen());
		// One tap on each toggle: sound and music go muted, quality goes to Low and view mode goes
		// to 1.
		foreach (string button in new[] { "btSonido", "btMusica", "btCalidad", "btModoVista" }) Host.Click(button);
		string screen = Host.Screen();
		Assert.Equal(-80, Mixer("soundVolume"));
		Assert.Equal(-80, Mixer("musicVolume"));
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(1, GameData.modoVista);
		foreach (string icon in new[] { "sonidoOff", "musicaOff", "calidadBaja", "camaraInt" }) Assert.Contains("image Image: " + icon, screen);
		// Changing the view mode from the menu creates no inside camera.
		Assert.Null(GameObject.Find("CamaraDentro"));
		Host.Click("btSonido");
		Assert.Equal(0, Mixer("soundVolume"));
		Host.Click("btCerrar");
		Host.Wait(1);
		Assert.DoesNotContain("[Ajustes]", Host.Screen());
		// Closing options is what writes the settings file, and musicMute=1 must be in it.
		Assert.Contains("musicMute=1", File.ReadAllText(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")));

		// ToRace starts a new run, which deletes those saved settings, before the exit from the
		// pause menu is checked.
		Game.ToRace();
		Host.Click("btPausa");
		Host.Wait(1);
		Host.Click("btSalir");
		Host.Wait(3);
		screen = Host.Screen();
		Assert.Contains("[MenuPrincipal]", screen);
		Assert.DoesNotContain("[InterfaceIngame]", screen);
		// This relies on Unity's overloaded equality, which is true for a destroyed object.
		Assert.True(Game.Hero == null);
	}

	[Fact]
	public void CarSelectionMovesBetweenFourCarsAndTheChosenOneRollsOutIntoTheRace()
	{
		Game.ToMenu();
		Host.Click("btJugar");
		Host.Wait(1);
		// The first car has no left button, and the last car has no right button.
		Assert.DoesNotContain("btIzquierda", Host.Screen());
		Host.Click("btDerecha");
		Host.Click("btDerecha");
		Host.Wait(1);
		Assert.Equal(2, Root.CocheEnSeleccion);
		Assert.Equal(new Vector3(166, 1.15f, 101.66f), Camera.main.transform.position);
		Host.Click("btIzquierda");
		Host.Wait(1);
		Assert.Equal(1, Root.CocheEnSeleccion);
		for (int i = 0; i < 3; i++) { Host.Click("btDerecha"); Host.Wait(1); }
		Assert.DoesNotContain("btDerecha", Host.Screen());
		Host.Click("btSeleccion");
		Host.Wait(3.5f);

		// Starting at 0, two rights, one left and three rights give 0, 2, 1, then 4.
		Assert.Equal(4, Root.CocheSeleccionado);
		Assert.Equal(Game.Hero, GameObject.FindGameObjectsWithTag("Coche")[0]);
		// Once the race begins, only the chosen car is still tagged Coche.
		Assert.Single(GameObject.FindGameObjectsWithTag("Coche"));
		Assert.Equal(3, Game.Missions.checkPoints.Length);
		Assert.Equal(3, Game.Missions.destinos.Length);
		Vector3 behind = Game.Hero.transform.InverseTransformPoint(Camera.main.transform.position);
		Assert.InRange(behind.z, -6.5f, -5.5f);
		Host.Wait(2);
		// With no input, the chosen car must have rolled more than a metre from this point.
		Assert.True(Vector3.Distance(Game.Hero.transform.position, new Vector3(168.91f, 0, 89)) > 1);
		string screen = Host.Screen();
		Assert.Contains("[ControlMovil]", screen);
		Assert.Contains("txtMensaje: BUSCA LOS LUGARES SEÑALADOS EN VERDE", screen);
	}

	[Fact]
	public void DrivingAcceleratesThroughTheGearsSteersBrakesAndReverses()
	{
		Game.ToRace();
		Game.Hero.transform.position = new Vector3(60, 0.05f, 120);
		Rigidbody body = Game.Hero.GetComponent<Rigidbody>();
		Host.Press("btUp");
		Host.Wait(2);
		Car car = Game.Car;
		Assert.True(car.velocidad > 60);
		Assert.True(car.CurrentGear >= 2);
		// The needle turns 3 degrees per unit of speed from 135: at 70 that is 135 - 210 = -75,
		// and adding 720 before the modulo gives 285, the angle as Unity reports it.
		Assert.Equal((135 - 3 * car.velocidad + 720) % 360, Game.Hud.aguja.rectTransform.eulerAngles.z, 1);
		// Engine pitch is RPM over its maximum plus 0.5, clamped to 0.5..1.8, so at half the
		// maximum RPM the pitch is 1.0.
		Assert.Equal(Mathf.Clamp(car.EngineRPM / car.MaxEngineRPM + 0.5f, 0.5f, 1.8f), car.sonidoMotor.pitch, 3);
		Assert.False(car.lucesFreno.activeSelf);
		Assert.True(Vector3.Distance(body.centerOfMass, car.centerOfMass.localPosition) < 0.05f);
		Transform wheel = Game.Hero.transform.Find("RuedaFL");
		Assert.Equal(0.2f, wheel.position.y, 2);

		float heading = Game.Hero.transform.eulerAngles.y;
		Host.Press("btIzquierda");
		Host.Wait(0.1f);
		// Steering narrows with speed, from 16 degrees at rest to 15 degrees less at 120: at 60 it
		// is 16 - 7.5 = 8.5, negative for a left turn.
		Assert.Equal(-(16 - Mathf.Abs(car.velocidad) / 120 * 15), car.FL.steerAngle, 3);
		Host.Wait(0.15f);
		Assert.True(car.sonidoSkid.isPlaying);
		Host.Wait(0.5f);
		Assert.InRange((heading - Game.Hero.transform.eulerAngles.y + 360) % 360, 10, 180);
		Host.Release("btIzquierda");
		Host.Release("btUp");
		Host.Wait(0.1f);
		Assert.True(car.lucesFreno.activeSelf);
		Assert.Equal(0, car.CurrentGear);
		// Braking while coasting grows with speed as 100 * |v| / 20, so at 40 it is 200; once the
		// car has stopped, the test expects a fixed 250.
		Assert.Equal(100 * Mathf.Abs(car.velocidad) / 20, car.RR.brakeTorque, 3);
		Host.Wait(3);
		Assert.Equal(0, car.velocidad);
		Assert.Equal(250, car.RR.brakeTorque);

		// btDown from a standstill drives backwards, with the reverse lights on and the brake
		// lights off.
		Host.Press("btDown");
		Host.Wait(2);
		Assert.True(car.velocidad < -10);
		Assert.True(car.lucesMarchaAtras.activeSelf);
		Assert.False(car.lucesFreno.activeSelf);
	}

	[Fact]
	public void AStopAtAGreenPointStartsATimedMissionThatPaysOnArrival()
	{
		Game.StartMission();
		CarCheckPoints m = Game.Missions;
		Assert.True(m.enMision);
		string name = m.missionCheckPoint.NombreCheckpoint;
		float distance = Vector3.Distance(m.missionCheckPoint.transform.position, Game.Hero.transform.position);
		// The time allowed is 15 s plus 0.45 s per metre to the target, so a target 100 m away
		// gives 60 s.
		Assert.Equal(15 + 0.45f * distance, m.tiempoLimiteMision, 0);
		string screen = Host.Screen();
		Assert.Contains("txtNombreMision: " + name, screen);
		Assert.Contains("txtMensaje: ¡Corre! Lleva el pan recién hecho a " + name + ".", screen);
		Assert.True(Camera.main.GetComponent<FlechaApuntadora>().busquedaActiva);

		Host.Click("Mensaje");
		float left = 0;
		Game.DriveTo(m.missionCheckPoint.transform.position, () => {
			// left keeps the countdown from the last frame still inside the mission, so the reward
			// is 100 plus its whole seconds: 12.7 s left gives 112.
			if (m.enMision) left = m.contadorTiempoMision;
			return !m.enMision;
		});
		Host.Wait(3);
		Assert.Equal(100 + Mathf.FloorToInt(left), GameData.puntuacion);
		Assert.Equal(1, GameData.misionesCompletadas);
		screen = Host.Screen();
		Assert.Contains("txtNombreMision: Encuentra otra mision...", screen);
		Assert.Contains("txtMensaje: Encuentra otra misión antes de que se agote la gasolina.", screen);
		// After a delivery the limit goes back to 15 s, the window for finding the next mission.
		Assert.Equal(15, m.tiempoLimiteMision);
		Assert.False(Camera.main.GetComponent<FlechaApuntadora>().busquedaActiva);
	}

	[Fact]
	public void TheEndScreenShowsTheRunAndContinueSavesAndResumes()
	{
		Game.ToEndScreen();
		int points = GameData.ultimaPuntuacion;
		// The score is above 100 because the completed mission pays 100 plus its remaining
		// seconds.
		Assert.True(points > 100);
		Host.Wait(1);
		string screen = Host.Screen();
		Assert.Contains("[FinMision]", screen);
		// Numbers on the end screen are padded to ten digits.
		Assert.Contains("txtPuntos: " + points.ToString("0000000000"), screen);
		Assert.Contains("txtMisiones: 0000000001", screen);
		Assert.Contains("txtNumPuntos: 0000000000", screen);
		// The end screen pauses the game, and btContinuar must set timeScale back to 1.
		Assert.Equal(0, Time.timeScale);

		Host.Click("btContinuar");
		Host.Wait(2);
		Assert.DoesNotContain("[FinMision]", Host.Screen());
		Assert.Equal(1, Time.timeScale);
		// Restart keeps the saved data, so the records written on continuing come back.
		Game.Restart();
		Assert.Equal(points, GameData.maximaPuntuacion);
		Assert.Equal(1, GameData.maximasMisionesCompletadas);
	}

	[Fact]
	public void MessagesPauseTheBackKeyClosesThemOpensOptionsReturnsToTheMenuAndQuits()
	{
		Game.ToRace();
		// Twenty-six seconds into the race a message comes up and pauses the game.
		Host.Wait(26);
		Assert.True(Game.Hud.isMensajeOnScreen);
		Assert.Equal(0, Time.timeScale);
		// The back key clears the message and opens options in its place.
		Host.Key();
		Host.Wait(2);
		Assert.False(Game.Hud.isMensajeOnScreen);
		Assert.Contains("[Ajustes]", Host.Screen());
		Host.Click("btCerrar");
		Host.Wait(1);
		Assert.Equal(1, Time.timeScale);

		Host.Key();
		Host.Wait(1);
		Assert.Contains("[Ajustes]", Host.Screen());
		// With options open, the back key leaves the race, and the loop below waits for the main
		// menu to exist.
		Host.Key();
		while (Root.MenuPrincipal == null) Player.Frame();
		Host.Click("btJugar");
		Host.Wait(1);
		Assert.Contains("[MenuPrincipal]", Host.Screen());
		// In the main menu the back key quits the game.
		Assert.False(Player.HasQuit);
		Host.Key();
		Assert.True(Player.HasQuit);
	}

	[Fact]
	public void HardCrashesAndTheFourCornersCountTowardsAchievements()
	{
		Game.ToRace();
		Game.Hero.transform.position = new Vector3(90, 0.05f, 60);
		Game.Hero.transform.rotation = Quaternion.Euler(0, 90, 0);
		// The count is set one short of 50, so a single crash reaches the count that unlocks the
		// achievement whose ID ends in 18.
		GameData.choques = 49;
		Host.Press("btUp");
		Host.Wait(3);
		Assert.Equal(50, GameData.choques);
		Assert.True(Game.Car.sonidoCrash.isPlaying);
		// The crash sound's volume must fall between 0.3 and 1.
		Assert.InRange(Game.Car.sonidoCrash.volume, 0.3f, 1);
		Assert.Contains("YOUR_ACHIEVEMENT_ID_18", Game.Achievements());

		Host.Release("btUp");
		// The corner achievement must stay locked until the last of the four corners is reached;
		// three frames at each corner are enough for it to register.
		foreach (Vector3 corner in new[] { new Vector3(5, 0, 5), new Vector3(245, 0, 5), new Vector3(5, 0, 245), new Vector3(245, 0, 245) }) {
			Assert.DoesNotContain("YOUR_ACHIEVEMENT_ID_17", Game.Achievements());
			Game.Hero.transform.position = corner;
			Game.Frames(3);
		}
		Assert.Contains("YOUR_ACHIEVEMENT_ID_17", Game.Achievements());
	}

	[Fact]
	public void TheCitysAICarGoesRoundItsWaypointLoop()
	{
		Game.ToMenu();
		AICar ai = GameObject.Find("AICar").GetComponent<AICar>();
		string order = "";
		for (int i = 0; i < 60 * 30; i++) {
			Player.Frame();
			// The waypoint index is added each time it changes.
			if (!order.EndsWith(ai.currentWaypoint.ToString())) order += ai.currentWaypoint;
		}
		// Cutting at the first 1 makes the starting point irrelevant; after waypoint 7 the loop
		// goes back to 0.
		Assert.StartsWith("12345670", order.Substring(order.IndexOf('1')));
		Assert.True(ai.isAutomatic);
	}

	[Fact]
	public void AnUpsideDownCarIsLiftedAndSetUpright()
	{
		Game.ToRace();
		Game.Hero.transform.position += Vector3.up;
		Game.Hero.transform.rotation = Quaternion.Euler(0, 0, 180);
		Host.Wait(1);
		Assert.True(Game.Hero.transform.up.y < -0.99f);
		// After twelve seconds in all, the car must be back on its wheels and on the ground.
		Host.Wait(11);
		Assert.True(Game.Hero.transform.up.y > 0.99f);
		Assert.InRange(Game.Hero.transform.position.y, 0, 0.1f);
	}

	[Fact]
	public void TheChaseCameraFollowsWidensWithSpeedTurnsWhenReversingAndStaysBeforeAWall()
	{
		Game.ToRace();
		Transform camera = Camera.main.transform, hero = Game.Hero.transform;
		hero.position = new Vector3(60, 0.05f, 120);
		Host.Press("btUp");
		Host.Wait(2);
		Vector3 local = hero.InverseTransformPoint(camera.position);
		Assert.InRange(local.z, -7, -5);
		Assert.Equal(hero.position.y + 1.4f, camera.position.y, 1);
		float speed = Game.Hero.GetComponent<Rigidbody>().velocity.magnitude;
		// Field of view widens by half a degree per m/s of speed, so at 20 m/s it is 70.
		Assert.Equal(60 + speed * 0.5f, Camera.main.fieldOfView, 0);
		Host.Release("btUp");
		Host.Wait(3);
		Host.Press("btDown");
		Host.Wait(4);
		// While reversing, the camera swings round to sit more than 4 m ahead of the car.
		Assert.True(hero.InverseTransformPoint(camera.position).z > 4);
		Host.Release("btDown");

		// The car is placed so that the usual camera spot behind it is blocked; the camera must
		// come within 4 m and still look straight at the car.
		hero.position = new Vector3(102.5f, 0.05f, 60);
		hero.rotation = Quaternion.Euler(0, 90, 0);
		Host.Wait(0.1f);
		Assert.True(Vector3.Distance(camera.position, hero.position) < 4);
		Assert.True(Vector3.Dot(camera.forward, (hero.position - camera.position).normalized) > 0.99f);
	}

	[Fact]
	public void SettingsAndRecordsComeBackInANewRun()
	{
		Game.ToMenu();
		Host.Click("btSetup");
		Host.Wait(1);
		Host.Click("btMusica");
		Host.Click("btCalidad");
		Host.Click("btCerrar");
		Host.Wait(1);
		// Restart keeps the saved file, so muted music and low quality must come back.
		Game.Restart();
		Host.Wait(4);
		Assert.False(Root.musicaMenu.isPlaying);
		Assert.Equal(-80, Mixer("musicVolume"));
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Host.Click("btSetup");
		Host.Wait(1);
		string screen = Host.Screen();
		Assert.Contains("image Image: musicaOff", screen);
		Assert.Contains("image Image: calidadBaja", screen);
	}

	[Fact]
	public void TheFpsBoxShowsTheFrameRateAndQualityName()
	{
		Game.ToMenu();
		// The box shows frames per second to two decimals, then the current quality name.
		Assert.Contains("box: 60.00 Q: High", Host.Screen());
		Host.Click("btSetup");
		Host.Wait(1);
		Host.Click("btCalidad");
		Assert.Contains("box: 60.00 Q: Low", Host.Screen());
	}
}
