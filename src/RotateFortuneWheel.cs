/*
 * Spins this object in random bursts that slow down and stop.
 */
using UnityEngine;

public class RotateFortuneWheel : MonoBehaviour {

	private float rotationSpeed;

	void Start () {
		Invoke ("RandomRotate", Random.Range (2, 5));
	}

	private void RandomRotate () {
		rotationSpeed = Random.Range (20, 25);
		Invoke ("RandomRotate", Random.Range (5, 8));
	}

	// Update is called once per frame
	void Update () {
		if (rotationSpeed >= 0) {
			transform.Rotate (0, 0, -rotationSpeed);
		}

		// Speed decays by 10 or 11 per second, so a speed of 20 stops after about two seconds.
		rotationSpeed -= Time.deltaTime * Random.Range (10, 12);
	}
}
