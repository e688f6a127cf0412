// Stand-in for the ad service: it logs each ad, and a rewarded video counts as watched at once and
// is reported to UI_Controller.Coins_CallBack, as the service's reward callback does.
using UnityEngine;

public static class AdvertisingSystem
{
    public static void ADShowNative()
    {
        Debug.Log("Ad: native ad shown");
    }

    public static void ADShowCpVideoAd()
    {
        Debug.Log("Ad: video ad shown");
    }

    public static void ADShowAward(string id)
    {
        Debug.Log("Ad: rewarded video " + id + " watched");
        Global.uiController.Coins_CallBack(id);
    }
}
