/*
 * Queues each received gift as a delegate that fills in the sender's name, picture and "+count".
 * The panel shows one gift at a time: a new gift is displayed at once only when the panel is
 * hidden. Accepting fires the event, then shows the next gift or hides the panel once the queue is
 * empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the gifts received from friends one at a time; accepting one fires GIFT_RECEIVE_SUCCESS.
/// </summary>
public class GiftNotification : MonoBehaviour
{
    public static GiftNotification Instance;

    public GameObject giftPanel;
    public Text fromName;
    public Text count;
    public Image fromPic;

    private Queue<Action> gifts = new Queue<Action>();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void ShowGiftNotif(string name, Sprite pic, int starCount)
    {
        gifts.Enqueue(delegate
        {
            fromName.text = name;
            fromPic.sprite = pic;
            count.text = "+" + starCount;
        });
        if (!giftPanel.activeSelf)
        {
            ShowNext();
        }
    }

    public void AcceptGift()
    {
        FBActionHandler.FireFBEvent(FB_EVENTS.GIFT_RECEIVE_SUCCESS);
        ShowNext();
    }

    private void ShowNext()
    {
        giftPanel.SetActive(gifts.Count > 0);
        if (gifts.Count > 0)
        {
            gifts.Dequeue()();
        }
    }
}
