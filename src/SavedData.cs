/*
 * Defines the persisted save and the keyed counts kept in it. Each SavedDataTUType is a category
 * plus an optional id, and shared static instances serve as keys for currency, best score, no-ads,
 * levels and balloons. SavedDataTU pairs such a key with a count and is used for costs and
 * rewards. SavedData is the root object the save controller serializes: the inventory, the idle
 * timestamp and the names of unlocked targets.
 */
using System;
using System.Collections.Generic;
using TORVEVIK.UnityToolkit.Achievements;
using TORVEVIK.UnityToolkit.Inventory;
using UnityEngine;

[Serializable]
public class SavedDataTUType : TUTypeStrId<SavedDataTUCategory>
{
    /// <summary>
    /// The id defaults to empty, so each shared key below is identified by its category alone.
    /// </summary>
    public SavedDataTUType(SavedDataTUCategory category, string id = "") : base(category, id)
    {
    }

    public static SavedDataTUType CURRENCY = new SavedDataTUType(SavedDataTUCategory.CURRENCY);
    public static SavedDataTUType BEST_SCORE_DEFAULT = new SavedDataTUType(SavedDataTUCategory.BEST_SCORE_DEFAULT);
    public static SavedDataTUType NO_AD = new SavedDataTUType(SavedDataTUCategory.NO_AD);

    public static SavedDataTUType PLAYER_LEVEL = new SavedDataTUType(SavedDataTUCategory.PLAYER_LEVEL);
    public static SavedDataTUType POWER_LEVEL = new SavedDataTUType(SavedDataTUCategory.POWER_LEVEL);
    public static SavedDataTUType LIFT_LEVEL = new SavedDataTUType(SavedDataTUCategory.LIFT_LEVEL);
    public static SavedDataTUType BLOW_LEVEL = new SavedDataTUType(SavedDataTUCategory.BLOW_LEVEL);
    public static SavedDataTUType IDLE_LEVEL = new SavedDataTUType(SavedDataTUCategory.IDLE_LEVEL);

    public static SavedDataTUType BALLOONS_COUNT = new SavedDataTUType(SavedDataTUCategory.BALLOONS_COUNT);

}
    
[Serializable]
public class SavedDataTU : TransactionUnit<SavedDataTUType>
{
    /// <summary>
    /// Builds the type from a category and id, for callers that do not hold a shared key.
    /// </summary>
    public SavedDataTU(SavedDataTUCategory cat, string id, int count) : base(new SavedDataTUType(cat, id), count)
    {
    }

    public SavedDataTU(SavedDataTUType type, int count) : base(type, count)
    {
    }
}
    
[Serializable]
public class SavedDataTUList : TransactionUnitList<SavedDataTU>
{
}

[Serializable]
public class SavedDataInventory : Inventory<SavedDataTUType>
{
      
}
    
    
[Serializable]
public class SavedData
{
    [SerializeField]
    public string currentSkin;

    [SerializeField]
    public AchievementsData achievements;

    [SerializeField]
    public SavedDataInventory inventory = new SavedDataInventory();

    /// <summary>
    /// Stores UTC ticks. -1 marks that no idle start was recorded yet.
    /// </summary>
    [SerializeField]
    public long lastIdleGetTime=-1;

    /// <summary>
    /// Holds target names as added in AppController.OnReachTarget, each at most once.
    /// </summary>
    [SerializeField]
    public List<string> unlockedTargets = new List<string>();

}
