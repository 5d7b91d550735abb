using UnityEngine;

/// <summary>
/// Easing curves for Auto's tweens; each maps 0 to 0 and 1 to 1, the Back ones overshooting in
/// between.
/// </summary>
public static class Ease {

	const float s = 1.70158f;

	public static float SineInOut(float t) {
		return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1);
	}

	public static float BackIn(float t) {
		return t * t * ((s + 1) * t - s);
	}

	public static float BackOut(float t) {
		t -= 1;
		return t * t * ((s + 1) * t + s) + 1;
	}

	public static float ExpoIn(float t) {
		return t == 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
	}

	public static float CubeOut(float t) {
		t -= 1;
		return t * t * t + 1;
	}
}
