/*
 * Asset that holds gameplay tuning values and per-level tables for upgrades, costs, distances and
 * rewards. Its generic GetLevel returns a table entry when the level index is inside the table and
 * otherwise builds a value from the last entry through a per-kind generator that receives how many
 * levels past the end the request lies. The typed GetLevel maps an upgrade type to its table and
 * generator.
 */
using System;
using System.Collections.Generic;
using TORVEVIK.UnityToolkit.Inventory;
using UnityEngine;

[CreateAssetMenu(fileName = "CoreDef", menuName = "PaperPlane/New Core Game Def")]
public class CoreGameDef : ScriptableObject
{
    [Header("Scoring")] 
    public float distanceToScore;
    public float scoreToCurrency;
    
    [Header("Scoring")]
    public string noAdProductId;
    
    [Header("Launch")] 
    public float xLaunchAngle;
    public float yLaunchAngleMax;
    public float launchForceMoveDuration;
    public float launchForceRatioMin;
    public float launchForceRatioMax;
    public float perfectLaunchMinRatio;
    public float perfectLaunchOverrideRatio;

    [Header("Beahviour")] 
    public float blowForce;
    public float blowMinAngleX;
    public float blowMaxAngleX;
    public float blowMinAngleY;
    public float blowMaxAngleY;
    public float blowMinVisualAngleY;
    public float blowMaxVisualAngleY;

    [Header("Altitude lift")]
    public float groundHeight;
    public float groundLiftRatio;
    public float maxLiftAltitude;
    
    /// <summary>
    /// Static, so it is a fixed constant and is not saved in the asset.
    /// </summary>
    public static readonly float gravity = 9.81f;
    public AnimationCurve lifAltitudeCurve;
    
    [Header("Falling lift")]
    public float minFallLiftRatio;
    public float maxFallLiftRatio;
    public float liftMaxFallingSpeed;

    [Header("Forward")]
    public float constantForwardForce;
    public float forwardGrowAltitudeRatio;
    public float forwardDownRatio;
    public float forwardDownMaxAltitude;
    
    #region Levels defs
    [Header("Power levels")]
    public List<PowerLevelDef> powerLevels;
    public float postStartForceAdd;
    public float postForwardForceAdd;
    
    [Header("Lift levels")]
    public List<LiftLevelDef> liftLevels;
    public float postForwardForceDuration;
    
    [HideInInspector]
    public List<BlowLevelDef> blowLevels;
    
    [Header("Idle levels")]
    public List<IdleLevelDef> idleLevels;
    public float postRewardPerMinMult;
    public double minIdleDurationSeconds;
    public double maxIdleDurationSeconds;

    [Header("Cost levels")] 
    public List<SavedDataTU> costsLevels;
    public int postCostQtyInc;

    #endregion

    [Header("Player Levels")] 
    public List<float> distLevels;
    public float postDistInc;

    public List<SavedDataTU> rewardLevels;
    public int postRewardInc;
    
    
    /// <summary>
    /// Needs at least one entry. Example: a list of 3 and level 5 use the entry at index 2 with
    /// deltaLevel 3.
    /// </summary>
    public T GetLevel<T>(List<T> list, int level, Func<T, int, T> postLevelGenerator)
    {
        if (level < list.Count)
            return list[level];
        int lastLevelIdx = list.Count - 1;
        T lastLevelDef = list[lastLevelIdx];
        int deltaLevel = level - lastLevelIdx;
        return postLevelGenerator(lastLevelDef, deltaLevel);
    }

    public UpgradableBase GetLevel(SavedDataTUType type, int level)
    {
        if (type == SavedDataTUType.POWER_LEVEL)
            return GetLevel(powerLevels, level, GetPostPowerLevel);
        else if (type == SavedDataTUType.LIFT_LEVEL)
            return GetLevel(liftLevels, level, GetPostLiftLevel);
        else if (type == SavedDataTUType.BLOW_LEVEL)
            return GetLevel(blowLevels, level, GetPostBlowLevel);
        else if (type == SavedDataTUType.IDLE_LEVEL)
            return GetLevel(idleLevels, level, GetPostIdleLevel);
        // Any other type has no level table here and yields null.
        return null;
    }

    private PowerLevelDef GetPostPowerLevel(PowerLevelDef lastLevel, int deltaLevel)
    {
        // Grows linearly: each level past the table adds postStartForceAdd and postForwardForceAdd
        // once.
        return new PowerLevelDef()
        {
            startForce = lastLevel.startForce + deltaLevel * postStartForceAdd,
            forwardForce = lastLevel.forwardForce + deltaLevel * postForwardForceAdd
        };
    }
    
    private LiftLevelDef GetPostLiftLevel(LiftLevelDef lastLevel, int deltaLevel)
    {
        // Only forwardForceDuration is carried over; other fields keep their defaults.
        return new LiftLevelDef()
        {
            forwardForceDuration = lastLevel.forwardForceDuration + deltaLevel * postForwardForceDuration,
        };
    }
    
    private BlowLevelDef GetPostBlowLevel(BlowLevelDef lastLevel, int deltaLevel)
    {
        // Blow levels stop growing past the table: the last entry is returned as the same
        // instance.
        return lastLevel;
    }
    private IdleLevelDef GetPostIdleLevel(IdleLevelDef lastLevel, int deltaLevel)
    {
        IdleLevelDef def = new IdleLevelDef();
        // Grows geometrically: a multiplier of 1.5 and deltaLevel 2 give 2.25 times the last rate.
        float multiplier = Mathf.Pow(postRewardPerMinMult, deltaLevel);
        def.rewardsPerMinute = lastLevel.rewardsPerMinute * multiplier;
        return def;
    }

    public SavedDataTU GetLevelCost(int level)
    {
        return GetLevel(costsLevels, level, GetPostCostLevel);
    }

    public SavedDataTU GetPostCostLevel(SavedDataTU lastLevel, int deltaLevel)
    {
        // Keeps the item type and adds postCostQtyInc per level: last count 100, increment 50 and
        // deltaLevel 3 give 250.
        return new SavedDataTU(lastLevel.type, lastLevel.count + (deltaLevel * postCostQtyInc));
    }
    
    public float GetPostDistLevel(float lastLevel, int deltaLevel)
    {
        // Example: last distance 1000, postDistInc 200 and deltaLevel 2 give 1400.
        return lastLevel + (deltaLevel * postDistInc);
    }
    
    public float GetDistLevel(int level)
    {
        return GetLevel(distLevels, level, GetPostDistLevel);
    }
    
    public SavedDataTU GetLevelReward(int level)
    {
        return GetLevel(rewardLevels, level, GetPostRewardLevel);
    }

    public SavedDataTU GetPostRewardLevel(SavedDataTU lastLevel, int deltaLevel)
    {
        // Keeps the item type and adds postRewardInc per level past the table.
        return new SavedDataTU(lastLevel.type, lastLevel.count + (deltaLevel * postRewardInc));
    }
}
