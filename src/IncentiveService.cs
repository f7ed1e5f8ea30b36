/*
 * Drives the free-ruby offers and the character-unlock prompt. Start hides every offer button,
 * checks offers half a second later and checks whether a character can be unlocked.
 * CheckToShowOffer sets CURRENT_OFFER and shows its button. GiveReward then calls DoCelebration
 * after a delay, which pays according to CURRENT_OFFER and records the offer in PlayerPrefs so it
 * does not repeat too soon.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class IncentiveService : MonoBehaviour {

	public static IncentiveService Instance;

	public enum OFFERS {
		FIRST_TIME,
		DAILY,
		WATCH_AD
	};

	//UI
	public GameObject watchAdButton;
	public GameObject freeOfferButton;
	public GameObject success;
	public GameObject success80;
	public GameObject characterOfferButton;
	public GameObject characterUnlockCelebrationButton;
	public Image itemImage;
	public GameObject questButton;

	public ParticleSystem starParticle;

	public ParticleSystem starParticleForCharacter;
	
	private const int MAX_HOURS_TO_SHOW_DAILY_OFFER = 6;
	private static int MAX_FIRST_TIME_OFFER_COUNTER = 3;
	/// <summary>
	/// Static, so the game-over count carries across new instances within a run but starts at zero
	/// on each launch.
	/// </summary>
	private static int FIRST_TIME_OFFER_COUNTER;
	private const string DAILY_OFFER_TIME = "DAILY_OFFER_TIME";
	private const string FIRST_TIME_OFFER = "IS_BONUS_FIRST_TIME";
	public OFFERS CURRENT_OFFER;
	
	void Awake (){
		if (Instance == null) {
			Instance = this;
		}
	}
	
	void Start () {
		ActiveOfferButton (null);
		questButton.SetActive (true);

		Invoke ("CheckToShowOffer", 0.5F);

		CheckToUnlockCharacter ();
	}

	public void CheckToUnlockCharacter () {
		if (IStore.GetBalance ("vc") >= 100) {
			if (PurchaseManager.Insatnce.IsCharactersAvailable ()) {
				ActiveUnlockCharacterButton (characterOfferButton);
			}
		}
	}
	
	public void CheckToShowOffer () {
		// The first-time offer takes precedence over the daily one. When a video is ready, the
		// watch-ad offer replaces either of them, and it also marks the first-time offer as used
		// and restarts the daily clock.
		if (IsToShowFirstTimeFreeOffer ()) {
			CURRENT_OFFER = OFFERS.FIRST_TIME;
			ActiveOfferButton (freeOfferButton);
		} else if (IsToShowDailyOffer ()) {
			CURRENT_OFFER = OFFERS.DAILY;
			ActiveOfferButton (freeOfferButton);
		}

		if (IsToShowVideoAdOffer ()) {
			SetFlagToFirstTimeOffer();
			SaveCurrentTime (DAILY_OFFER_TIME);
			CURRENT_OFFER = OFFERS.WATCH_AD;
			ActiveOfferButton (watchAdButton);
		}
	}

	public void UnlockCharacter () {
		GameObject go = PurchaseManager.Insatnce.UnlockRandomCharacter ();
		if (go != null) {
			itemImage.sprite = go.GetComponent<PlayerInfo> ().characterImage.sprite;
			starParticleForCharacter.Stop();
			starParticleForCharacter.Play();
			SoundManager.Instance.PlaySound (SoundManager.Instance.celebrate);
			StartCoroutine (UpdateRuby ());

			ActiveUnlockCharacterButton (characterUnlockCelebrationButton);
		}
	}

	public void GiveReward () {
		Invoke ("DoCelebration", 0.25F);
	}
	
	public void DoCelebration() {
		// Pays by the offer chosen in CheckToShowOffer: 80 for first time, 25 for daily or
		// watch-ad. First time is flagged so it never returns, and daily restarts its six-hour
		// clock.
		switch (CURRENT_OFFER) {
		case OFFERS.FIRST_TIME:
			IStore.Give ("vc", 80);
			SetFlagToFirstTimeOffer();
			ActiveOfferButton (success80);
			break;
		case OFFERS.DAILY:
			IStore.Give ("vc", 25);
			SaveCurrentTime (DAILY_OFFER_TIME);
			ActiveOfferButton (success);
			break;
		case OFFERS.WATCH_AD:
			IStore.Give ("vc", 25);
			ActiveOfferButton (success);
			break;
		}

		ShowParticleEffect ();
		StartCoroutine (UpdateRuby ());
		
		// Rechecked because the reward can lift the balance to the 100 needed for an unlock.
		CheckToUnlockCharacter ();
	}

	public void ShowParticleEffect () {
		starParticle.Stop();
		starParticle.Play();
		SoundManager.Instance.PlaySound (SoundManager.Instance.celebrate);
	}

	/// <summary>
	/// t grows by half the frame time, so the label is refreshed every frame for about two seconds,
	/// which is about 120 frames at 60 fps.
	/// </summary>
	private IEnumerator UpdateRuby () {
		float t = 0;
		while (t < 1) {
			t += Time.deltaTime / 2;
			ContextMenu.Instance.UIRubyBalance.text = IStore.GetBalance ("vc").ToString ();
			yield return null;
		}
		yield return null;
	}
	

	private Boolean IsToShowFirstTimeFreeOffer () {
		// The counter advances on each check made at game over. With a limit of 3, the third such
		// check is the first that can show the offer, and only if the saved flag is still 0, which
		// is PlayerPrefs' default for a missing key.
		if (GlobalData.isInGameOver) {
			FIRST_TIME_OFFER_COUNTER++;
		}

		if (FIRST_TIME_OFFER_COUNTER >= MAX_FIRST_TIME_OFFER_COUNTER
		    && GlobalData.isInGameOver) {
			return PlayerPrefs.GetInt(FIRST_TIME_OFFER)==0 ? true : false;		
		}

		return false;
	}

	private Boolean IsToShowDailyOffer () {
		String saveOfferTime = PlayerPrefs.GetString (DAILY_OFFER_TIME);
		
		// With no saved time, the clock starts now and no offer is shown. Afterwards the offer
		// shows once 6 hours have passed; for example, a time saved at 9:00 and checked at 15:00
		// gives 6.0 hours.
		if (saveOfferTime.Equals (string.Empty)) {
			SaveCurrentTime (DAILY_OFFER_TIME);
		} else {
			DateTime lastOfferTime = GetTime(saveOfferTime);
			DateTime currentTime = DateTime.Now;
			TimeSpan ts = currentTime - lastOfferTime;
			if (ts.TotalHours >= MAX_HOURS_TO_SHOW_DAILY_OFFER) {
				return true;
			}
		}

		return false;
	}

	private Boolean IsToShowVideoAdOffer () {
		return AdExpert.Instance.IsVideoAvailable ();
	}

	private DateTime GetTime (String timeString) {
		// Reads the six underscore-separated integers written by SaveCurrentTime, in the order
		// year, month, day, hour, minute, second; the values are not zero-padded.
		String[] time = timeString.Split(new char[]{'_'});
		return new DateTime (int.Parse(time[0]), int.Parse(time[1]), int.Parse(time[2]), int.Parse(time[3]), int.Parse(time[4]), int.Parse(time[5]));
	}

	private void SetFlagToFB (string key) {
		PlayerPrefs.SetInt (key, 1);
	}
	
	private void SetFlagToFirstTimeOffer () {
		PlayerPrefs.SetInt (FIRST_TIME_OFFER, 1);
	}

	private void SaveCurrentTime (string key) {
		String dateString = DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second;
		PlayerPrefs.SetString (key, dateString);
	}


	public void ActiveOfferButton (GameObject button) {
		// Hides all four offer and success objects before showing the given one, so at most one is
		// visible; null hides them all.
		watchAdButton.SetActive (false);
		freeOfferButton.SetActive (false);
		success.SetActive (false);
		success80.SetActive (false);
		if (button != null) {
			button.SetActive (true);
		}
	}

	public void ActiveUnlockCharacterButton (GameObject button) {
		characterOfferButton.SetActive (false);
		characterUnlockCelebrationButton.SetActive (false);
		if (button != null) {
			button.SetActive (true);
		}
	}
}
