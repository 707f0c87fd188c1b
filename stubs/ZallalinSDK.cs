// Stand-in for the publisher's ads and billing SDK (ZallalinSDK): billing answers unpaid and no ad
// is shown. Only a test's own call may set a purchase (paidKeys) or a watched reward (rewardWatched).
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZallalinComponent : MonoBehaviour
{
    public virtual void BuySucceeded() { }
}

public class ZallalinSDK
{
    static ZallalinSDK instance;
    public int priority;
    public List<string> paidKeys = new List<string>();
    public bool rewardWatched;

    public static ZallalinSDK Instance()
    {
        if (instance == null) instance = new ZallalinSDK();
        return instance;
    }

    public void change_priority(int value) { priority = value; }

    public void ShowInterstisialAdmob(string placement) { }

    public void BillItem(ZallalinComponent buyer, string key)
    {
        if (paidKeys.Contains(key)) buyer.BuySucceeded();
    }

    public void ShowRewardedAd(Action rewarded)
    {
        if (rewardWatched)
        {
            rewardWatched = false;
            rewarded();
        }
    }
}
