/*
 * Ad provider that shows UI objects instead of real ads, handing the callback to the matching
 * object.
 */
using UnityEngine;

namespace TORVEVIK.UnityToolkit.Ads
{
    public class FakeVideoAdsProvider : IVideoAdsProvider
    {
        [SerializeField]
        private UIFakeVideoAd fakeVideoAdObj;
        [SerializeField]
        private UIFakeVideoAd fakeRewardedVideoAdObj;

        /// <summary>
        /// Ready only once both UI objects are assigned.
        /// </summary>
        public override bool Ready()
        {
            return fakeVideoAdObj != null && fakeRewardedVideoAdObj != null;
        }

        public override void ShowRewardedAd(VideoAdCallback callback)
        {
            fakeRewardedVideoAdObj.Show(callback);
        }

        public override void ShowVideoAd(VideoAdCallback callback)
        {
            fakeVideoAdObj.Show(callback);
        }
    }
}
