using System;
using UnityEngine;

// Plays the game: one input line at a time on stdin, the screen on stdout after each, the
// player's log on stderr.
public static class Program
{
	public static void Main()
	{
		Host.Start();
		Console.Write(Host.Screen());
		string line;
		while (!Player.HasQuit && (line = Console.ReadLine()) != null) {
			Console.Write("> " + line + "\n" + Host.Do(line));
		}
	}
}
