/*
 * Drives the game through the Game, Host and Player helpers: each test places the hero, clicks or
 * presses named buttons, advances frames or seconds, and then checks the static GameData fields,
 * the cameras, the HUD and the audio. The tests share static state, so each one first sets the
 * GameData values it depends on. StopAt is the shared step that ends a drive at a checkpoint.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The rules and branches that play rests on, grouped by part.
public class RulesTests
{
	/// <summary>
	/// Puts the hero on the x and z of the target just above the ground and zeroes its velocity so
	/// it stays there, then waits a tenth of a second so the game can react to the new position.
	/// </summary>
	static void StopAt(Vector3 place)
	{
		Game.Hero.transform.position = new Vector3(place.x, 0.05f, place.z);
		Game.Hero.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Host.Wait(0.1f);
	}

	[Fact]
	public void MissionsGetTheirTimeLimitComeFromEveryDestinationAndUnlockThePlaceCountAndAllPlacesAchievements()
	{
		Game.ToRace();
		CarCheckPoints m = Game.Missions;
		CheckPoint market = new GameObject("Mercado").AddComponent<CheckPoint>();
		market.NombreCheckpoint = "Mercado";
		market.transform.position = new Vector3(60, 0, 200);
		// Keeps the first three destinations and adds the market, so the eight missions have
		// exactly four possible destinations; the count of four distinct names at the end shows
		// that every one was picked.
		m.destinos = new[] { m.destinos[0], m.destinos[1], m.destinos[2], market };
		// With 14 missions completed and all nine mission counters at 1, the first completed
		// mission is expected to unlock achievements 3, 12 and 14 but not 13.
		GameData.misionesCompletadas = 14;
		GameData.misionSupermercado = GameData.misionFerreteria = GameData.misionPizzeria = GameData.misionGimnasio = GameData.misionJoyeria = 1;
		GameData.misionFruteria = GameData.misionHeladeria = GameData.misionCine = GameData.misionCentroComercial = 1;
		HashSet<string> picked = new HashSet<string>();

		for (int i = 0; i < 8; i++) {
			StopAt(m.checkPoints[0].transform.position);
			Assert.True(m.enMision);
			float distance = Vector3.Distance(m.missionCheckPoint.transform.position, Game.Hero.transform.position);
			// For a destination 100 units away with 14 missions completed, the limit is 15 + 45 -
			// 14 = 46 seconds.
			Assert.Equal(15 + 0.45f * distance - GameData.misionesCompletadas, m.tiempoLimiteMision, 2);
			picked.Add(m.missionCheckPoint.NombreCheckpoint);
			Host.Click("Mensaje");
			StopAt(m.missionCheckPoint.transform.position);
			Assert.False(m.enMision);
			Host.Click("Mensaje");
			string achievements = Game.Achievements();
			if (i == 0) {
				foreach (int id in new[] { 3, 12, 14 }) Assert.Contains("YOUR_ACHIEVEMENT_ID_" + id + ",", achievements);
				Assert.DoesNotContain("YOUR_ACHIEVEMENT_ID_13,", achievements);
				// Raising the count to 24 sets up the second mission, which must unlock
				// achievement 15 but not 16.
				GameData.misionesCompletadas = 24;
			} else if (i == 1) {
				Assert.Contains("YOUR_ACHIEVEMENT_ID_15,", achievements);
				Assert.DoesNotContain("YOUR_ACHIEVEMENT_ID_16,", achievements);
			}
		}
		Assert.Equal(4, picked.Count);
	}

	[Fact]
	public void AMissionOutOfTimeBlinksTheFuelLightFailsKeepsTheRunResetsTheScoreAndSavesTheRecord()
	{
		Game.StartMission();
		CarCheckPoints m = Game.Missions;
		InGameGUIBehaviour hud = Game.Hud;
		// These starting values show which fields the failure resets (score and completed count)
		// and which ones it copies into the last-run and record values.
		GameData.misionesFalladas = 4;
		GameData.puntuacion = 300;
		GameData.misionesCompletadas = 2;
		Host.Click("Mensaje");
		HashSet<Sprite> blinking = new HashSet<Sprite>();
		while (m.enMision) {
			Player.Frame();
			// Fuel is the share of the limit counted so far; the gaps around 0.3 and 0.1 skip
			// frames that fall on a change of state.
			float fuel = m.contadorTiempoMision / m.tiempoLimiteMision;
			if (fuel > 0.31f) Assert.Same(hud.PrefabPilotoOff, hud.pilotoGasolina.sprite);
			else if (fuel > 0.11f && fuel < 0.29f) blinking.Add(hud.pilotoGasolina.sprite);
			else if (fuel < 0.09f && m.enMision) Assert.Same(hud.PrefabPilotoOn, hud.pilotoGasolina.sprite);
		}
		// A blinking light shows both sprites, so exactly two distinct sprites are expected in the
		// middle band.
		Assert.Equal(2, blinking.Count);
		Host.Wait(2);

		Assert.Contains("[FinMision]", Host.Screen());
		Assert.Equal(300, GameData.ultimaPuntuacion);
		Assert.Equal(2, GameData.ultimaMisionesCompletadas);
		Assert.Equal(0, GameData.puntuacion);
		Assert.Equal(0, GameData.misionesCompletadas);
		// The record has to reach the preferences file named by PLAYERPREFS_FILE, not just the
		// static field.
		Assert.Contains("maximaPuntuacion=300", File.ReadAllText(System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")));
		Assert.Contains("YOUR_ACHIEVEMENT_ID_11", Game.Achievements());
	}

	[Fact]
	public void TheViewModeSwapsCamerasInARaceHandingTheArrowOverTurnsTheInteriorWheelAndLeavesOneMainCameraForTheMenu()
	{
		Game.StartMission();
		Host.Click("Mensaje");
		Transform destination = Game.Missions.missionCheckPoint.transform;
		// Keeps the outside camera's arrow so the test can check that it is switched off and later
		// gets the destination back.
		FlechaApuntadora outside = Camera.main.GetComponent<FlechaApuntadora>();
		Host.Click("btPausa");
		Host.Wait(1);
		Host.Click("btModoVista");

		Camera inside = Camera.main;
		Assert.Equal("CamaraDentro", inside.name);
		Assert.Same(Game.Hero.transform, inside.transform.parent);
		Assert.Same(destination, inside.GetComponent<FlechaApuntadora>().destino);
		Assert.True(inside.GetComponent<FlechaApuntadora>().busquedaActiva);
		Assert.False(outside.busquedaActiva);
		Assert.All(Game.Hero.GetComponentsInChildren<MeshRenderer>(), r => Assert.False(r.enabled));
		Assert.DoesNotContain("image salpicadero", Host.Screen());
		Host.Click("btCerrar");
		Host.Wait(1);
		Host.Press("btDerecha");
		Host.Wait(0.1f);
		// The interior wheel turns five times the front-left steer angle, in the opposite
		// direction: 10 degrees of steer gives -50 about z.
		Assert.True(Game.Hud.volante3D.localRotation == Quaternion.Euler(0, 0, -Game.Car.FL.steerAngle * 5));
		Host.Release("btDerecha");

		Host.Click("btPausa");
		Host.Wait(1);
		Host.Click("btModoVista");
		Host.Wait(0.1f);
		Assert.Same(outside.GetComponent<Camera>(), Camera.main);
		Assert.Same(destination, outside.destino);
		Assert.Null(GameObject.Find("CamaraDentro"));
		Assert.All(Game.Hero.GetComponentsInChildren<MeshRenderer>(), r => Assert.True(r.enabled));

		// Leaving the inside view on before going to the menu checks that the menu still ends up
		// with only one main camera.
		Host.Click("btModoVista");
		Root.instance.StartMenu();
		Assert.Single(GameObject.FindGameObjectsWithTag("MainCamera"));
		Assert.True(Camera.main.GetComponent<CameraMenu>().enabled);
	}

	[Fact]
	public void PauseAndUnpauseTakeTwoFramesMutedMusicStartsNoTrackAndATrackStartedTwiceKeepsPlaying()
	{
		Game.ToMenu();
		Root root = Root.instance;
		// Pausing takes effect over two frames: the time scale is 0.5 at once, then 0, and the
		// flag is set on the second frame.
		root.PauseGame(true);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.False(Root.gamePaused);
		Player.Frame();
		Assert.Equal(0, Time.timeScale);
		Assert.False(Root.gamePaused);
		Player.Frame();
		Assert.True(Root.gamePaused);
		Assert.Same(root.audioPausa, root.audioMixer.snapshot);
		root.PauseGame(false);
		Player.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.True(Root.gamePaused);
		Player.Frame();
		Assert.False(Root.gamePaused);
		Assert.Same(root.audioNormal, root.audioMixer.snapshot);

		// A track requested while the music is muted never starts, and the menu track keeps
		// playing.
		root.muteMusic(true);
		root.PlayMusic(root.musicaPaseo);
		root.muteMusic(false);
		Game.Frames(30);
		Assert.False(root.musicaPaseo.isPlaying);
		Assert.True(root.musicaMenu.isPlaying);

		// Asking for the track already playing does not stop it.
		root.PlayMusic(root.musicaPaseo);
		Game.Frames(5);
		root.PlayMusic(root.musicaPaseo);
		Game.Frames(60);
		Assert.True(root.musicaPaseo.isPlaying);
		Assert.False(root.musicaMenu.isPlaying);
	}
}
