/*
 * Persistent HUD that keeps counters for currency, player level, target distance, objectives and
 * balloons in step with AppController and the core game. Start sets the counts. Events then move
 * them: currency and level changes, targets or balloons reached, and each game start. Every frame
 * it also fills a distance gauge and slides the current and best distance markers along a track,
 * both measured against the level's target distance.
 */
using TORVEVIK.UnityToolkit.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIHUD : MonoBehaviour
{
    [SerializeField]
    private UIIncrementableCounter currencyCounter;
    [SerializeField]
    private UIIncrementableCounter level;

    [SerializeField]
    private UIIncrementableCounter targetDist;

    [SerializeField]
    private UIIncrementableCounter objectivesMax;

    [SerializeField]
    private UIIncrementableCounter objectivesCount;
    [SerializeField]
    private UIIncrementableCounter ballooonsCount;

    [SerializeField]
    private AppController app;
    [SerializeField]
    private Image distanceToTargetGauge;
    [SerializeField]
    private RectTransform currentDistCont;
    [SerializeField]
    private UIIncrementableCounter currentDist;
    [SerializeField]
    private RectTransform bestDistCont;
    [SerializeField]
    private UIIncrementableCounter bestDist;

    /// <summary>
    /// Set by UpdateLevel and used as the denominator of the per-frame distance gauge.
    /// </summary>
    private float targetDistValue;


    void Start()
    {
        app.onCurrenciesChanged.AddListener(UpdateCurrency);
        currencyCounter.Init(app.GetCurrencies());
        app.onLevelChanged.AddListener(UpdateLevel);
        app.coreGame.OnReachTarget.AddListener(UpdateTargetsCount);
        app.coreGame.onGameStarted.AddListener(GameStarted);
        app.coreGame.OnReachBalloon.AddListener(UpdateBalloonsCount);

        UpdateLevel();
        objectivesMax.Init(app.coreGame.targets.Length);
        objectivesCount.Init(app.GetUnlockedTargetCount());
        ballooonsCount.Init(app.GetBalloonsCount());
        currentDist.Init(0);
        bestDist.Init(0);
    }

    private void GameStarted()
    {
        // The reached target is not used, so null is passed just to recount objectives when a run
        // begins.
        UpdateTargetsCount(null);
    }

    // Update is called once per frame
    void Update()
    {
        var value = app.coreGame.Score;
        distanceToTargetGauge.fillAmount = value / targetDistValue;
        SetCounter(currentDistCont, currentDist, app.coreGame.Score, app.GetTargetDist());
        SetCounter(bestDistCont, bestDist, app.GetBestScore(), app.GetTargetDist());
    }

    void UpdateCurrency()
    {
        currencyCounter.SetTargetValue(app.GetCurrencies());
    }
        
    void UpdateLevel()
    {
        // Levels are zero-based internally, so level index 0 is shown as 1.
        level.Init(app.GetPlayerLevel()+1);
        targetDistValue = app.GetTargetDist();
        targetDist.Init((int)targetDistValue);
    }

    void UpdateObjectives()
    {
        level.Init(app.GetPlayerLevel()+1);
        targetDistValue = app.GetTargetDist();
        targetDist.Init((int)targetDistValue);
    }

    private void UpdateTargetsCount(TargetPos arg0)
    {
        objectivesMax.Init(app.coreGame.targets.Length);
        objectivesCount.SetTargetValue(app.GetUnlockedTargetCount());
    }
    private void UpdateBalloonsCount(TargetPos arg0)
    {
        ballooonsCount.SetTargetValue(app.GetBalloonsCount());
    }

    void SetCounter(RectTransform cont, UIIncrementableCounter counter, int value, float targetValue)
    {
        // An int divided by a float gives a fractional ratio. For example, 250 of 1000 gives 0.25
        // and places the marker a quarter of the way along its parent, and values past the target
        // stay pinned at 1.
        var ratio = Mathf.Clamp01(value / targetValue);
        cont.anchorMin = new Vector2(ratio, 0.5f);
        cont.anchorMax = new Vector2(ratio, 0.5f);
        counter.SetTargetValue(value);
    }
}
