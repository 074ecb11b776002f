// Stand-in for the ad networks: no ad is fetched or shown; the banner and interstitial requests go
// to the player log.
using UnityEngine;

public class Advertisements : MonoBehaviour
{
    public void ShowBanner() { EngineHost.Write("ads: show banner"); }

    public void HideBanner() { EngineHost.Write("ads: hide banner"); }

    public void ShowInterstitialAds() { EngineHost.Write("ads: show interstitial"); }
}
