using UnityEngine;
using System.Collections;

/// <summary>
/// Tween coroutines for StartCoroutine. They advance on TimeController.deltaTime, the unscaled
/// frame time, so they keep moving while the game is paused with timeScale 0.
/// </summary>
public static class Auto {

	public static IEnumerator MoveTo(Transform transform, Vector3 target, float duration, Easer ease, System.Action onComplete = null) {
		return Tween(duration, ease, () => {
			Vector3 start = transform.position;
			return k => transform.position = Vector3.LerpUnclamped(start, target, k);
		}, onComplete);
	}

	public static IEnumerator MoveTo(RectTransform transform, Vector3 target, float duration, Easer ease, System.Action onComplete = null) {
		return Tween(duration, ease, () => {
			Vector3 start = transform.anchoredPosition3D;
			return k => transform.anchoredPosition3D = Vector3.LerpUnclamped(start, target, k);
		}, onComplete);
	}

	public static IEnumerator RotateTo(Transform transform, Quaternion target, float duration, Easer ease) {
		return Tween(duration, ease, () => {
			Quaternion start = transform.rotation;
			return k => transform.rotation = Quaternion.SlerpUnclamped(start, target, k);
		}, null);
	}

	// The start value is read when the coroutine first runs; then one step a frame, and the last
	// step applies 1, which puts the value exactly on the target.
	static IEnumerator Tween(float duration, Easer ease, System.Func<System.Action<float>> begin, System.Action onComplete) {
		System.Action<float> apply = begin();
		float elapsed = 0;
		while (elapsed < duration) {
			yield return null;
			elapsed += TimeController.deltaTime;
			apply(elapsed < duration ? ease(elapsed / duration) : 1);
		}
		if (onComplete != null) onComplete();
	}
}
