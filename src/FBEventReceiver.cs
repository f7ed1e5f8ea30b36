/*
 * Reacts to the FB_EVENTS raised through FBActionHandler's static event. It reports analytics,
 * adjusts the "vc" balance, toggles the connect panel and shows a localized network error popup on
 * failures. It also shows the Facebook button only in the scene with build index 0. It subscribes
 * on enable and unsubscribes on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using com.ralvetro.services.Analytics;

public class FBEventReceiver : MonoBehaviour
{
     #region UNITY MONO
    private void OnEnable()
    {
        // The event is static, so without the unsubscribe in OnDisable, a disabled or destroyed
        // receiver would still be called.
        FBActionHandler.fbEventHandler += FBEventReceived;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        FBActionHandler.fbEventHandler -= FBEventReceived;
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    #endregion

    private void FBEventReceived(FB_EVENTS events)
    {
        switch (events)
        {
            case FB_EVENTS.LOGIN_SUCCESS:
				AnalyticsService.Report("Facebook_Logged_In");
				// A successful login reloads the score and friend rows and reads pending gift
				// requests.
				FBActionHandler.Instance.LoadScore();
				FBActionHandler.Instance.GetRequests();
				FBActionHandler.Instance.connect.SetActive(false);
                break;
            case FB_EVENTS.LOGIN_FAILED:
                FBActionHandler.Instance.connect.SetActive(true);
                // A failed login and a logout both show the connect panel and hide the existing
                // rows.
                FBActionHandler.Instance.DeleteInfo();
                break;
			case FB_EVENTS.LOGOUT:
				FBActionHandler.Instance.connect.SetActive(true);
				FBActionHandler.Instance.DeleteInfo();
				break;
            case FB_EVENTS.GIFT_SEND_SUCCESS:
                // The 25 taken here matches the balance DataFB requires before sending a gift; it
                // is deducted only once the send succeeds.
                IStore.Take("vc", 25);
                AnalyticsService.Report("Facebook_Gift_Given");
                break;
            case FB_EVENTS.GIFT_SEND_FAILED:
				ErrorPopup();
                break;
            case FB_EVENTS.CHALLENGE_SUCCESS:
				AnalyticsService.Report("Facebook_Challenged");
                break;
            case FB_EVENTS.CHALLENGE_FAILED:
                ErrorPopup();
				break;
            case FB_EVENTS.FRIEND_SCORE_SUCCESS:
                FBActionHandler.Instance.connect.SetActive(false);
                break;
            case FB_EVENTS.FRIEND_SCORE_FAILED:
                // These events need no action here.
                break;
            case FB_EVENTS.FRIEND_LIST_SUCCESS:
                break;
            case FB_EVENTS.FRIEND_LIST_FAILED:
                break;
            case FB_EVENTS.SCORE_SEND_SUCCESS:
                break;
            case FB_EVENTS.SCORE_SEND_FAILED:
                break;
            case FB_EVENTS.CONNECTION_FAILURE:
				ErrorPopup();
                break;
            case FB_EVENTS.SHARE_SUCCESS:
				AnalyticsService.Report("Facebook_Score_Shared");
                break;
            case FB_EVENTS.SHARE_FAILED:
				ErrorPopup();
                break;
            case FB_EVENTS.INVITE_SUCCESS:
				AnalyticsService.Report("Facebook_Invited");
                break;
            case FB_EVENTS.INVITE_FAILED:
				ErrorPopup();
                break;
            case FB_EVENTS.GIFT_RECEIVE_SUCCESS:
				// Each received gift adds 25 under "vc".
				IStore.Give("vc",25);
                break;

        }
    }

	private void ErrorPopup(){
		Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)),
											Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_connection_to_the_network)),
											Notification.TYPE.ERROR);
	}


    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Uses the active scene's build index, so the button shows only in the first scene of the
        // build.
        FBActionHandler.Instance.fbButton.SetActive(SceneManager.GetActiveScene().buildIndex == 0);
    }

}
