using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pop-up with its title, message and buttons, and the progress bar shown while the store works.
/// </summary>
public class Notification : MonoBehaviour {

	public enum TYPE {
		EXIT,
		ERROR,
		SUCCESS
	}

	public static Notification Instance;

	public GameObject popUp;
	public Text title;
	public Text message;
	public GameObject yesButton;
	public GameObject noButton;
	public GameObject okButton;
	public GameObject progressBar;

	void Awake () {
		if (Instance == null) {
			Instance = this;
		}
	}

	public void OpenPopUp (string titleText, string messageText, TYPE type) {
		title.text = titleText;
		message.text = messageText;
		// An EXIT pop-up asks yes or no; the others only need OK.
		yesButton.SetActive (type == TYPE.EXIT);
		noButton.SetActive (type == TYPE.EXIT);
		okButton.SetActive (type != TYPE.EXIT);
		popUp.SetActive (true);
		GlobalData.isInPopUp = true;
	}

	public void ClosePopUp () {
		popUp.SetActive (false);
		GlobalData.isInPopUp = false;
	}

	/// <summary>
	/// Yes on the EXIT pop-up quits the game.
	/// </summary>
	public void Quit () {
		Application.Quit ();
	}

	public void ShowProgressBar (Action<bool> isShowing) {
		progressBar.SetActive (true);
		isShowing (true);
	}

	public void HideProgressBar () {
		progressBar.SetActive (false);
	}
}
