// A plain stand-in for the RiseSdk ad SDK: no ads are shown; each call prints one line of what the SDK would show.
using System;
using UnityEngine;

public class RiseSdk
{
    static RiseSdk instance;
    public static RiseSdk Instance { get { return instance ?? (instance = new RiseSdk()); } }

    static void Say(string what) { Debug.Log("[RiseSdk] " + what); }

    public void Init() { Say("Init"); }
    public void ShowBanner(int pos) { Say("ShowBanner(" + pos + "): a banner ad"); }
    public void CloseBanner() { Say("CloseBanner"); }
    public void ShowAd(string tag) { Say("ShowAd(\"" + tag + "\"): an interstitial ad"); }
    public void ShowMore() { Say("ShowMore: the more-games page"); }
    public void Rate() { Say("Rate: the store's rating page"); }

    /// <summary>The SDK's exit prompt, answered yes.</summary>
    public void OnExit()
    {
        Say("OnExit: exit prompt answered yes");
        Application.Quit();
    }

    /// <summary>A reward video, watched to its end.</summary>
    public void ShowRewardAd(int id)
    {
        Say("ShowRewardAd(" + id + "): reward video watched to its end");
        RiseSdkListener.RaiseRewardAd(true, id);
    }
}

public class RiseSdkListener
{
    public static event Action<bool, int> OnRewardAdEvent;

    internal static void RaiseRewardAd(bool success, int id)
    {
        if (OnRewardAdEvent != null) OnRewardAdEvent(success, id);
    }
}
