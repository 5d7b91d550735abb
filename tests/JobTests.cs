using UnityEngine;
using UnityEngine.Audio;
using Xunit;

// One test a job, played through the host's scene as a player plays it.
public class JobTests
{
	static Root Root { get { return global::Root.instance; } }

	static float Mixer(string name)
	{
		float value;
		Root.audioMixer.GetFloat(name, out value);
		return value;
	}

	[Fact]
	public void Job01_StartUpLoadsTheCityAndShowsTheMenuWithItsMusicAndTheSavedSettings()
	{
		Game.Fresh();
		PlayerPrefs.SetInt("soundMute", 1);
		PlayerPrefs.SetInt("calidad", 0);
		PlayerPrefs.Save();
		Host.Start();
		Host.Wait(1);
		Assert.Contains("[Loader]", Host.Screen());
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
		Assert.True(Host.Click("btMasJuegos"));
		Assert.Contains("open http://www.syvalor.example", Host.Screen());
	}
}
