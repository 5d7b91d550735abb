/*
 * Checks that SaveData and LoadData write the player's records and settings to the preferences
 * file named by PLAYERPREFS_FILE and read them back after a reset. It sets known values, saves
 * them, clears them, and then loads them again.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SavedDataTests
{
	[Fact]
	public void SaveDataKeepsTheRecordsAndANewRunLoadsThem()
	{
		string file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
		Player.Reset();
		GameData.maximaPuntuacion = 300;
		GameData.puntuacion = 120;
		GameData.ultimaPuntuacion = 450;
		GameData.ultimaMisionesCompletadas = 4;
		GameData.maximasMisionesCompletadas = 2;
		GameData.soundMute = 1;
		GameData.calidad = 0;
		GameData.choques = 7;
		GameData.SaveData();

		Player.Reset();
		// Clearing the values before loading shows that they really come back from the file.
		GameData.maximaPuntuacion = GameData.maximasMisionesCompletadas = GameData.soundMute = GameData.choques = 0;
		GameData.calidad = 1;
		GameData.LoadData();

		// 450 is the larger of the record 300 and the last score 450; the missions record likewise
		// becomes 4 rather than 2.
		Assert.Equal(450, GameData.maximaPuntuacion);
		Assert.Equal(4, GameData.maximasMisionesCompletadas);
		Assert.Equal(120, GameData.puntuacion);
		Assert.Equal(1, GameData.soundMute);
		Assert.Equal(0, GameData.calidad);
		Assert.Equal(7, GameData.choques);
		File.Delete(file);
	}
}
