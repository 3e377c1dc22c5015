using TORVEVIK.UnityToolkit.Ads;
using UnityEngine;

public class AdController : MonoBehaviour
{
    [SerializeField]
    private IVideoAdsProvider provider;
    [SerializeField]
    private SavedDataController savedDataController;

    public void DoActionWithAd(System.Action action)
    {
        // No-ad only removes these interstitials, not the rewarded ads.
        if (savedDataController.SavedData.inventory.GetCount(SavedDataTUType.NO_AD) > 0 || !provider.Ready())
        {
            action();
            return;
        }
        provider.ShowVideoAd(watched => action());
    }

    public void DoActionWithRewardedAd(System.Action onRewarded, System.Action onNotRewarded)
    {
        if (!provider.Ready())
        {
            onNotRewarded();
            return;
        }
        provider.ShowRewardedAd(watched =>
        {
            if (watched)
            {
                onRewarded();
            }
            else
            {
                onNotRewarded();
            }
        });
    }
}
