/*
 * The first Ball to wake becomes Instance, and its isAvailableToTap flag starts true.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

	public static Ball Instance;

	public bool isAvailableToTap = true;

	void Awake () {
		if (Instance == null) {
			Instance = this;
		}
	}
}
