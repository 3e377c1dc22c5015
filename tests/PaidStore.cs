using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

/// <summary>A store that pays: it lies in tests/ alone, as the billing stand-in answers unpaid.</summary>
public class PaidStore : IStore
{
    public readonly HashSet<string> Receipts = new HashSet<string>();

    public bool Purchase(string productId)
    {
        return Receipts.Add(productId);
    }

    public bool HasReceipt(string productId)
    {
        return Receipts.Contains(productId);
    }
}
