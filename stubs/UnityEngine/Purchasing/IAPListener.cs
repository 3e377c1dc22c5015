// Stand-in for the codeless IAP listener component: reports completed purchases.
using System;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only a completion event here; Unity's IAPListener also has a purchase-failed event.
    /// </summary>
    public class IAPListener : MonoBehaviour
    {
        [Serializable]
        public class PurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        public PurchaseCompletedEvent onPurchaseComplete = new PurchaseCompletedEvent();

        private void OnEnable()
        {
            CodelessIAPStoreListener.Instance.Register(this);
        }

        private void OnDisable()
        {
            CodelessIAPStoreListener.Instance.Unregister(this);
        }
    }
}
