// Stand-in for UnityEngine.Purchasing.ProductCollection: the catalog, one product per id.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly List<Product> products = new List<Product>();

        public Product[] all => products.ToArray();

        public Product WithID(string id) => products.Find(p => p.definition.id == id);

        /// <summary>
        /// Unity's ProductCollection has no Add; here an id already present is skipped.
        /// </summary>
        public void Add(string id)
        {
            if (WithID(id) == null)
            {
                products.Add(new Product(id));
            }
        }
    }
}
