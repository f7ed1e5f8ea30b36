/*
 * Shows a "what's new" panel once per app identifier and version pair, using a PlayerPrefs flag.
 * While the panel is open, the Facebook button is hidden and isOpen is true, which Navigation
 * checks on Escape.
 */
using System.Collections;
using UnityEngine;

public class NewUpdateInfo : MonoBehaviour 
{
	public static NewUpdateInfo Instance;
	public static bool isOpen;
	public string BUNDLE_VERSION;
	public GameObject UpdateInfo;
	public GameObject UpdatePanel;

	void Awake ()
	{
		if(Instance == null)
		{
			Instance = this;
		}
		UpdateInfo.SetActive(false);
		// Overwrites any value set in the Inspector; this runs in Awake, so it is ready before
		// Start uses it.
		BUNDLE_VERSION = Application.bundleIdentifier + "-" +  Application.version;
	}

	void Start ()
	{
		if(IsNewUpdate())
		{
			Invoke("ShowUpdateInfo", 0.2f);
		}
	}

	public void ShowUpdateInfo ()
	{
		isOpen = true;
		FBActionHandler.Instance.fbButton.SetActive(false);
		UpdateInfo.SetActive(true);		
	}

	public void CloseUpdateInfo ()
	{ 
		StartCoroutine(Actions._ZoomTo(UpdatePanel, PV.V_0_0_0, 0.25f));
		StartCoroutine(_CloseAll(0.25f));
		// Cleared at once, even though the panel stays active until _CloseAll finishes.
		isOpen = false;
	}

	IEnumerator _CloseAll(float duration)
	{
		float t = 0.0f;
		while(t < 1.0f)
		{
			// At 60 fps with duration 0.25, this takes about 15 frames.
			t += Time.deltaTime / duration; 
			yield return null;
		}
		UpdateInfo.SetActive(false);		
		FBActionHandler.Instance.fbButton.SetActive(true);
	}

	public bool IsNewUpdate ()
	{
		// Has a side effect: the flag is set on the first call, so any later call for the same
		// version returns false.
		if(PlayerPrefs.GetInt(BUNDLE_VERSION) == 0)
		{
			PlayerPrefs.SetInt(BUNDLE_VERSION, 1);
			return true;
		}
		return false;
	}
}
