// Plain stand-ins of the ad services, not the services themselves: each call writes one line saying
// what would be shown.
using UnityEngine;

public class CrossPromotion : MonoBehaviour {

    public void showCPInterstatial() {
        Debug.Log("ad: cross promotion interstitial");
    }

    public void showCPIcon() {
        Debug.Log("ad: cross promotion icon");
    }
}

public class AdsInappManager : MonoBehaviour {

    public void showVideoAd() {
        Debug.Log("ad: video");
    }

    public void showInterstitialAd() {
        Debug.Log("ad: interstitial");
    }

    public void showMoreApps() {
        Debug.Log("ad: more apps");
    }
}
