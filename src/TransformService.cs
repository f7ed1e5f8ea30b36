/*
 * Animates a transform's position, rotation or scale, or the colour of an image or a particle
 * system, over a duration. Each public method captures the start value at call time and hands an
 * interpolation step, fed a progress value t, to Actions._Over. One static runner component hosts
 * every such coroutine. The runner is created on first use and kept across scene loads, so running
 * tweens are not cut off by a scene change. When the stepping enumerator ends, the optional
 * callback receives true.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tweens that run on an object of their own, which outlives the scenes.
/// </summary>
public class TransformService : MonoBehaviour {

	private static TransformService runner;

	public static void Move (Transform target, Vector3 position, float duration, Action<bool> onComplete) {
		Vector3 start = target.localPosition;
		Tween (duration, t => target.localPosition = Vector3.Lerp (start, position, t), onComplete);
	}

	public static void Rotate (Transform target, Quaternion rotation, float duration) {
		Quaternion start = target.localRotation;
		Tween (duration, t => target.localRotation = Quaternion.Slerp (start, rotation, t), null);
	}

	public static void Fade (Image image, float alpha, float duration) {
		Color start = image.color;
		Tween (duration, t => image.color = Color.Lerp (start, new Color (start.r, start.g, start.b, alpha), t), null);
	}

	public static void Fade (ParticleSystem particles, float alpha, float duration, Action<bool> onComplete) {
		Color start = particles.startColor;
		Tween (duration, t => particles.startColor = Color.Lerp (start, new Color (start.r, start.g, start.b, alpha), t), onComplete);
	}

	public static void Zoom (Transform target, Vector3 scale, float duration, Action<bool> onComplete = null) {
		Vector3 start = target.localScale;
		Tween (duration, t => target.localScale = Vector3.Lerp (start, scale, t), onComplete);
	}

	private static void Tween (float duration, Action<float> step, Action<bool> onComplete) {
		// Unity's null comparison also holds for a destroyed runner, so a destroyed host is
		// recreated on the next tween rather than reused.
		if (runner == null) {
			GameObject go = new GameObject ("TransformService");
			DontDestroyOnLoad (go);
			runner = go.AddComponent<TransformService> ();
		}
		runner.StartCoroutine (_Then (Actions._Over (duration, step), onComplete));
	}

	private static IEnumerator _Then (IEnumerator tween, Action<bool> onComplete) {
		while (tween.MoveNext ()) {
			yield return tween.Current;
		}
		// Rotate and the image Fade pass no callback, so nothing runs after them.
		if (onComplete != null) {
			onComplete (true);
		}
	}
}
