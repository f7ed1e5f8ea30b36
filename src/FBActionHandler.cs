/*
 * Drives the Facebook side of the game's UI as a persistent singleton. It forwards login, gifts,
 * invites, challenges and scores to FBManager, and raises FB_EVENTS through a static event that
 * receivers such as FBEventReceiver handle. LoadScore nulls FBManager's score and friend lists and
 * requests both, and a coroutine waits until both are set. LoadScorePanel then builds one row per
 * score and LoadFriends appends friends who have no score; userCount, userRank and scorePresent
 * are shared by those two builders and the scroll positioning. Pending app requests are read,
 * deleted and shown as gift notifications, and profile pictures are cached in spriteList by user
 * ID.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using FBIntegration;

public class FBActionHandler : MonoBehaviour
{
    //instance of this class.
    public static FBActionHandler Instance;

    /// <summary>
    /// 1-based rank of the player's own row. LoadScorePanel sets it when a row's ID matches
    /// FBManager's ID; if no row matches, it keeps its old value, or 0.
    /// </summary>
    private int userRank;
    /// <summary>
    /// Score held between PublishPermission and PublishAuthCallBack, so it can still be sent after
    /// the permission login returns.
    /// </summary>
    private int myScore;
    /// <summary>
    /// Rows built so far by LoadScorePanel and LoadFriends. Each new row's rank text is this count
    /// after incrementing.
    /// </summary>
    private int userCount;
    private int friendLoadedCount;
    public GameObject FBScrollRow;
    public GameObject FBScrollViewList;
    public GameObject friendList;
    public GameObject connect;
    public GameObject backDrop;
    public GameObject fbButton;
    public ScrollRect friendListScrollRect;

    /// <summary>
    /// Closed position of the friend panel, captured in Start before any toggling moves it;
    /// ToggleFBBar slides back to it.
    /// </summary>
    private Vector3 initPos;

    public Sprite profileBar;
    public Sprite userProfileBar;

    /// <summary>
    /// User IDs that already have a row in the current build. LoadScorePanel clears it, and
    /// LoadFriends skips any ID in it so scored players are not listed twice.
    /// </summary>
    Dictionary<string, bool> scorePresent = new Dictionary<string, bool>();
    /// <summary>
    /// Profile picture cache keyed by user ID. It is not cleared here, so rebuilt rows reuse
    /// pictures instead of fetching them again.
    /// </summary>
    public Dictionary<string, Sprite> spriteList = new Dictionary<string, Sprite>();

    /// <summary>
    /// True while the friend panel is slid open; only ToggleFBBar sets it.
    /// </summary>
    public static bool isFbOpen = false;

    /// <summary>
    /// Event handler. _events gives you the event that is fired from the native code.
    /// </summary>
    public delegate void FBEventHandler(FB_EVENTS events);
    public static event FBEventHandler fbEventHandler;


    public bool IsLoggedIn
    {
        get
        {
            return FBManager.Instance.IsLoggedIn;
        }
    }
    public int UserCount
    {
        get
        {
            return userCount;
        }
    }
    /// <summary>
    /// Call this method to fire an FB Event. This will automatically be caught by the event receiver and handled accordingly.
    /// </summary>
    /// <param name="Events">The event you want to fire from the native code</param>
    public static void FireFBEvent(FB_EVENTS events)
    {
        // With no subscribers the event is null, so firing it unchecked would throw.
        if (fbEventHandler != null)
            fbEventHandler(events);
    }

    // Use this for initialization
    void Start()
    {
            initPos = friendList.GetComponent<RectTransform>().anchoredPosition;

    }

    //sets the instance of the class.
    void Awake()
    {
        // Only the first instance survives: it persists across scene loads and initialises the
        // Facebook SDK once. Any later copy, for example from reloading the scene that holds it,
        // destroys its own GameObject.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
            FBManager.Instance.InitFB("YOUR_FACEBOOK_APP_ID");
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Moves GameObject to a given position from its initial position in a given time frame
    /// </summary>
    /// <param name="go">Gameobject</param>
    /// <param name="position">Vector3 final position</param>
    /// <param name="duration">duration</param>
    public static IEnumerator MoveTo(GameObject go, Vector3 position, float duration)
    {
        Vector3 startPosition = go.GetComponent<RectTransform>().anchoredPosition;
        float t = 0;
        // t grows by deltaTime/duration each frame, so 0.3 seconds at 60 fps takes about 18
        // frames. Lerp clamps t, so the last step lands exactly on position even when t passes 1.
        // The z of position is lost because anchoredPosition is two-dimensional.
        while (t < 1)
        {
            t += Time.deltaTime / duration;
            go.GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp(startPosition, position, t);
            yield return null;
        }
    }

    /// <summary>
    /// Function to toggle fb bar start and end position
    /// </summary>
    /// <param name="fbButton">The button for the scroll slider</param>
    public void ToggleFBBar(Transform fbButton)
    {
        Vector2 friendPos = friendList.GetComponent<RectTransform>().anchoredPosition;
        // An x over 600 counts as closed: the list is recentred on the player's row and the panel
        // slides to x = -100. An x from -100 to 600 counts as open, and the panel slides back to
        // initPos. Below -100 nothing happens.
        if (friendPos.x > 600)
        {
            RepositionFriendList();
            backDrop.SetActive(true);
            isFbOpen = true;

            fbButton.GetComponent<Animator>().SetTrigger("isTrigger");
            // Children 0 and 1 of the button are swapped, so only one of them shows for each
            // state.
            fbButton.GetChild(0).gameObject.SetActive(false);
            fbButton.GetChild(1).gameObject.SetActive(true);
            StartCoroutine(MoveTo(friendList, new Vector3(-100, initPos.y, 0), 0.3f));
        }
        else if (friendList.GetComponent<RectTransform>().anchoredPosition.x >= -100)
        {
            backDrop.SetActive(false);
            isFbOpen = false;

            fbButton.GetComponent<Animator>().SetTrigger("isTrigger");
            fbButton.GetChild(0).gameObject.SetActive(true);
            fbButton.GetChild(1).gameObject.SetActive(false);
            StartCoroutine(MoveTo(friendList, initPos, 0.3f));
        }
    }

    /// <summary>
    /// Calls fetch contacts and invite users in sequence 
    /// </summary>
    public void GetFriends()
    {
        FBManager.Instance.GetFriends();
        // GetInvitableFriends is static and stores its result in FBManager.invitableFriendList.
        GetInvitableFriends();
    }

    /// <summary>
    /// Calls facebook Request API for getting notification for gift
    /// </summary>
    public void GetRequests()
    {
        FB.API("/me/apprequests?fields=data,from,to,id,object", HttpMethod.GET, RequestResponse);
    }

    /// <summary>
    /// Checks the network connection.
    /// </summary>
    public void CheckFBConnection()
    {
        FBManager.Instance.CheckNetConnection();
    }

    /// <summary>
    /// Gets the notification (the data present in Request) and animates the proper notification
    /// </summary>
    /// <param name="result">FacebookDelegate for Facebook Request API</param>
    public void RequestResponse(IGraphResult result)
    {
        // On an error nothing is shown, and the requests stay on the server for the next call.
        if (result.Error != null)
        {
            return;
        }
        // Each request in "data" must carry "from" and "to" objects with "name" and "id"; a
        // missing key throws KeyNotFoundException.
        Dictionary<string, object> dict = Util.DeserializeJSONRequest(result.RawResult);
        List<object> dataList = dict["data"] as List<object>;

        for (int i = 0; i < dataList.Count; i++)
        {
            Dictionary<string, object> singleData = dataList[i] as Dictionary<string, object>;
            Dictionary<string, object> fromDetails = singleData["from"] as Dictionary<string, object>;
            Dictionary<string, object> toDetails = singleData["to"] as Dictionary<string, object>;

            string fromName = fromDetails["name"] as string;
            string fromID = fromDetails["id"] as string;

            string requestID = singleData["id"] as string;
            string toName = toDetails["name"] as string;
            string toID = toDetails["id"] as string;

            // Each request is fetched again with its object field. The locals above are declared
            // inside the loop, so every callback keeps its own request's values.
            FB.API(requestID + "?fields=object,from", HttpMethod.GET, delegate (IGraphResult graphResult)
            {
                if (graphResult.ResultDictionary.ContainsKey("object"))
                {
                    var obValue = graphResult.ResultDictionary["object"] as Dictionary<string, object>;
                    // Only requests whose object has a "type" are treated as gifts. The request is
                    // deleted before the picture is fetched, so a gift is shown once even if the
                    // picture call fails. Requests without an object are deleted silently, and an
                    // object without "type" is left alone.
                    if (obValue.ContainsKey("type"))         //Gift Notification
                    {
                        int starCount = 25;

                        if (obValue["id"].ToString().Equals("YOUR_GIFT_OBJECT_ID"))
                        {
                            starCount = 25;
                        }
                        FB.API(requestID, HttpMethod.DELETE, delegate (IGraphResult myGraphresult)
                        {
                            FB.API(Util.GetPictureURL(fromID, 128, 128), HttpMethod.GET,
                            pictureResult =>
                            {
                                // The request is already deleted, so the gift shows even without
                                // the picture.
                                if (pictureResult.Error != null)
                                {
                                    GiftNotification.Instance.ShowGiftNotif(fromName, null, starCount);
                                    return;
                                }
                                // The sprite uses a 128 by 128 rect matching the requested picture
                                // size, with its pivot at the bottom left.
                                var profilePic = Sprite.Create(pictureResult.Texture, new Rect(0, 0, 128, 128), new Vector2());
                            GiftNotification.Instance.ShowGiftNotif(fromName, profilePic, starCount);
                            });
                        });
                    }
                }
                else
                    FB.API(requestID, HttpMethod.DELETE, delegate (IGraphResult myGraphresult)
                    {
                    });
            });

        }
    }

    /// <summary>
    /// Calls the facebook graph API for /me/invitable_friends
    /// </summary>
    public static void GetInvitableFriends()
    {
        FB.API("/me/invitable_friends?fields=id,first_name", HttpMethod.GET, GetInvitableFriendsCallback);
    }

    /// <summary>
    /// Collects the invitable friends and stores them in a list
    /// </summary>
    /// <param name="result"></param>
    static void GetInvitableFriendsCallback(IGraphResult result)
    {
        if (result.Error != null)
        {
            return;
        }

        object rawData;
        // Without a "data" key, the previous list in FBManager is kept.
        if (result.ResultDictionary.TryGetValue("data", out rawData))
        {
            FBManager.Instance.invitableFriendList = (List<object>)rawData;
        }
    }

    /// <summary>
    /// Calls the FacebookManager to log in to Facebook
    /// </summary>
    public void FBLogin() 
    {
        // The connect panel is hidden at once. FBEventReceiver shows it again on LOGIN_FAILED or
        // LOGOUT.
        connect.SetActive (false);
		PlayerPrefs.SetInt("FBLoginPressed", 1);
        FBManager.Instance.LogInFB();
    }

    public void FBLogout() {
		// FBManager's login flag is cleared here. The LOGOUT event then lets receivers show the
		// connect panel and hide the rows.
		FB.LogOut();
		FBManager.Instance.IsLoggedIn = false;
		FireFBEvent(FB_EVENTS.LOGOUT);
	}

    /// <summary>
    /// Checks whether a package is installed on Android
    /// </summary>
    /// <param name="package">Package name of the application in to check</param>
	private bool checkPackageAppIsPresent(string package)
	{
		
		// Reaches the current Unity activity's PackageManager through JNI, so this only works on
		// an Android player. It scans the installed packages and returns on the first exact name
		// match.
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		
		var pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		
		var installed = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);
		int count = installed.Call<int>("size");
		for (int i = 0; i < count; i++)
		{        
			AndroidJavaObject data = installed.Call<AndroidJavaObject>("get", i);
			string packageName = data.Get<string>("packageName");
			if (packageName.CompareTo(package) == 0){
				return true;  
			}
		}
		return false;
	}

    /// <summary>
    /// Redirects to facebook account of the app
    /// </summary>
	public void FBLike()
	{
		// Opens the page in the installed app when the package is present, otherwise in a browser.
		if (checkPackageAppIsPresent("com.facebook.katana")) {
			Application.OpenURL("fb://page/YOUR_FACEBOOK_PAGE_ID");
		} else {
			Application.OpenURL("https://www.facebook.com/examplestudio");
		}        
    }

    /// <summary>
    /// Calls the FacebookManager to Score on the profile of the user
    /// </summary>
    public void ShareHighScoreOnFB()
    {
        // The high score is read from PlayerPrefs "key_hs", or 0 if it was never saved. The
        // success callback does nothing.
        FBManager.Instance.ShareScoreOnFB((success) =>
        {
            if (success)
            {
			}
        }, PlayerPrefs.GetInt("key_hs"));

    }

    /// <summary>
    /// Calls the FacebookManager to Score on the profile of the user
    /// </summary>
    public void ShareScoreOnFB(int score)
    {
        // Same as ShareHighScoreOnFB, but with a score given by the caller.
        FBManager.Instance.ShareScoreOnFB((success) =>
        {
            if (success)
            {
            }

        }, score);
    }

    /// <summary>
    /// Invite users to the application
    /// </summary>
    public void Invite()
    {
        FBManager.Instance.InviteAppUsers();
    }

    public void InviteAppUsers()
    {
        FBManager.Instance.InviteAppUsers();
    }

    /// <summary>
    /// Gets the score from the facebook
    /// </summary>
    public void LoadScore() {
		// Nulling both lists lets WaitForLoadScorePanel wait until fresh scores and friends arrive.
		FBManager.Instance.scoresList = null;
		FBManager.Instance.friendList = null;
		// FBManager.Instance.ID is what LoadScorePanel compares rows against to find the player's
		// own row.
		FBManager.Instance.FetchUserID();
		FBManager.Instance.QueryScores();
        GetFriends();
        StartCoroutine(WaitForLoadScorePanel());
    }

    public void SendScore(int score)
    {
		PublishPermission (score);
    }

    IEnumerator WaitForLoadScorePanel()
    {
        // Polls once a frame until both lists are set. LoadScorePanel must run first because it
        // destroys the old rows and clears scorePresent and userCount. LoadFriends then adds only
        // friends without a score and numbers them after the scored rows.
        while (FBManager.Instance.scoresList == null || FBManager.Instance.friendList == null)
        {
            yield return null;
        }

        LoadScorePanel();
        LoadFriends();
    }
    public bool isFightAvailable()
    {
        // userRank 1 is the top of the scores list, so this is true only when someone is ranked
        // above the player.
        return FB.IsLoggedIn && userRank > 1;
    }

    public void DeleteInfo()
    {
        // Rows are only deactivated here, not destroyed; LoadScorePanel destroys them on the next
        // load.
        for (int i = 0; i < FBScrollViewList.transform.childCount; i++)
        {
            FBScrollViewList.transform.GetChild(i).gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Localizes the score to the desired user language
    /// </summary>
    public void UpdateScoreLocalization()
    {
        connect.transform.GetChild(0).GetComponent<Text>().text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.connect));

        for (int i = 0; i < FBScrollViewList.transform.childCount; i++)
        {
            DataFB fbData = FBScrollViewList.transform.GetChild(i).GetComponent<DataFB>();
            // Rows whose score text is empty, from a zero score or a friend without a score, stay
            // empty.
            if (fbData.scoreText.text != string.Empty)
            {
                fbData.scoreText.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.score))
                                             + "    " + fbData.score;
            }
            // The player's own row shows the localized "you" instead of a name.
            if (fbData.ID == FBManager.Instance.ID)
            {
                fbData.userName.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.you));
            }
        }
    }

    public void RepositionFriendList()
    {
        // Centres the scroll content on the player's row, at 492 units (2 × 246) per rank step.
        // With 6 rows and userRank 2: (6 - 1) / 2.5 = 2, and (2 - 1) × 492 = 492.
        float userCountF = (userCount - 1) / 2.5f;
        float slidesTo = ((userCountF - (userRank - 1)) * 246 * 2);
        FBScrollViewList.transform.localPosition = new Vector3(slidesTo, FBScrollViewList.transform.localPosition.y, 0);
    }

    public void LoadFriends()
    {
        foreach (var friend in FBManager.Instance.friendList)
        {
            Dictionary<string, object> playerDetails = (Dictionary<string, object>)friend;

            string userScore = "0";
            string userName = string.Empty;
            string userID = string.Empty;

            userName = playerDetails["name"].ToString();
            userID = playerDetails["id"].ToString();

            // Friends already listed from the scores list, or earlier in this list, are skipped.
            if (scorePresent.ContainsKey(userID))
            {
                continue;
            }

            scorePresent[userID] = true;
            // Friends are numbered after the scored rows: with 4 scores, the first new friend gets
            // rank 5.
            userCount++;

            GameObject UserScores = Instantiate(FBScrollRow);
            UserScores.transform.SetParent(FBScrollViewList.transform);
            UserScores.transform.localScale = Vector3.one;
            UserScores.transform.localRotation = Quaternion.identity;
            UserScores.transform.localPosition = Vector3.zero;
            UserScores.transform.GetChild(0).GetComponent<Image>().sprite = profileBar;
            DataFB data = UserScores.GetComponent<DataFB>();

            data.userName.text = userName;
            data.rank.text = userCount.ToString();
            data.scoreText.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.score))
                                            + "    " + userScore;
            data.scoreText.text = string.Empty;
            // A friend without a score gets "0" as the stored score, and the score text stays
            // empty.
            data.ID = userID;
            data.score = userScore;
            Image UserAvatar = data.userPic;

            float userCountF = (userCount - 1) / 2.5f;
            float slidesTo = ((userCountF - (userRank - 1)) * 246 * 2);
            // Movement is unrestricted while the content is moved below, and MakeElastic restores
            // elastic movement 0.1 seconds later. Each friend recomputes the position with the
            // grown userCount.
            friendListScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
            Invoke("MakeElastic", 0.1f);
            FBScrollViewList.transform.localPosition = new Vector3(slidesTo, FBScrollViewList.transform.localPosition.y, 0);

            // Pictures are fetched only for IDs not yet cached. The callback captures this row's
            // Image.
            if (spriteList.ContainsKey(userID) == false)
            {
                FB.API(Util.GetPictureURL(userID, 128, 128), HttpMethod.GET,
                            pictureResult =>
                            {
                                if (pictureResult.Error != null)
                                {
                                    return;
                                }

                                // Set, not added, as an earlier request may have stored this ID's
                                // picture already.
                                spriteList[userID] = Sprite.Create(pictureResult.Texture, new Rect(0, 0, 128, 128), new Vector2());

                                // Unity's bool check on the Image is false once the row is
                                // destroyed, for example by a later LoadScorePanel before the
                                // picture arrives. The picture is still cached either way.
                                if (UserAvatar)
                                {
                                    UserAvatar.sprite = spriteList[userID];
                                }
                            });
            }
            else
            {
                UserAvatar.sprite = spriteList[userID];
            }
        }
    }

    /// <summary>
    /// Changes the scroll view to elastic after setting a particular row
    /// </summary>
    public void MakeElastic()
    {
        friendListScrollRect.movementType = ScrollRect.MovementType.Elastic;
    }


    /// <summary>
    /// Loads the scores of the friends on facebook
    /// </summary>
    public void LoadScorePanel()
    {
        //Destroys the existing row in the prefab to rearrange them for current user
        foreach (Transform child in FBScrollViewList.transform)
        {
            // Destroy is deferred to the end of the frame, so the loop over the transform's
            // children is not disturbed.
            Destroy(child.gameObject);
        }
        userCount = 0;
        scorePresent.Clear();
        // Rows follow the order of FBManager's scores list, and each row's rank is its 1-based
        // position in that list.
        foreach (var score in FBManager.Instance.scoresList)
        {
            userCount++;
            Dictionary<string, object> dict = (Dictionary<string, object>)score;
            string userScore = string.Empty;
            string userName = string.Empty;
            string userID = string.Empty;
            Dictionary<string, object> user = (Dictionary<string, object>)dict["user"];
            userScore = dict["score"].ToString();
            userName = user["name"].ToString();
            userID = user["id"].ToString();
            
            GameObject UserScores = Instantiate(FBScrollRow);
            UserScores.transform.SetParent(FBScrollViewList.transform);
            UserScores.transform.localScale = Vector3.one;
            UserScores.transform.localRotation = Quaternion.identity;
            UserScores.transform.localPosition = Vector3.zero;
            UserScores.transform.GetChild(0).GetComponent<Image>().sprite = profileBar;
            DataFB data = UserScores.GetComponent<DataFB>();
            data.userName.text = userName;
            data.rank.text = userCount.ToString();
            data.ID = userID;
            data.scoreText.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.score))
                                            + "    " + userScore;
            // A zero score leaves the score text empty. int.Parse is evaluated first, so the score
            // must be a number.
            if (int.Parse(userScore) == 0 || userScore == string.Empty)
            {
                data.scoreText.text = string.Empty;
            }

            data.score = userScore;
            scorePresent[userID] = true;
            Image UserAvatar = data.userPic;
            // The player's own row gets the highlight sprite, hides gift and challenge, shows
            // invite and logout, and sets userRank. Its scroll offset uses the full scores count:
            // with 4 scores and rank 3, (4 - 1) / 2.5 = 1.2, and (1.2 - 2) × 492 = -393.6.
            if (data.ID == FBManager.Instance.ID)
            {
                UserScores.transform.GetChild(0).GetComponent<Image>().sprite = userProfileBar;
                userRank = userCount;
                data.sendGiftButton.SetActive(false);
                data.challengeButton.SetActive(false);
                data.userName.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.you));
                data.inviteButton.SetActive(true);
                data.logoutButton.SetActive(true);
                float userCountF = (FBManager.Instance.scoresList.Count - 1) / 2.5f;
                float slidesTo = ((userCountF - (userRank - 1)) * 246 * 2);
                friendListScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
                Invoke("MakeElastic", 0.1f);
                FBScrollViewList.transform.localPosition = new Vector3(slidesTo, FBScrollViewList.transform.localPosition.y, 0);
            }

            // Pictures are cached by ID the same way as in LoadFriends.
            if (spriteList.ContainsKey(userID) == false)
            {
                FB.API(Util.GetPictureURL(userID, 128, 128), HttpMethod.GET,
                            pictureResult =>
                            {
                                if (pictureResult.Error != null)
                                {
                                    return;
                                }

                                spriteList[userID] = Sprite.Create(pictureResult.Texture, new Rect(0, 0, 128, 128), new Vector2());

                                if (UserAvatar)
                                {
                                    UserAvatar.sprite = spriteList[userID];
                                }
                            });
            }
            else
            {
                UserAvatar.sprite = spriteList[userID];
            }
        }
    }

    /// <summary>
    /// Calls the facebook challenge API
    /// </summary>
    public void Challenges() {
        // Passes no recipient list and a score of 0 to FBManager.
        FBManager.Instance.RequestChallenge(null, 0);
    }

    public void PublishPermission(int score){
		
		// Nothing is sent when logged out or for a score of 0.
		if (Instance.IsLoggedIn == false || score==0) {
			return;
		}
		// Kept for PublishAuthCallBack, which has no access to the score argument.
		myScore = score;
		// The score is sent at once if the current token already has the publish_actions
		// permission; otherwise the permission is asked for and PublishAuthCallBack sends it.
		if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions")) {
				FBManager.Instance.SendScore(score);
				return;
		}
		FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, PublishAuthCallBack);
    }

    void PublishAuthCallBack(ILoginResult result)
    {
        // If the permission login fails, the score is dropped. On success, the score stored by
        // PublishPermission is sent.
        if (result.Error != null)
        {
            return;
        }
        
            FBManager.Instance.SendScore(myScore);
        
    }
}
