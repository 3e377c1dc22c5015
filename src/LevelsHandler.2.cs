using TORVEVIK.UnityToolkit.Inventory;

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
