using System;
using System.IO;
using UnityEngine;

// Plays the game through the host as a player does: each test is a new run with its own saved
// data, seeded so that the destinations come in a fixed order.
static class Game
{
	static readonly string File = Path.Combine(Path.GetTempPath(), "city-driving-test-prefs.txt");

	public static GameObject Hero { get { return Root.CocheHero; } }
	public static Car Car { get { return Hero.GetComponent<Car>(); } }
	public static CarCheckPoints Missions { get { return Hero.GetComponent<CarCheckPoints>(); } }
	public static InGameGUIBehaviour Hud { get { return Root.instance.InterfaceIngame.GetComponent<InGameGUIBehaviour>(); } }

	public static void Fresh()
	{
		System.IO.File.Delete(File);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", File);
		Root.gamePaused = false;
		Player.Reset();
		UnityEngine.Random.InitState(1);
	}

	// A new run on the same saved data.
	public static void Start() { Fresh(); Host.Start(); }
	public static void Restart() { Root.gamePaused = false; Host.Start(); }

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Player.Frame();
	}

	public static void ToMenu() { Start(); Host.Wait(4); }

	// The first car selected; the tutorial message shown and tapped away.
	public static void ToRace()
	{
		ToMenu();
		Host.Click("btJugar");
		Host.Wait(1);
		Host.Click("btSeleccion");
		Host.Wait(6);
		Host.Click("Mensaje");
	}

	// Drives straight on to the bakery and stops there: its mission's message is on the screen.
	public static void StartMission()
	{
		ToRace();
		Host.Press("btUp");
		Host.Wait(1.5f);
		Host.Release("btUp");
		Host.Wait(2);
	}

	public static void CompleteMission()
	{
		StartMission();
		Host.Click("Mensaje");
		DriveTo(Missions.missionCheckPoint.transform.position, () => !Missions.enMision);
		Host.Wait(3);
	}

	// Mission done, its message tapped away, then the 15 s search window left to run out.
	public static void ToEndScreen()
	{
		CompleteMission();
		Host.Click("Mensaje");
		Host.Wait(16);
	}

	// Steers with the on-screen buttons towards the target, as a player would, and creeps in over
	// the last 20 m, until done.
	public static void DriveTo(Vector3 target, Func<bool> done)
	{
		string steer = null;
		bool up = false;
		while (!done()) {
			Vector3 local = Hero.transform.InverseTransformPoint(target);
			float bearing = (float)(Math.Atan2(local.x, local.z) * 180 / Math.PI);
			string wanted = bearing > 4 ? "btDerecha" : bearing < -4 ? "btIzquierda" : null;
			if (wanted != steer) {
				if (steer != null) Host.Release(steer);
				if (wanted != null) Host.Press(wanted);
				steer = wanted;
			}
			bool fast = Math.Abs(Car.velocidad) < (local.magnitude > 20 ? 60 : 8);
			if (fast != up) {
				if (fast) Host.Press("btUp"); else Host.Release("btUp");
				up = fast;
			}
			Player.Frame();
		}
		if (steer != null) Host.Release(steer);
		if (up) Host.Release("btUp");
	}

	// The games service's achievements screen, each name followed by a comma.
	public static string Achievements()
	{
		GoogleGPGS.Instance().ShowAchievements();
		string shown = Player.Shown[Player.Shown.Count - 1];
		Player.Shown.Clear();
		return shown + ",";
	}
}
