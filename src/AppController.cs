/*
 * Coordinates the core game, save data, idle rewards and ads, and keeps player progress as counts
 * in the saved inventory. Awake subscribes to game and idle events. Start resets the game, loads
 * the zone scenes additively and configures idle rewards. When a game ends, the best score is
 * updated and the earnings are held as a pending game result and a pending level-up, and
 * onGameResult is raised. The UI may double the pending values through a rewarded ad, then applies
 * them. PostEndGame shows an ad and then quits back to a reset game. Each change is saved and
 * followed by the matching change event.
 */
using System.Collections.Generic;
using TORVEVIK.UnityToolkit.Achievements;
using TORVEVIK.UnityToolkit.Inventory;
using TORVEVIK.UnityToolkit.Pooling;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AppController : MonoBehaviour
{
    public CoreGameController coreGame;
    public SavedDataController savedDataController;
    public IdleController idleController;
    public AdController adController;

    [SerializeField]
    private UIBestScorePanel bestScorePrefab;
    
    /// <summary>
    /// Set in OnGameEnded and cleared by ApplyPendingGameResult, Quit and Start, so a non-null
    /// value means a finished game whose currency is not yet credited.
    /// </summary>
    public GameResult PendingGameResult { get; private set; }
    public LevelUp PendingLevelUp { get; private set; }

    [HideInInspector]
    public UnityEngine.Events.UnityEvent onGameExited;

    [HideInInspector]
    public UnityEngine.Events.UnityEvent onGameResult;

    [HideInInspector]
    public UnityEngine.Events.UnityEvent onCurrenciesChanged;

    [HideInInspector]
    public UnityEngine.Events.UnityEvent onUpgradesChanged;

    [HideInInspector]
    public UnityEngine.Events.UnityEvent onLevelChanged;
    
    [HideInInspector]
    public UnityEngine.Events.UnityEvent onIapPurchase;

    public void Awake()
    {
        Application.targetFrameRate = 60;
        coreGame.OnGameEnded.AddListener(OnGameEnded);
        coreGame.OnReachTarget.AddListener(OnReachTarget);
        coreGame.OnReachBalloon.AddListener(OnReachBalloon);
        idleController.onRewardsGivenEvent.AddListener(OnIdleRewards);
    }

    private void OnIdleRewards(SavedDataTU arg0)
    {
        onCurrenciesChanged.Invoke();
    }

    /// <summary>
    /// Quits any running game before resetting it, and rebuilds the upgrade levels and unlocked
    /// targets from the save so the new game reflects current progress.
    /// </summary>
    private void Reset()
    {
        coreGame.Quit();
        coreGame.Reset(GetCurrentLevelsHandler(), savedDataController.SavedData.unlockedTargets);

    }

    public void Start()
    {
        Reset();

        // Each zone is loaded on top of the main scene only when it is not already loaded, so
        // zones opened alongside it are not loaded twice.
        TryLoadScene("Zone1");
        TryLoadScene("Zone2");
        TryLoadScene("Zone3");
        TryLoadScene("Zone4");

        PendingGameResult = null;

        UpdateIdle();
    }

    void TryLoadScene(string name)
    {
        if (SceneManager.GetSceneByName(name).IsValid() == false)
        {
            SceneManager.LoadScene(name, LoadSceneMode.Additive);
        }
    }


    public void PostEndGame()
    {
        // Quit runs as the callback of the ad action rather than right away.
        adController.DoActionWithAd(Quit);
    }

    public void Quit()
    {
        PendingGameResult = null;
        Reset();
        onGameExited.Invoke();
    }

    private void OnReachTarget(TargetPos target)
    {
        // The list can be null in a deserialized save even though the field has an initializer.
        if (savedDataController.SavedData.unlockedTargets == null)
            savedDataController.SavedData.unlockedTargets = new List<string>();

        // Names are stored once each, so reaching a target again only saves again.
        if (!savedDataController.SavedData.unlockedTargets.Contains(target.name))
        {
            savedDataController.SavedData.unlockedTargets.Add(target.name);
        }

        savedDataController.SaveData();
    }

    private void OnReachBalloon(TargetPos balloon)
    {
        savedDataController.SavedData.inventory.AddReward(SavedDataTUType.BALLOONS_COUNT, 1);
        savedDataController.SaveData();
    }

    public bool IsTargetUnlocked(string targetId)
    {
        return savedDataController.SavedData.unlockedTargets.Contains(targetId);
    }

    public int GetUnlockedTargetCount()
    {
        if (savedDataController.SavedData.unlockedTargets != null)
            return savedDataController.SavedData.unlockedTargets.Count;
        return 0;
    }

    public int GetBalloonsCount()
    {
        return savedDataController.SavedData.inventory.GetCount(SavedDataTUType.BALLOONS_COUNT);
    }

    public int GetBestScore()
    {
        return savedDataController.SavedData.inventory.GetCount(SavedDataTUType.BEST_SCORE_DEFAULT);
    }

    void OnGameEnded()
    {
        var bestScore = GetBestScore();
        var score = coreGame.Score;

        // Strictly greater, so matching the best score neither rewrites it nor shows the panel.
        if (score > bestScore)
        {
            savedDataController.SavedData.inventory.SetCount(SavedDataTUType.BEST_SCORE_DEFAULT, score);

            // The panel comes from the pool at the plane's position and takes the camera's
            // rotation so it faces the view.
            var panel = PoolsManager.InstantiatePrefab(bestScorePrefab, coreGame.instanceCont, Vector3.zero,
                default(Quaternion), false);
            panel.Setup(coreGame.plane.transform.position, score);
            panel.transform.rotation = coreGame.cam.cam.transform.rotation;
            panel.gameObject.SetActive(true);

            coreGame.plane.PlayBestScoreFx();
        }

        // The score must beat the distance for the current player level. PlayerLevelInc then works
        // out how many levels are passed.
        if (score > GetTargetDist())
        {
            PlayerLevelInc(score);
        }

        savedDataController.SaveData();
        // The conversion is truncated by the int cast. For example, a score of 250 with
        // scoreToCurrency 0.3 gives 75.0, so 75 is paid. A score of 7 with 0.3 gives 2.1, so 2 is
        // paid.
        float won = score * coreGame.def.scoreToCurrency;
        PendingGameResult = new GameResult()
        {
            currencyWon = (int) won,
            score = score,
        };
        // Listeners run after the save. The won currency is not in the inventory until
        // ApplyPendingGameResult is called.
        onGameResult.Invoke();
    }

    public int GetCurrentLevel()
    {
        return savedDataController.SavedData.inventory.GetCount(SavedDataTUType.PLAYER_LEVEL);
    }

    public bool CanUpgrade(BaseLevelHandler level)
    {
        var cost = GetLevelCost(level);
        return savedDataController.SavedData.inventory.HasCost(cost);
    }

    /// <summary>
    /// The cost depends only on the level index, looked up in the game definition.
    /// </summary>
    public SavedDataTU GetLevelCost(BaseLevelHandler level)
    {
        return coreGame.def.GetLevelCost(level.levelIdx);
    }

    /// <summary>
    /// Pays the cost and raises the stored level of that upgrade by one. It then pushes a fresh
    /// level snapshot into the running game and the idle settings, since the idle level sets the
    /// idle reward rate. Returns false and changes nothing when the cost cannot be paid.
    /// </summary>
    public bool Upgrade(SavedDataTUType type)
    {
        var levels = GetCurrentLevelsHandler();
        var l = levels.GetLevel(type);
        if (CanUpgrade(l))
        {
            savedDataController.SavedData.inventory.PayCost(GetLevelCost(l));
            savedDataController.SavedData.inventory.AddReward(l.type, 1);
            savedDataController.SaveData();
            onCurrenciesChanged.Invoke();
            onUpgradesChanged.Invoke();
            coreGame.ChangeLevels(GetCurrentLevelsHandler());
            UpdateIdle();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds a new snapshot on every call from the game definition and the saved counts. Callers
    /// hold their own copy, which does not follow later upgrades.
    /// </summary>
    public LevelsHandler GetCurrentLevelsHandler()
    {
        LevelsHandler handler = new LevelsHandler();
        handler.PowerLevel.Assign(coreGame.def, savedDataController.SavedData.inventory, SavedDataTUType.POWER_LEVEL);
        handler.LiftLevel.Assign(coreGame.def, savedDataController.SavedData.inventory, SavedDataTUType.LIFT_LEVEL);
        handler.BlowLevel.Assign(coreGame.def, savedDataController.SavedData.inventory, SavedDataTUType.BLOW_LEVEL);
        handler.IdleLevel.Assign(coreGame.def, savedDataController.SavedData.inventory, SavedDataTUType.IDLE_LEVEL);
        return handler;
    }

    public void SetLevel(SavedDataTUType levelType, int level)
    {
        savedDataController.SavedData.inventory.SetCount(levelType, level);
        savedDataController.SaveData();
    }

    public int GetNextLevel()
    {
        return GetCurrentLevel() + 1;
    }

    public void DebugNextLevel()
    {
        savedDataController.SavedData.inventory.SetCount(SavedDataTUType.PLAYER_LEVEL, GetNextLevel());
        savedDataController.SaveData();
        Quit();
    }

    public void ResetData()
    {
        savedDataController.ResetData();
        onCurrenciesChanged.Invoke();
        onUpgradesChanged.Invoke();
        onLevelChanged.Invoke();
        UpdateIdle();
        Quit();
    }

    public int GetPlayerLevel()
    {
        return savedDataController.SavedData.inventory.GetCount(SavedDataTUType.PLAYER_LEVEL);
    }

    /// <summary>
    /// Works out the pending level-up without changing the save. The reward type comes from the
    /// first gained level, and the counts of later levels are added to it. Example: level 3, score
    /// 250, with distances 100, 200 and 300 for levels 4, 5 and 6. The level becomes 4 with dist
    /// 100. 250 &gt; 100 moves it to 5 and dist 200. 250 &gt; 200 moves it to 6 and dist 300. The
    /// loop stops and newLevel is 6, the first level whose distance is not beaten.
    /// </summary>
    void PlayerLevelInc(int newScore)
    {
        PendingLevelUp = new LevelUp();
        PendingLevelUp.prevLevel = GetPlayerLevel();
        int level = GetPlayerLevel() + 1;
        var first = coreGame.def.GetLevelReward(level);
        PendingLevelUp.rewards = new SavedDataTU(first.type, first.count);
        float dist = coreGame.def.GetDistLevel(level);

        while (newScore > dist)
        {
            level++;
            dist = coreGame.def.GetDistLevel(level);
            var r = coreGame.def.GetLevelReward(level);
            PendingLevelUp.rewards.count += r.count;
        }

        PendingLevelUp.newLevel = level;
    }

    /// <summary>
    /// Sets the level to the stored absolute value rather than adding. Clearing the pending
    /// level-up afterwards makes a second call a no-op.
    /// </summary>
    public void ApplyLevelUp()
    {
        if (PendingLevelUp == null)
            return;

        savedDataController.SavedData.inventory.SetCount(SavedDataTUType.PLAYER_LEVEL, PendingLevelUp.newLevel);
        savedDataController.SavedData.inventory.AddReward(PendingLevelUp.rewards);
        savedDataController.SaveData();
        onLevelChanged.Invoke();
        onCurrenciesChanged.Invoke();
        PendingLevelUp = null;
    }

    public float GetTargetDist()
    {
        int level = GetPlayerLevel();
        return coreGame.def.GetDistLevel(level);
    }

    /// <summary>
    /// The callback is passed as both the success and the fallback action, so the caller continues
    /// whether or not the ad rewards. Only success doubles the rewards.
    /// </summary>
    public void DoubleLevelUp(System.Action cb)
    {
        adController.DoActionWithRewardedAd(() =>
        {
            PendingLevelUp.rewards.count *= 2;
            PendingLevelUp.doubled = true;
            cb.Invoke();
        }, cb);
    }


    void WinCurrencies(int count)
    {
        savedDataController.SavedData.inventory.AddReward(SavedDataTUType.CURRENCY, count);
        savedDataController.SaveData();
        onCurrenciesChanged.Invoke();
    }

    public int GetCurrencies()
    {
        return savedDataController.SavedData.inventory.GetCount(SavedDataTUType.CURRENCY);
    }

    /// <summary>
    /// Combines the duration limits from the game definition with the reward rate of the current
    /// idle level. SetConf also stamps the first idle time on a new save.
    /// </summary>
    private void UpdateIdle()
    {
        var levels = GetCurrentLevelsHandler();
        IdleConf conf = new IdleConf()
        {
            minIdleDurationSeconds = coreGame.def.minIdleDurationSeconds,
            maxIdleDurationSeconds = coreGame.def.maxIdleDurationSeconds,
            rewardsPerMinute = levels.IdleLevel.levelDef.rewardsPerMinute,
        };
        idleController.SetConf(conf);
    }

    /// <summary>
    /// Same pattern as the other doubling methods: doubling happens only on ad success, and the
    /// callback runs either way.
    /// </summary>
    public void DoubleIdleRewards(System.Action cb)
    {
        adController.DoActionWithRewardedAd(() =>
        {
            idleController.DoubleRewards();
            cb.Invoke();
        }, cb);
    }

    /// <summary>
    /// Credits the possibly doubled currency once. Clearing afterwards makes repeated calls do
    /// nothing.
    /// </summary>
    public void ApplyPendingGameResult()
    {
        if (PendingGameResult == null)
            return;

        WinCurrencies(PendingGameResult.currencyWon);
        PendingGameResult = null;
    }

    public void DoubleGameResult(System.Action cb)
    {
        adController.DoActionWithRewardedAd(() =>
        {
            PendingGameResult.currencyWon *=2;
            PendingGameResult.doubled = true;   
            cb.Invoke();
        }, cb);

    }


    /// <summary>
    /// Only the no-ads product is acted on. Setting the count to 1 rather than adding makes
    /// repeated reports of the same purchase harmless.
    /// </summary>
    public void OnIapBought(string productId)
    {
        Debug.Log("Iap bought "+productId);

        if (productId == coreGame.def.noAdProductId)
        {
            savedDataController.SavedData.inventory.SetCount(SavedDataTUType.NO_AD, 1);
            savedDataController.SaveData();
            onIapPurchase.Invoke();
        }
    }

    /// <summary>
    /// Adds 100000 currency, while Poor sets currency to zero. Both save and notify like normal
    /// changes.
    /// </summary>
    public void Rich()
    {
        savedDataController.SavedData.inventory.AddReward(SavedDataTUType.CURRENCY, 100000);
        savedDataController.SaveData();
        onCurrenciesChanged.Invoke();
    }

    public void Poor()
    {
        savedDataController.SavedData.inventory.SetCount(SavedDataTUType.CURRENCY, 0);
        savedDataController.SaveData();
        onCurrenciesChanged.Invoke();
    }

    /// <summary>
    /// Empty callbacks exercise the ad flow without granting anything.
    /// </summary>
    public void TestVideoAd()
    {
        adController.DoActionWithAd(() =>
        {
                    
        });
    }

    public void TestRewardedVideoAd()
    {
        adController.DoActionWithRewardedAd(() =>
        {
                    
        }, () =>
        {
                    
        });
    }

}

/// <summary>
/// Earnings of one finished game, held until applied. The doubled flag records that currencyWon was
/// already multiplied by two.
/// </summary>
public class GameResult
{
    public int score;
    public int currencyWon;
    public bool doubled;
}

/// <summary>
/// Levels gained in one game with their summed reward. prevLevel is the level before the game.
/// </summary>
public class LevelUp
{
    public int prevLevel;
    public int newLevel;
    public SavedDataTU rewards;
    public bool doubled;
}
