/*
 * The first Manage to wake becomes Instance. DoPause marks the game paused and opens pausePanel.
 */
using UnityEngine;

public class Manage : MonoBehaviour {

	public static Manage Instance;

	public GameObject pausePanel;

	void Awake () {
		if (Instance == null) {
			Instance = this;
		}
	}

	public void DoPause () {
		GlobalData.isInPause = true;
		pausePanel.SetActive (true);
	}
}
