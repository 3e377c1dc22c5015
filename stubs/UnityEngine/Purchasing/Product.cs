// Stand-in for UnityEngine.Purchasing.Product: a catalog entry whose receipt is asked of the current store.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public ProductDefinition definition { get; }
        public bool hasReceipt => CodelessIAPStoreListener.Instance.store.HasReceipt(definition.id);

        public Product(string id)
        {
            definition = new ProductDefinition(id);
        }
    }
}
