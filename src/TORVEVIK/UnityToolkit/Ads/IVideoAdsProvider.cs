/*
 * Abstract component base for video ad providers: a readiness check plus plain and rewarded ads,
 * each with a callback.
 */
using UnityEngine;

namespace TORVEVIK.UnityToolkit.Ads
{
    public abstract class IVideoAdsProvider : MonoBehaviour
    {
        public abstract bool Ready();
        public abstract void ShowVideoAd(VideoAdCallback callback);
        public abstract void ShowRewardedAd(VideoAdCallback callback);
    }
}
