// Stand-in for the ad services' LongClass, a singleton that the game tells when an
// interstitial may be shown; no ad network here, so it logs what it is told.
using UnityEngine;

public class LongClass
{
    public static LongClass mInstance;

    public static void CreateInstance()
    {
        if (mInstance == null) mInstance = new LongClass();
    }

    public void post_show_inter(int place, long time, int kind)
    {
        Debug.Log("Ads: post_show_inter " + place + " " + time + " " + kind);
    }
}
