// Stand-in for the ad services' wrapper (MobileAdsScr.AdsBuild): no ad network here. It logs
// what it is asked; an interstitial shows only once requested; a rewarded video, once
// requested and shown, reports the watched video to the game's handler, as the network's
// reward callback would: SuccessfullyAds on the main camera's object, where UI_element is.
using UnityEngine;

namespace MobileAdsScr
{
    public static class AdsBuild
    {
        static bool interstitialLoaded, videoLoaded;

        public static void RequestInterstitial()
        {
            interstitialLoaded = true;
            Debug.Log("Ads: interstitial requested");
        }

        public static void ShowInterstitial()
        {
            if (!interstitialLoaded) { Debug.Log("Ads: no interstitial loaded"); return; }
            interstitialLoaded = false;
            Debug.Log("Ads: interstitial shown");
        }

        public static void RequestRewardBasedVideo()
        {
            videoLoaded = true;
            Debug.Log("Ads: rewarded video requested");
        }

        public static void ShowRewardBasedVideo()
        {
            if (!videoLoaded) { Debug.Log("Ads: no rewarded video loaded"); return; }
            videoLoaded = false;
            Debug.Log("Ads: rewarded video shown");
            if (Camera.main != null) Camera.main.SendMessage("SuccessfullyAds", SendMessageOptions.DontRequireReceiver);
        }
    }
}
