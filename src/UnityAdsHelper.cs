using UnityEngine;
using UnityEngine.Advertisements;

public static class UnityAdsHelper
{
    public static bool isRewardedAd;

    public static void ShowAd(string placementId)
    {
        Advertisement.Show(placementId, new ShowOptions { resultCallback = HandleShowResult });
    }

    // No reward amount is named anywhere, so a rewarded ad grants none.
    private static void HandleShowResult(ShowResult result)
    {
        if (isRewardedAd)
        {
            isRewardedAd = false;
            Debug.Log("Rewarded ad: " + result);
        }
    }
}
