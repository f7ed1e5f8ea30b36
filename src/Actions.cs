using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutines that move, zoom and colour an object over a time.
/// </summary>
public static class Actions {

	/// <summary>
	/// Calls step once a frame with the share of the time gone, up to 1.
	/// </summary>
	public static IEnumerator _Over (float duration, Action<float> step) {
		float t = 0;
		while (t < 1) {
			t = Mathf.Clamp01 (t + Time.deltaTime / duration);
			step (t);
			yield return null;
		}
	}

	public static IEnumerator _Move (GameObject go, Vector2 position, float duration) {
		Vector3 start = go.transform.localPosition;
		return _Over (duration, t => go.transform.localPosition = Vector3.Lerp (start, new Vector3 (position.x, position.y, start.z), t));
	}

	public static IEnumerator _ZoomTo (GameObject go, Vector3 scale, float duration) {
		Vector3 start = go.transform.localScale;
		return _Over (duration, t => go.transform.localScale = Vector3.Lerp (start, scale, t));
	}

	/// <summary>
	/// Changes the colour of the object's SpriteRenderer.
	/// </summary>
	public static IEnumerator _ChangeColor (GameObject go, Color color, float duration) {
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer> ();
		Color start = sprite.color;
		return _Over (duration, t => sprite.color = Color.Lerp (start, color, t));
	}
}
