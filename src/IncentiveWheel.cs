/*
 * Runs the paid fortune wheel. RotateWheel takes 100 rubies and spins the Rigidbody2D with a
 * random impulse. Update waits for the wheel to settle, and the next OnTriggerStay2D then reads
 * the IncentiveWheelPart this object overlaps, flashes it and pays its value through
 * OpenResultPanel. Each part passed during the spin gives this object a small rotation kick, which
 * Update eases back to zero. RotateAgain closes the result panel before spinning again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Soomla.Store;
using System;
using com.ralvetro.services.Analytics;

public class IncentiveWheel : MonoBehaviour {
	
	public static IncentiveWheel Instance;

	//UI elements
	public GameObject holder;
	public GameObject spinButton;
	public GameObject insufficientMessage;
	public ParticleSystem ps;
	public Rigidbody2D rb;
	public Image UIResultPanel;
	public Text UIResultValue;
	public Text UIBalance;
	public GameObject UIResult;
	public Animator notEnoughCurrencyEffect;

	public Color selectedColor;

	//global variables
	private GameObject lastCollidedPart;
	private float timeToCheckWheel;
	private int currentBalance;
	private int updatedBalance = 0;
	private Boolean isToUpdateBalance = false;
	private Boolean isOpenPopUP;
	private Boolean isToCheckWheel;
	private Boolean isStartedRotating;

	private Vector3 holderPos;
	private Vector3 messagePos;
	
	void Awake (){
		if (Instance == null) {
			Instance = this;
		}
	}
	
	void Start () {
		// The positions saved here are where the holder and the message return to after being
		// moved away.
		holderPos = holder.transform.localPosition;
		messagePos = insufficientMessage.transform.localPosition;
	}

	public void RotateAgain () {
		if (IStore.GetBalance ("vc") >= 100) {
			CloseResultPanel (delegate(Boolean isClosed) {
				RotateWheel ();
			});
		} else {
			NotEnoughCurrency();
		}
	}
	
	public void RotateWheel () {
		// The balance is checked again because RotateAgain's check ran before the panel finished
		// closing. A spin already in progress also falls to the else branch.
		if (!isStartedRotating && IStore.GetBalance ("vc") >= 100) {
			AnalyticsService.Report("Fortune_Wheel_Played");
			IStore.Take ("vc", 100);
			SoundManager.Instance.PlaySound (SoundManager.Instance.wheelRotation);
			timeToCheckWheel = 0;
			isStartedRotating = true;
			isToCheckWheel = false;
			// Random.Range with ints excludes the upper bound, so the impulse is 45 to 54. The
			// negative sign turns the wheel clockwise.
			rb.AddTorque(-UnityEngine.Random.Range(45, 55), ForceMode2D.Impulse);
			// The holder slides down out of view during the spin, and OpenResultPanel moves it
			// back to its saved position.
			TransformService.Move (holder.transform, new Vector3(0, -1000, 0), 0.3F, null);
		} else {
			NotEnoughCurrency();
		}
	}

	private void NotEnoughCurrency () {
		SoundManager.Instance.PlaySound (SoundManager.Instance.notEnoughRuby);
		notEnoughCurrencyEffect.SetTrigger ("isTrigger");
		StartCoroutine (ShowInsufficientMessage ());
	}

	private IEnumerator ShowInsufficientMessage () {
		StartCoroutine(Actions._Move(spinButton, new Vector2(-25, spinButton.transform.localPosition.y), 0.2F));
		yield return PV.P2;
		StartCoroutine(Actions._Move(spinButton, new Vector2(600, spinButton.transform.localPosition.y), 0.2F));
		StartCoroutine(Actions._Move(insufficientMessage, new Vector2(25, insufficientMessage.transform.localPosition.y), 0.2F));
		yield return PV.P2;
		StartCoroutine(Actions._Move(insufficientMessage, new Vector2(0, insufficientMessage.transform.localPosition.y), 0.2F));
		yield return PV.S1P5;
		StartCoroutine(Actions._Move(insufficientMessage, messagePos, 0.2F));
		yield return PV.P2;
		StartCoroutine(Actions._Move(spinButton, new Vector2(0, spinButton.transform.localPosition.y), 0.2F));
		StartCoroutine(Actions._Move(insufficientMessage, messagePos, 0.2F));
	}

	public void UpdateBalance () {
		UIBalance.text = IStore.GetBalance ("vc").ToString ();
	}

	void Update () {
		if (isStartedRotating) {
			timeToCheckWheel += Time.deltaTime;
			// The wheel counts as settled once at least one second has passed since the spin began
			// and the angular speed is 2 degrees per second or less.
			if (timeToCheckWheel >= 1 && Mathf.Abs (rb.angularVelocity) <= 2) {
				isToCheckWheel = true;
			}
		}
		
		// Eases this object's rotation back to zero each frame. At 60 fps it closes about a sixth
		// of the remaining angle per frame, which undoes the 10-degree kick from OnTriggerEnter2D.
		this.gameObject.transform.localRotation = Quaternion.Slerp(this.gameObject.transform.localRotation, Quaternion.Euler (Vector3.zero), Time.deltaTime / 0.1F);

		UpdateBalance ();
	}
	
	void OnTriggerStay2D (Collider2D colliderInfo) {
		// Both flags are cleared before the part is read, so one settled spin pays at most once. A
		// collider without an IncentiveWheelPart ends the spin with no payout.
		if (isToCheckWheel) {
			isStartedRotating = false;
			isToCheckWheel = false;
			IncentiveWheelPart part = colliderInfo.gameObject.GetComponent<IncentiveWheelPart>();
			if (part != null) {
				StartCoroutine (_ChangeColors(part));
			}
		}
	}
	
	void OnTriggerEnter2D (Collider2D colliderInfo) {
		if (colliderInfo.gameObject.layer == Layer.WHEEL) {
			if (isStartedRotating) {
				if (lastCollidedPart != colliderInfo.gameObject) {
					lastCollidedPart = colliderInfo.gameObject;
					TransformService.Rotate(this.transform, Quaternion.Euler(new Vector3(0, 0, 10)), 0.1F);

					SoundManager.Instance.PlaySound (SoundManager.Instance.wheelRotationHook);
				}
			}
		}
	}

	private IEnumerator _ChangeColors (IncentiveWheelPart part) {
		SoundManager.Instance.PlaySound (SoundManager.Instance.wheelStopRotation);
		StartCoroutine (Actions._ChangeColor (part.sprite.gameObject, selectedColor, 0.2F));
		yield return PV.P2;
		StartCoroutine (Actions._ChangeColor (part.sprite.gameObject, part.color, 0.2F));
		yield return PV.P2;
		StartCoroutine (Actions._ChangeColor (part.sprite.gameObject, selectedColor, 0.2F));
		yield return PV.P2;
		StartCoroutine (Actions._ChangeColor (part.sprite.gameObject, part.color, 0.2F));
		yield return PV.P2;
		StartCoroutine (Actions._ChangeColor (part.sprite.gameObject, selectedColor, 0.2F));
		yield return PV.P2;
		StartCoroutine (Actions._ChangeColor (part.sprite.gameObject, part.color, 0.2F));
		yield return PV.P2;

		isToUpdateBalance = true;

		// The part's float value is cast to int, so a fractional value is truncated; for example,
		// 25.9 pays 25.
		OpenResultPanel ((int)part.value);
	}

	private void OpenResultPanel (int value) {
		IStore.Give ("vc", value);

		ps.Stop ();
		ps.Play ();
		isOpenPopUP = true;
		SoundManager.Instance.PlaySound (SoundManager.Instance.wheelRotationFinish);
		UIResultPanel.gameObject.SetActive (true);
		TransformService.Fade (UIResultPanel, 0.9F, 0.3F);
		TransformService.Zoom (UIResult.transform, PV.V_1_1_1, 0.3F);
		UIResultValue.text = value.ToString();
		TransformService.Move(holder.transform, holderPos, 0.3F, null);

		AnalyticsService.ReportFortuneWheelWon (value);
	}

	private void CloseResultPanel (Action<Boolean> isClosed) {
		isOpenPopUP = false;
		TransformService.Fade (ps, 0, 0.2F, delegate(bool obj) {
			ps.Stop ();
		});
		TransformService.Fade (UIResultPanel, 0, 0.3F);
		// The callback runs only when the zoom-out finishes, so RotateAgain spins after the panel
		// is hidden.
		TransformService.Zoom (UIResult.transform, Vector3.zero, 0.3F, delegate (bool obj) {
			UIResultPanel.gameObject.SetActive (false);
			isClosed.Invoke (true);
		});
	}
}
