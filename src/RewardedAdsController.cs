/*
 * Shows a rewarded video ad through Unity Ads for one fixed placement. Only when the viewer
 * watches it to the end does it notify the number input canvas controller so the reward can be
 * given. Skipped or failed plays are only logged.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class RewardedAdsController : MonoBehaviour {

    public NumberInputCanvasController mNumberInputCanvasController;
    private string placementId = "rewardedVideo";

    public void ShowAd()
    {
        // Does nothing when the placement isn't ready, so callers can check isAdsReady first.
        if (Advertisement.IsReady (placementId)) {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show (placementId, options);
        }
    }

    public bool isAdsReady() {
        return Advertisement.IsReady (placementId);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                mNumberInputCanvasController.onSuccessfullyPlayedRewardedVideoAds ();
                break;
            case ShowResult.Skipped:
                Debug.Log ("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError ("The ad failed to be shown.");
                break;
        }
    }
}
