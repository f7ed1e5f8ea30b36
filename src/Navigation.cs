/*
 * Handles scene changes and the back key. Load coroutines fade a full-screen panel in, wait, then
 * load a scene asynchronously. The sceneLoaded callback clears the loading flag and fades the
 * panel back out. Update drives the fade and, on Escape, closes the topmost open overlay, checked
 * in a fixed order. With none open, it falls back to pausing, cancelling the tutorial, closing
 * settings, or Back. LEVEL values are cast directly to build indices, so GAMEPLAY is build index
 * 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using com.ralvetro.services.PushNotificationService;

public class Navigation : MonoBehaviour 
{
	public enum LEVEL
	{
		GAMEPLAY,
		MORE,
		LANGUAGE,
		STAT,
        PURCHASE,
        FORTUNE_WHEEL
	}
	public static Navigation Instance;
	public Image loadingPanel;
	/// <summary>
	/// Starts opaque with fadeDir -1, so each scene fades in over 1 / 0.8 = 1.25 s.
	/// </summary>
	float alpha = 1f;
	int fadeDir = -1;
	/// <summary>
	/// Blocks overlapping loads until OnSceneLoaded resets it.
	/// </summary>
	bool isInLoading;
	public float fadeSpeed = 0.8f;

	void Awake ()
	{
		if(Instance == null)
		{
			Instance = this;
		}
	}

	public void LoadLevel(string levelName)
	{
		StartCoroutine(Load(levelName));
	}
	
	public void LoadLevel(LEVEL levelNo)
	{
        StartCoroutine(Load((int)levelNo));
	}
	
	public void LoadLevelWithWait(LEVEL levelNo, float duration)
	{
        StartCoroutine(Load((int)levelNo, duration));
	}

	void Update ()
	{
		UpdateWork();
	}

	void UpdateWork ()
	{
		alpha += fadeDir * fadeSpeed * Time.deltaTime;	
		alpha = Mathf.Clamp01(alpha);	
		loadingPanel.color = new Color(loadingPanel.color.r, loadingPanel.color.g, loadingPanel.color.b, alpha);

        if (Input.GetKeyUp(KeyCode.Escape))
        {
			// The order of checks sets priority: earlier overlays are closed before later ones are
			// considered.
			if(PushNotification.Instance != null && PushNotification.isNotificationPopUpOpen)
			{
				PushNotification.Instance.HideNotification();
			}
            else if (NewUpdateInfo.isOpen)
			{
				NewUpdateInfo.Instance.CloseUpdateInfo();
			}
			else if(FBActionHandler.isFbOpen)
			{
				FBActionHandler.Instance.ToggleFBBar(FBActionHandler.Instance.fbButton.transform);	
			}
			else if (UnityApp.HouseAd.FeaturedAdUi.isOpen())
			{
				UnityApp.HouseAd.FeaturedAdUi.Close();
			}
            else if(GlobalData.isInPopUp)
            {
                Notification.Instance.ClosePopUp();
            }
            else if(GlobalData.isInGamePlay && !GlobalData.isInTutorial && !GlobalData.isInPause)
            {
               Manage.Instance.DoPause();
            }
            else if(GlobalData.isInTutorial)
            {
                Instance.CancleTutorial();
            }
            else if(Settings.isSetting && SceneManager.GetActiveScene().buildIndex == 0)
            {
                Settings.Instance.CloseSetting();
            }
            else
            {
                Back();
            }
		}	
	}

    public void CancleTutorial()
    {
        Ball.Instance.isAvailableToTap = false;
        GlobalData.isInGamePlay = false;
        LoadLevel(LEVEL.GAMEPLAY);
    }

    public void Back()
    {
        // Build index 0 asks to quit through a localized popup; any other scene returns to index
        // 0.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.exit)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.quit_game)), Notification.TYPE.EXIT);
        }   
        else
        {
            GlobalData.isInGameOver = false;
            LoadLevel(LEVEL.GAMEPLAY);
        }
    }

	void OnApplicationPause ()
	{
        if(GlobalData.isInGamePlay)
        {
            Manage.Instance.DoPause();
        }
	}

    IEnumerator Load(string levelName)
    {
		if(!isInLoading)
		{
			isInLoading = true;
	        // BeginFade(2) fades the panel in at 1.6 alpha/s and returns 0.8 s. That takes alpha 0
	        // → 1 (1.28, clamped) before the load begins.
	        yield return new WaitForSeconds(BeginFade(2));
	        SceneManager.LoadSceneAsync(levelName);
		}
    }

    IEnumerator Load(int levelNo)
    {
		if(!isInLoading)
		{
			isInLoading = true;
	        yield return new WaitForSeconds(BeginFade(2));
	        SceneManager.LoadSceneAsync(levelNo);
		}
    }

    IEnumerator Load(int levelNo, float duration)
    {
		if(!isInLoading)
		{
			isInLoading = true;
	        yield return new WaitForSeconds(duration);
	        yield return new WaitForSeconds(BeginFade(2));
	        SceneManager.LoadSceneAsync(levelNo);
		}
    }

	/// <summary>
	/// Returns fadeSpeed as a wait time, and the callers use it that way.
	/// </summary>
	public float BeginFade(int direction)
    {
		fadeDir = direction;
        return fadeSpeed;
	}

	void OnEnable()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	void OnDisable()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		isInLoading = false;
		BeginFade(-1);
	}

    public void ReturnToMenu()
    {
        LoadLevelWithWait(LEVEL.GAMEPLAY, 0.25f);
    }
}
