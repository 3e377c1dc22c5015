// Stand-in for the billing store behind the codeless IAP: what the listener asks to buy and to check receipts.
namespace UnityEngine.Purchasing.Extension
{
    public interface IStore
    {
        bool Purchase(string productId);
        bool HasReceipt(string productId);
    }
}
