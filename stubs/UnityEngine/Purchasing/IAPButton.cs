// Stand-in for the codeless IAP button: puts its product in the catalog and buys it on click.
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        public string productId;

        private void Awake()
        {
            CodelessIAPStoreListener.Instance.AddProduct(productId);
        }

        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(() => CodelessIAPStoreListener.Instance.InitiatePurchase(productId));
        }
    }
}
