using UnityEngine;

namespace TORVEVIK.UnityToolkit.Ads
{
    /// <summary>
    /// The panel of a fake video ad: its two buttons close it as watched or as skipped.
    /// </summary>
    public class UIFakeVideoAd : MonoBehaviour
    {
        private VideoAdCallback callback;

        public void Show(VideoAdCallback callback)
        {
            this.callback = callback;
            gameObject.SetActive(true);
        }

        public void Close(bool watched)
        {
            gameObject.SetActive(false);
            VideoAdCallback clb = callback;
            callback = null;
            if (clb != null)
            {
                clb(watched);
            }
        }
    }
}
