/*
 * Holds one row of the Facebook friends and score list. FBActionHandler fills the row's text
 * fields, picture, ID and score. The row's buttons call these methods to challenge, gift, invite
 * or log out through the Facebook manager singletons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


public class DataFB : MonoBehaviour
{
    public Text userName;
    public Text scoreText;
    public Text rank;
    public Image userPic;
    public GameObject sendGiftButton;
    public GameObject challengeButton;
    public GameObject inviteButton;
    public GameObject logoutButton;
    [HideInInspector]
    public string ID = string.Empty;
    [HideInInspector]
    public string score;

    public void ChallengeThisUser()
    {
        List<string> friendIDs = new List<string>() { ID };
        // The row's own ID is the only recipient. Int32.Parse throws if the stored best score is
        // not a whole number.
        FBManager.Instance.RequestChallenge(friendIDs, Int32.Parse(Stat.GetBestScore()));
    }

    public void SendGiftToThisUser()
    {
        List<string> friendIDs = new List<string>() { ID};
        // A gift needs a balance of at least 25 under "vc". The 25 is deducted only when
        // FBEventReceiver gets GIFT_SEND_SUCCESS.
        if (IStore.GetBalance("vc") >= 25)
        {
            FBManager.Instance.SendGift(friendIDs);
        }
        else
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.notEnoughRuby);
            ContextMenu.Instance.rubyInfoMenu.GetComponent<Animator>().SetTrigger("isTrigger");
        }
    }

    public void SendInvites()
    {
        FBManager.Instance.InviteNonAppUsers();
    }

    public void Logout()
    {
        FBActionHandler.Instance.FBLogout();
    }
}
