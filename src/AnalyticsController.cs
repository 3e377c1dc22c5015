/*
 * Reports gameplay milestones to GameAnalytics and Facebook app events. Start subscribes to three
 * events on the core game. Each reached target becomes a design event named after it. A started
 * game logs a start progression. An ended game logs the final score, play time, player level and
 * three upgrade levels.
 */
using Facebook.Unity;
using GameAnalyticsSDK;
using UnityEngine;

public class AnalyticsController : MonoBehaviour
{
    [SerializeField]
    private AppController app;

    private void Start()
    {
        app.coreGame.onGameStarted.AddListener(OnGameStarted);
        app.coreGame.OnGameEnded.AddListener(OnGameEnded);
        app.coreGame.OnReachTarget.AddListener(OnReachTarget);
    }

    private void OnReachTarget(TargetPos t)
    {
        GameAnalytics.NewDesignEvent("unlocktarget:" + t.name);
    }

    private void OnGameStarted()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "game");
        FB.LogAppEvent("game_start");
    }

    private void OnGameEnded()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "game", app.coreGame.Score);

        GameAnalytics.NewDesignEvent("gameDuration", app.coreGame.GameTime);
        GameAnalytics.NewDesignEvent("playerLevel", app.GetPlayerLevel());
        // The handler is built fresh from the saved inventory, so the levels reported are the ones
        // stored when the game ends.
        var handler = app.GetCurrentLevelsHandler();
        GameAnalytics.NewDesignEvent("powerLevel", handler.PowerLevel.levelIdx);
        GameAnalytics.NewDesignEvent("liftLevel", handler.LiftLevel.levelIdx);
        GameAnalytics.NewDesignEvent("blowLevel", handler.BlowLevel.levelIdx);

        FB.LogAppEvent("game_end");
    }

}
