// Stand-in for the codeless IAP listener: no billing service; purchases go to a store that answers unpaid.
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Purchases go to the store field, which by default refuses every one; a failure is only
    /// logged, and no listener hears of it, unlike Unity's listener, which reports purchase
    /// failures to its listeners.
    /// </summary>
    public class CodelessIAPStoreListener
    {
        private static CodelessIAPStoreListener instance;
        private readonly List<IAPListener> listeners = new List<IAPListener>();

        public static CodelessIAPStoreListener Instance => instance ??= new CodelessIAPStoreListener();

        public IStore store = new UnpaidStore();

        public StoreController StoreController { get; } = new StoreController();

        public void AddProduct(string id)
        {
            StoreController.products.Add(id);
        }

        public void InitiatePurchase(string productId)
        {
            Product product = StoreController.products.WithID(productId);
            if (product == null)
            {
                Debug.Log("Purchase of " + productId + " failed: unknown product");
            }
            else if (!store.Purchase(productId))
            {
                Debug.Log("Purchase of " + productId + " failed: the store refused it (the billing stand-in takes no payment)");
            }
            else
            {
                foreach (IAPListener listener in listeners.ToArray())
                {
                    if (listener != null && listener.enabled)
                    {
                        listener.onPurchaseComplete.Invoke(product);
                    }
                }
            }
        }

        internal void Register(IAPListener listener)
        {
            listeners.Add(listener);
        }

        internal void Unregister(IAPListener listener)
        {
            listeners.Remove(listener);
        }
    }
}
