/*
 * Passes Unity IAP codeless purchases to the app controller. New purchases arrive through the
 * listener's completion event. Update polls until the codeless store controller exists. It then
 * reports once every product that already has a receipt, so owned purchases such as no-ads are
 * restored on each launch, and sets initialized to stop polling.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class IAPController : MonoBehaviour
{
    [SerializeField]
    private AppController appController;

    [SerializeField]
    private IAPListener listener;
    private bool initialized;

    private void Start()
    {
        listener.onPurchaseComplete.AddListener(OnPurchaseComplete);
    }

    public void Update()
    {
        if (!initialized && CodelessIAPStoreListener.Instance.StoreController != null)
        {
            foreach (Product p in CodelessIAPStoreListener.Instance.StoreController.products.all)
            {
                if (p.hasReceipt)
                {
                    appController.OnIapBought(p.definition.id);
                }
            }
            initialized = true;
        }
    }

    public void OnPurchaseComplete(Product product)
    {
        appController.OnIapBought(product.definition.id);
    }
}
