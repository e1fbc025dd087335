using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the interstitial video, unless ad removal was bought.
/// </summary>
public class AdvertisementManager : MonoBehaviour
{
    private string placementId = "video";

    public void showAdvertisement()
    {
        if (GameManager.instance.hasPurchaseAdRemoval() == false && Advertisement.IsReady(placementId))
        {
            Advertisement.Show(placementId);
        }
    }
}
