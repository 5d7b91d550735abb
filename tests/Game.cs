using System;
using System.IO;
using UnityEngine;

// Starts each test as a new run of the game: its own saved-data file, nothing left from before.
static class Game
{
	public static void Fresh()
	{
		string file = Path.Combine(Path.GetTempPath(), "city-driving-test-prefs.txt");
		File.Delete(file);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
		Root.gamePaused = false;
		Player.Reset();
	}

	public static void Start()
	{
		Fresh();
		Host.Start();
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Player.Frame();
	}
}
