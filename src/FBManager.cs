/*
 * Wraps Facebook SDK calls. Each method starts one request whose callback stores any returned data
 * in a public field and, in most cases, reports success or failure through
 * FBActionHandler.FireFBEvent. On a failed query, the ID and the score and friend lists keep
 * whatever they held before. App requests and shares count as sent only with no error and no
 * cancel. Every message text is looked up through Localize.Instance by Messages member name, so
 * Localize must be awake first.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Talks to the Facebook SDK for FBActionHandler: login, the player's ID, scores, friends, app
/// requests and shares. Each answer fires its FB_EVENTS value.
/// </summary>
public class FBManager : MonoBehaviour
{
    public static FBManager Instance;

    // Matches the gift object FBActionHandler.RequestResponse looks for.
    private const string GIFT_OBJECT_ID = "YOUR_GIFT_OBJECT_ID";

    public bool IsLoggedIn { get; set; }
    /// <summary>
    /// ID is empty until FetchUserID first succeeds.
    /// </summary>
    public string ID = string.Empty;
    /// <summary>
    /// Each list is null until its query first succeeds. The "as" cast leaves it null if "data" is
    /// not a list.
    /// </summary>
    public List<object> scoresList;
    public List<object> friendList;
    public List<object> invitableFriendList;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void InitFB(string appId)
    {
        FB.Init(appId);
    }

    /// <summary>
    /// Asks for publish_actions, which FBActionHandler.PublishPermission needs to post scores.
    /// </summary>
    public void LogInFB()
    {
        FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, delegate (ILoginResult result)
        {
            // The login state is read from FB.IsLoggedIn after the callback, not from the result
            // object.
            IsLoggedIn = FB.IsLoggedIn;
            FBActionHandler.FireFBEvent(IsLoggedIn ? FB_EVENTS.LOGIN_SUCCESS : FB_EVENTS.LOGIN_FAILED);
        });
    }

    public void FetchUserID()
    {
        FB.API("/me?fields=id,name", HttpMethod.GET, delegate (IGraphResult result)
        {
            if (result.Error == null)
            {
                // On an error ID keeps its old value, and unlike the other queries no event fires.
                ID = result.ResultDictionary["id"].ToString();
            }
        });
    }

    public void QueryScores()
    {
        FB.API("/app/scores?fields=score,user.limit(30)", HttpMethod.GET, delegate (IGraphResult result)
        {
            if (result.Error == null)
            {
                scoresList = result.ResultDictionary["data"] as List<object>;
            }
            // The failure event fires even though scoresList still holds the earlier data.
            FBActionHandler.FireFBEvent(result.Error == null ? FB_EVENTS.FRIEND_SCORE_SUCCESS : FB_EVENTS.FRIEND_SCORE_FAILED);
        });
    }

    public void GetFriends()
    {
        FB.API("/me/friends?fields=id,name", HttpMethod.GET, delegate (IGraphResult result)
        {
            if (result.Error == null)
            {
                friendList = result.ResultDictionary["data"] as List<object>;
            }
            FBActionHandler.FireFBEvent(result.Error == null ? FB_EVENTS.FRIEND_LIST_SUCCESS : FB_EVENTS.FRIEND_LIST_FAILED);
        });
    }

    public void CheckNetConnection()
    {
        // Only the unreachable case fires an event; a reachable network fires nothing.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            FBActionHandler.FireFBEvent(FB_EVENTS.CONNECTION_FAILURE);
        }
    }

    /// <summary>
    /// Challenges the given friends with the score; with none given, the player picks among the
    /// friends who play.
    /// </summary>
    public void RequestChallenge(List<string> friendIDs, int score)
    {
        // The challenge text, a space and the score are joined, so a score of 250 gives the
        // challenge text followed by " 250".
        string message = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.challenge)) + " " + score;
        FB.AppRequest(message, friendIDs, new List<object>() { "app_users" }, null, null, null, null, delegate (IAppRequestResult result)
        {
            FBActionHandler.FireFBEvent(IsSent(result) ? FB_EVENTS.CHALLENGE_SUCCESS : FB_EVENTS.CHALLENGE_FAILED);
        });
    }

    public void SendGift(List<string> friendIDs)
    {
        string message = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.send_gift));
        FB.AppRequest(message, OGActionType.SEND, GIFT_OBJECT_ID, friendIDs, "gift", message, delegate (IAppRequestResult result)
        {
            FBActionHandler.FireFBEvent(IsSent(result) ? FB_EVENTS.GIFT_SEND_SUCCESS : FB_EVENTS.GIFT_SEND_FAILED);
        });
    }

    public void InviteAppUsers()
    {
        Invite(null, "app_users");
    }

    /// <summary>
    /// Invites the friends of the invitable list, who don't play yet.
    /// </summary>
    public void InviteNonAppUsers()
    {
        List<string> friendIDs = new List<string>();
        // A null list counts as empty. Each entry must be a dictionary with an "id" key, or the
        // cast or lookup throws.
        foreach (object friend in invitableFriendList ?? new List<object>())
        {
            friendIDs.Add(((Dictionary<string, object>)friend)["id"].ToString());
        }
        Invite(friendIDs, "app_non_users");
    }

    private void Invite(List<string> friendIDs, string filter)
    {
        string message = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.download_this_amazing_game));
        FB.AppRequest(message, friendIDs, new List<object>() { filter }, null, null, null, null, delegate (IAppRequestResult result)
        {
            FBActionHandler.FireFBEvent(IsSent(result) ? FB_EVENTS.INVITE_SUCCESS : FB_EVENTS.INVITE_FAILED);
        });
    }

    private bool IsSent(IResult result)
    {
        return result.Error == null && !result.Cancelled;
    }

    /// <summary>
    /// Shares the score, written in place of the 100 of the just_managed_a_score text.
    /// </summary>
    public void ShareScoreOnFB(Action<bool> onShared, int score)
    {
        string title = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.shared_title));
        // Every "100" in the text is replaced, so a score of 250 puts "250" wherever "100" stood.
        string description = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.just_managed_a_score)).Replace("100", score.ToString());
        FB.ShareLink(new Uri("https://game-download.example/get"), title, description, null, delegate (IShareResult result)
        {
            FBActionHandler.FireFBEvent(IsSent(result) ? FB_EVENTS.SHARE_SUCCESS : FB_EVENTS.SHARE_FAILED);
            // onShared gets the same sent-or-not result as the event, after the event fires.
            onShared(IsSent(result));
        });
    }

    public void SendScore(int score)
    {
        FB.API("/me/scores", HttpMethod.POST, delegate (IGraphResult result)
        {
            FBActionHandler.FireFBEvent(result.Error == null ? FB_EVENTS.SCORE_SEND_SUCCESS : FB_EVENTS.SCORE_SEND_FAILED);
        }, new Dictionary<string, string>() { { "score", score.ToString() } });
    }
}
