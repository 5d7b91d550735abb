// Stand-in for the Unity engine's services and plain components: Time, Input, Application,
// Debug, PlayerPrefs, QualitySettings, Random, Screen, GUI, Gizmos, Camera, audio, Animator,
// Canvas, CanvasGroup, Sprite, MeshRenderer, the UI (Image, Text, Button) and the audio mixer.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		internal static float frameDelta;

		internal static void Reset() { timeScale = 1; deltaTime = frameDelta = time = realtimeSinceStartup = 0; }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key) { return Player.keyUp == key; }
	}

	public enum ThreadPriority { Low, BelowNormal, Normal, High }

	public class AsyncOperation
	{
		public float progress;
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static ThreadPriority backgroundLoadingPriority;

		public static void Quit() { Player.HasQuit = true; }

		// Nothing goes on the network: the address is shown instead.
		public static void OpenURL(string url) { Player.Shown.Add("open " + url); }

		// Builds the scene that the host registered under that name on the next frame.
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Player.later.Add(() => {
				Player.scenes[name]();
				op.progress = 1;
			});
			return op;
		}
	}

	// The player's log goes to stderr, never to the screen.
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	// Kept in a small text file, one "key=value" a line; PLAYERPREFS_FILE names it.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values;

		static string FilePath
		{
			get
			{
				return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "city-driving", "playerprefs.txt");
			}
		}

		static Dictionary<string, int> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, int>();
				if (File.Exists(FilePath)) {
					foreach (string line in File.ReadAllLines(FilePath)) {
						int eq = line.IndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in Values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class QualitySettings
	{
		internal static int level = 1;
		public static string[] names = { "Low", "High" };
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = Math.Max(0, Math.Min(index, names.Length - 1)); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) { random = new System.Random(seed); }
		// Leaves out its upper bound.
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}

	public static class Screen
	{
		/// <summary>
		/// Screen.width is a fixed, writable 1280 in this stub, unlike Unity, where it is a
		/// read-only property giving the window's current width in pixels.
		/// </summary>
		public static int width = 1280;
	}

	public static class GUI
	{
		public static void Box(Rect position, string text) { Player.GuiBoxes.Add(text); }
	}

	// Editor-only drawing: nothing to draw here.
	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class Camera : Behaviour
	{
		public float aspect = 16f / 9, fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Player.SceneObjects()) {
					Camera c = go.GetComponent<Camera>();
					if (go.tag == "MainCamera" && c != null && c.enabled) return c;
				}
				return null;
			}
		}

		// Nothing renders, so no camera is ever rendering.
		public static Camera current { get { return null; } }
	}

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		float _volume = 1;
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		public string state;
		public void Play(string stateName) { state = stateName; }
		public void StopPlayback() { }
	}

	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}

	public class Sprite : Object { }

	public class MeshRenderer : Behaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite, overrideSprite;
		public float fillAmount = 1;
		/// <summary>
		/// SetNativeSize does nothing in this stub, unlike Unity's Image, which resizes its
		/// RectTransform to the sprite's pixel size.
		/// </summary>
		public void SetNativeSize() { }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Button : Behaviour { }
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		internal Dictionary<string, float> values = new Dictionary<string, float>();
		public AudioMixerSnapshot snapshot;
		/// <summary>
		/// This stub stores any name and always returns true, while Unity returns false for a
		/// parameter that the mixer does not expose.
		/// </summary>
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer;
		/// <summary>
		/// The snapshot becomes current at once and timeToReach is ignored, unlike Unity, which
		/// blends the mixer's parameters towards the snapshot over that many seconds; nothing here
		/// copies the snapshot's values into the mixer.
		/// </summary>
		public void TransitionTo(float timeToReach) { audioMixer.snapshot = this; }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// Declared by DGScores and never used.
	public class GameCenterPlatform { }
}
