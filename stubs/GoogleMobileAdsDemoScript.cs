// Stand-in for the Google Mobile Ads plug-in's script, which can't be had here:
// it serves no ads; it prints where an interstitial would show.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public void ShowInterstitial() => print("interstitial ad shows");
}
