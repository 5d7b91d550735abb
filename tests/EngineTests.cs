/*
 * Builds prefab-like objects by hand and checks what Object.Instantiate copies and how those
 * copies behave over counted frames. Prefab passes a new object to Player.MakePrefab and then
 * gives it a CanvasGroup. Part hangs named children under an object, so a script's fields can
 * point at children of the prefab. Each test can then check that a copy points at its own
 * children, while the prefab keeps its own. Every test starts with Game.Fresh, so saved data and
 * player state begin anew.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in engine running the scripts on objects built here: prefab copies, the frame loop,
// coroutines, Invoke, scene loading, Destroy, and tweens during a pause.
public class EngineTests
{
	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		Player.MakePrefab(go);
		go.AddComponent<CanvasGroup>();
		return go;
	}

	static GameObject Part(GameObject parent, string name)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.parent = parent.transform;
		return go;
	}

	[Fact]
	public void ALoaderCopyFadesInLoadsTheSceneFillsItsSliderFadesOutAndIsGone()
	{
		Game.Fresh();
		int loads = 0;
		Player.RegisterScene("Scene_1", () => loads++);
		GameObject prefab = Prefab("Loader");
		Loader loader = prefab.AddComponent<Loader>();
		loader.slider = Part(prefab, "Slider").AddComponent<Image>();

		Loader copy = Object.Instantiate(loader);
		Assert.NotSame(loader.slider, copy.slider);
		Game.Frames(30);
		// Thirty frames in, the copy has faded part of the way in and the scene is not loaded yet;
		// by sixty frames the scene has loaded once and the slider is full.
		Assert.InRange(copy.GetComponent<CanvasGroup>().alpha, 0.5f, 0.7f);
		Assert.Equal(0, loads);
		Game.Frames(30);
		Assert.Equal(1, loads);
		Assert.Equal(1, copy.slider.fillAmount);
		Assert.Equal(1, copy.GetComponent<CanvasGroup>().alpha);
		Game.Frames(140);
		// This uses Unity's overloaded equality, which is true once the copy has been destroyed;
		// the prefab must survive, and the scene must not load again.
		Assert.True(copy == null);
		Assert.True(loader != null);
		Assert.Equal(1, loads);
	}

	[Fact]
	public void AnEndScreenCopySlidesItsOwnPanelInWhileTheGameIsPaused()
	{
		Game.Fresh();
		new GameObject("Time").AddComponent<TimeController>();
		GameObject prefab = Prefab("FinMision");
		FinMision fin = prefab.AddComponent<FinMision>();
		fin.panel = (RectTransform)Part(prefab, "Panel").transform;
		fin.panel.anchoredPosition = new Vector2(7, 7);
		fin.txtPuntos = Part(prefab, "txtPuntos").AddComponent<Text>();
		fin.txtMisiones = Part(prefab, "txtMisiones").AddComponent<Text>();
		GameData.ultimaPuntuacion = 42;
		// Scaled time is stopped, so the panel's slide from 590 to 0 must run on unscaled time,
		// and the final check shows Time.time never moved.
		Time.timeScale = 0;

		FinMision copy = Object.Instantiate(fin);
		Game.Frames(2);
		Assert.Equal(new Vector3(0, 590, 0), copy.panel.anchoredPosition3D);
		Game.Frames(60);
		Assert.Equal(Vector3.zero, copy.panel.anchoredPosition3D);
		Assert.Equal(new Vector3(7, 7, 0), fin.panel.anchoredPosition3D);
		Assert.Equal(1, copy.GetComponent<CanvasGroup>().alpha);
		Assert.Equal("0000000042", copy.txtPuntos.text);
		Assert.Equal(0, Time.time);
	}
}
