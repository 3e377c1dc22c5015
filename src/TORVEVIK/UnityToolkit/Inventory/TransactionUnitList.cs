using System;
using System.Collections.Generic;

namespace TORVEVIK.UnityToolkit.Inventory
{
    [Serializable]
    public class TransactionUnitList<TU> : List<TU>
    {
    }
}
