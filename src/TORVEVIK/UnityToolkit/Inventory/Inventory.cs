using System;
using System.Collections.Generic;
using UnityEngine;

namespace TORVEVIK.UnityToolkit.Inventory
{
    /// <summary>
    /// Counts held per type, kept as a list of units so that JsonUtility saves and loads it.
    /// </summary>
    [Serializable]
    public class Inventory<TType>
    {
        [SerializeField]
        private List<TransactionUnit<TType>> units = new List<TransactionUnit<TType>>();

        public int GetCount(TType type)
        {
            TransactionUnit<TType> unit = Find(type);
            return unit != null ? unit.count : 0;
        }

        public void SetCount(TType type, int count)
        {
            TransactionUnit<TType> unit = Find(type);
            if (unit == null)
            {
                units.Add(new TransactionUnit<TType>(type, count));
            }
            else
            {
                unit.count = count;
            }
        }

        public void AddReward(TType type, int count)
        {
            SetCount(type, GetCount(type) + count);
        }

        public void AddReward(TransactionUnit<TType> reward)
        {
            AddReward(reward.type, reward.count);
        }

        public bool HasCost(TransactionUnit<TType> cost)
        {
            return GetCount(cost.type) >= cost.count;
        }

        public void PayCost(TransactionUnit<TType> cost)
        {
            AddReward(cost.type, -cost.count);
        }

        private TransactionUnit<TType> Find(TType type)
        {
            return units.Find(u => Equals(u.type, type));
        }
    }
}
