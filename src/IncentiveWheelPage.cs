/*
 * Sets up the wheel page and its watch-ad ruby offer. Start puts the canvas on the main camera and
 * parents the wheel to that camera at a fixed local spot. The watch-ad button shows only while a
 * video is ready and the player cannot afford a 100-ruby spin.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class IncentiveWheelPage : MonoBehaviour {

	public static IncentiveWheelPage Instance;

	public Transform incentiveWheelTransform;

	public Camera mainCamera;

	//UI
	public GameObject watchAdButton;

	public ParticleSystem starParticle;

	public Canvas canvas;
	
	void Awake (){
		if (Instance == null) {
			Instance = this;
		}
	}
	
	void Start () {
		canvas.worldCamera = mainCamera;
		canvas.planeDistance = 1;

		incentiveWheelTransform.parent = mainCamera.gameObject.transform;
		incentiveWheelTransform.localPosition = new Vector3 (0, 1, 6);
		incentiveWheelTransform.localRotation = Quaternion.Euler(PV.V_0_0_0);

		CheckToShowOffer ();
	}

	public void CheckToShowOffer () {
		if (IsToShowVideoAdOffer () && IStore.GetBalance ("vc") < 100) {
			ActiveOfferButton (watchAdButton);
		} else {
			watchAdButton.SetActive (false);
		}
	}

	private Boolean IsToShowVideoAdOffer () {
		return AdExpert.Instance.IsVideoAvailable ();
	}

	public void ActiveOfferButton (GameObject button) {
		if (button != null) {
			button.SetActive (true);
		}
	}

	
	public void GiveReward () {
		Invoke ("DoCelebration", 0.25F);
	}
	
	public void DoCelebration() {
		IStore.Give ("vc", 25);

		// Re-checked after the 25-ruby reward, so the button hides once the balance reaches 100.
		Invoke ("CheckToShowOffer", 0.2F);

		ShowParticleEffect ();
	}

	public void ShowParticleEffect () {
		starParticle.Stop();
		starParticle.Play();
		SoundManager.Instance.PlaySound (SoundManager.Instance.celebrate);
	}
}
