// Stand-in for the ad network's interstitials: it loads and shows nothing, it prints what the
// network would do.
using System;
using UnityEngine;

public class AD : MonoBehaviour
{
    private bool loaded;

    public void RequestInterstitial()
    {
        loaded = true;
        Console.WriteLine("AD: interstitial requested and loaded");
    }

    public void ShowInterstitial()
    {
        Console.WriteLine(loaded ? "AD: showing the loaded interstitial" : "AD: no interstitial loaded");
        loaded = false;
    }
}
