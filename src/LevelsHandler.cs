/*
 * Defines the level data for four upgrade kinds and the handlers that resolve the current data for
 * each kind. A handler takes its level index from the inventory count of its type and asks
 * CoreGameDef for the matching definition. LevelsHandler holds one handler per kind and maps an
 * upgrade type to the right one.
 */
using TORVEVIK.UnityToolkit.Inventory;

[System.Serializable]
public class PowerLevelDef : UpgradableBase
{
    public float startForce;
    public float forwardForce;
}

[System.Serializable]
public class LiftLevelDef : UpgradableBase
{
    /// <summary>
    /// Defaults to -1 until a value is set.
    /// </summary>
    public float forwardForceDuration = -1;
}

[System.Serializable]
public class BlowLevelDef : UpgradableBase
{
    public float blowTime;
}

[System.Serializable]
public class IdleLevelDef : UpgradableBase
{
    public float rewardsPerMinute;
}

public abstract class BaseLevelHandler
{
    public int levelIdx;
    public SavedDataTUType type;
    public abstract UpgradableBase BaseDef();
}

public class LevelHandler<LevelDefType> : BaseLevelHandler where LevelDefType : UpgradableBase
{
    public LevelDefType levelDef;
    
    public override UpgradableBase BaseDef()
    {
        return levelDef;
    }

#pragma warning disable
    /// <summary>
    /// The level index is the inventory count for the type; the cast gives null when the returned
    /// definition is not of LevelDefType.
    /// </summary>
    public void Assign(CoreGameDef coreDef, SavedDataInventory inventory, SavedDataTUType type)
    {
        this.type = type;
        levelIdx = inventory.GetCount(type);
        levelDef = coreDef.GetLevel(type, levelIdx) as LevelDefType;
    }
#pragma warning restore
}

public class LevelsHandler
{
    public LevelHandler<PowerLevelDef> PowerLevel { get; private set; }
    public LevelHandler<LiftLevelDef> LiftLevel { get; private set; }
    public LevelHandler<BlowLevelDef> BlowLevel { get; private set; }
    public LevelHandler<IdleLevelDef> IdleLevel { get; private set; }

    public LevelsHandler()
    {
        PowerLevel = new LevelHandler<PowerLevelDef>();
        LiftLevel = new LevelHandler<LiftLevelDef>();
        BlowLevel = new LevelHandler<BlowLevelDef>();
        IdleLevel = new LevelHandler<IdleLevelDef>();
    }
    /// <summary>
    /// Returns null for any type that has no handler here.
    /// </summary>
    public BaseLevelHandler GetLevel(SavedDataTUType type)
    {
        if (type == SavedDataTUType.POWER_LEVEL)
        {
            return PowerLevel;
        }
        if (type == SavedDataTUType.LIFT_LEVEL)
        {
            return LiftLevel;
        }
        if (type == SavedDataTUType.BLOW_LEVEL)
        {
            return BlowLevel;
        }
        if (type == SavedDataTUType.IDLE_LEVEL)
        {
            return IdleLevel;
        }
        return null;
    }
}
