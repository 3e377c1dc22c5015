// Stand-in billing store: takes no payment, so nothing is ever bought or owned.
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public class UnpaidStore : IStore
    {
        public bool Purchase(string productId) => false;
        public bool HasReceipt(string productId) => false;
    }
}
