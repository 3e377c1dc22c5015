// Stand-in for the codeless IAP store controller: holds the product catalog.
namespace UnityEngine.Purchasing
{
    public class StoreController
    {
        public ProductCollection products { get; } = new ProductCollection();
    }
}
