/*
 * Keeps the first SoundManager awakened in the static Instance, so later copies never replace it,
 * and plays any clip once through its object's AudioSource.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager Instance;

	public AudioClip notEnoughRuby;
	public AudioClip celebrate;
	public AudioClip wheelRotation;
	public AudioClip wheelRotationHook;
	public AudioClip wheelStopRotation;
	public AudioClip wheelRotationFinish;

	void Awake () {
		if (Instance == null) {
			Instance = this;
		}
	}

	public void PlaySound (AudioClip clip) {
		GetComponent<AudioSource> ().PlayOneShot (clip);
	}
}
