/*
 * The first Settings to wake becomes Instance. The static isSetting follows whether the panel was
 * last opened or closed through these methods.
 */
using UnityEngine;

public class Settings : MonoBehaviour {

	public static bool isSetting;
	public static Settings Instance;

	public GameObject settingPanel;

	void Awake () {
		if (Instance == null) {
			Instance = this;
		}
		// Each scene starts with its settings closed.
		isSetting = false;
	}

	public void OpenSetting () {
		isSetting = true;
		settingPanel.SetActive (true);
	}

	public void CloseSetting () {
		isSetting = false;
		settingPanel.SetActive (false);
	}
}
