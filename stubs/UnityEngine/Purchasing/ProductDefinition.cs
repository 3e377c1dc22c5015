// Stand-in for UnityEngine.Purchasing.ProductDefinition: a product's store id.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; }

        public ProductDefinition(string id)
        {
            this.id = id;
        }
    }
}
