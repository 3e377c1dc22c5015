/*
 * Plays whole features through the loaded scene, judging them by screen text, captured logs and
 * saved data. It covers the start menu and HUD, launching, steering and wind, targets and
 * balloons, crashing and collecting, levelling, upgrades, idle earnings, pausing, purchases, the
 * debug panel, analytics and the camera. Each test begins from its base's fresh scene and empty
 * save folder, so starting values such as zero currency hold.
 */
using System.IO;
using System.Linq;
using TORVEVIK.UnityToolkit.Pooling;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, played through the scene as the host plays it.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void StartShowsTheMainMenuAndTheHud()
    {
        // Zone4 must be among the loaded scenes.
        Assert.True(SceneManager.GetSceneByName("Zone4").IsValid());
        // The screen shows level 1 for a stored player level of 0. Later, a stored level of 1
        // shows as "Level: 2", so the display is one above the count.
        foreach (string line in new[] { "BestScore: 0", "Level: 1", "Version: v1.0", "Currency: 0", "PlayerLevel: 1",
            "TargetDistance: 60", "ObjectivesMax: 3", "Objectives: 0", "Balloons: 0", "[Play]" })
        {
            Assert.Contains(line, Screen);
        }
    }

    [Fact]
    public void APerfectLaunchSlowsTimeAndShowsTheGame()
    {
        float before = Core.LaunchForceRatio;
        // Frames advance the launch gauge until its ratio reaches 0.92, and pressing then must
        // give a perfect launch.
        while (Core.LaunchForceRatio < 0.92f)
        {
            PlayerLoop.Frame();
        }
        Assert.NotEqual(before, Core.LaunchForceRatio);
        // The gauge bar's top anchor equals the launch ratio exactly.
        Assert.Equal(Core.LaunchForceRatio, Find<RectTransform>("PowerGauge").anchorMax.y);
        Press(0.5f, 0.5f);
        Assert.True(Core.Started && Core.PerfectLaunch);
        // A perfect launch slows time, and a second later it must be back at 1.
        Assert.True(Time.timeScale < 1);
        Assert.Contains("Perfect!", Screen);
        Assert.Contains("[Pause]", Screen);
        Assert.DoesNotContain("[Play]", Screen);
        // Vibration shows only as a log line in the captured output.
        Assert.Contains("Handheld.Vibrate", Log.ToString());
        Wait(1);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Core.plane.Started);
    }

    [Fact]
    public void HoldingBlowsAndDraggingTurnsThroughTheWind()
    {
        Launch();
        Wait(0.5f);
        Assert.Contains("TurnTuto", Screen);
        int score = Core.Score;
        Vector3 heading = Core.plane.GetActualForwardDir();
        // A press at the centre, then a press one tenth of the screen further right, drags while
        // holding. This must spend blow time, turn the heading more than two degrees, hide the
        // turn tutorial and raise the score.
        Press(0.5f, 0.5f);
        Press(0.6f, 0.5f);
        Wait(0.5f);
        Release();
        Assert.True(Core.BlowRemainingTime < Core.BlowMaxTime);
        Assert.True(Vector3.Angle(heading, Core.plane.GetActualForwardDir()) > 2);
        Assert.DoesNotContain("TurnTuto", Screen);
        Assert.True(Core.Score > score);
        // 480 frames of free flight follow. The highest altitude must pass 10, because the wind at
        // the target reached by then lifts the plane.
        float highest = 0;
        for (int i = 0; i < 480; i++)
        {
            PlayerLoop.Frame();
            highest = Mathf.Max(highest, Core.plane.LastAltitude);
        }
        Assert.True(highest > 10, "the wind at the reached target lifts the plane: " + highest);
        // The score text may trail the real score by up to 15, so it is checked within a range.
        Assert.InRange(int.Parse(Find<Text>("Score").text), Core.Score - 15, Core.Score);
        Assert.Contains("Handheld.Vibrate", Log.ToString());
        // A run that ends inside a wind: the next run reuses that wind, far from the plane, and it doesn't lift it.
        LocalWind wind = Core.instanceCont.GetComponentInChildren<LocalWind>();
        // Moving the plane into the wind ends the run there, which sets up the case in the comment
        // above.
        Core.plane.transform.position = wind.transform.position;
        Wait(0.1f);
        Assert.True(Core.GameOver);
        Wait(1);
        Click("Collect");
        Click("AdWatched");
        Wait(1);
        Launch();
        Wait(1.5f);
        // An altitude under 6 after 1.5 seconds shows that the reused wind no longer lifts the new
        // run.
        Assert.True(Core.plane.LastAltitude < 6, "altitude " + Core.plane.LastAltitude);
    }

    [Fact]
    public void TargetsAndBalloonsAreReachedInEveryRun()
    {
        Launch();
        // After 2.5 seconds the Lighthouse unlock has stopped time, been written to
        // SavedData.json, shown its popup and spawned exactly one wind.
        Wait(2.5f);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Lighthouse", App.savedDataController.SavedData.unlockedTargets);
        Assert.Contains("Lighthouse", File.ReadAllText(Path.Combine(Application.persistentDataPath, "SavedData.json")));
        Assert.Contains("Lighthouse unlocked!", Screen);
        Assert.Single(Core.instanceCont.GetComponentsInChildren<LocalWind>());
        Wait(2);
        Assert.Contains("Objectives: 1", Screen);
        for (int run = 1; run <= 3; run++)
        {
            // From the second run on, App.Quit returns to the menu and a new launch follows. One
            // balloon per run makes the count read 1, 2, then 3.
            if (run > 1)
            {
                App.Quit();
                Launch();
                Wait(1);
            }
            FlyInto(Balloon);
            Wait(2);
            Assert.Equal(run, App.GetBalloonsCount());
            Assert.Contains("Balloons: " + run, Screen);
        }
        // Reaching targets[2] unlocks a second target, so two are counted.
        FlyInto(Core.targets[2]);
        Wait(2);
        Assert.Equal(2, App.GetUnlockedTargetCount());
    }

    [Fact]
    public void ACrashSavesTheBestAndCollectPaysAfterAnInterstitial()
    {
        Launch();
        FlyUntilCrash();
        int score = App.PendingGameResult.score;
        // Currency is the score times scoreToCurrency, truncated by the int cast. For example, a
        // score of 57 at 0.5 gives 28.
        int won = (int)(score * Core.def.scoreToCurrency);
        Assert.Equal(score, App.GetBestScore());
        string screen = Screen;
        foreach (string line in new[] { "NewBestScore: " + score, "RunScore: " + score, "RunTime: " + (int)Core.GameTime,
            "BestBadge: New best!", "RunRewardsPopupCurrency: " + won, "[Double]" })
        {
            Assert.Contains(line, screen);
        }
        Click("Collect");
        // Collect pays before the interstitial appears, and AdWatched then leaves the amount
        // unchanged.
        Assert.Equal(won, App.GetCurrencies());
        Assert.Contains("VideoAdCaption", Screen);
        Click("AdWatched");
        Assert.Contains("[Play]", Screen);
        Assert.Equal(won, App.GetCurrencies());
    }

    [Fact]
    public void ALongRunRaisesSeveralLevelsWithTheirRewards()
    {
        // Short distance levels with 40 added after the last entry let one run cross several
        // levels.
        Core.def.distLevels = new System.Collections.Generic.List<float> { 20, 40, 60 };
        Core.def.postDistInc = 40;
        int won = PlayRun();
        int score = App.GetBestScore();
        int level = 1;
        int rewards = Core.def.GetLevelReward(1).count;
        // Counts levels while the best score exceeds the next distance and sums each level's
        // reward. For example, a score of 95 stops at level 3, because 95 is not above
        // GetDistLevel(3) = 60 + 40 = 100.
        while (score > Core.def.GetDistLevel(level))
        {
            rewards += Core.def.GetLevelReward(++level).count;
        }
        Assert.True(level > 2);
        Assert.Contains("LevelBefore: 1", Screen);
        // The stored level shows one higher on screen, so a reached level 3 reads "LevelAfter: 4".
        Assert.Contains("LevelAfter: " + (level + 1), Screen);
        Click("Collect");
        Wait(1);
        Assert.Equal(level, App.GetPlayerLevel());
        // The final total is the run's currency plus every level reward summed above.
        Assert.Equal(won + rewards, App.GetCurrencies());
        Assert.Contains("PlayerLevel: " + (level + 1), Screen);
        Assert.Contains("TargetDistance: " + (int)Core.def.GetDistLevel(level), Screen);
    }

    [Fact]
    public void AnUpgradeIsPaidOnlyWithTheMoney()
    {
        // With no money the first click buys nothing.
        Click("UpgradePower");
        Assert.Equal(0, Inventory.GetCount(SavedDataTUType.POWER_LEVEL));
        // 45 covers the first upgrade and leaves 5, so it costs 40. The next cost is shown as 100.
        Inventory.SetCount(SavedDataTUType.CURRENCY, 45);
        // Setting the count directly raises no event, so the change is announced by hand to make
        // the button's animator ready.
        App.onCurrenciesChanged.Invoke();
        Assert.True(Find<Button>("UpgradePower").GetComponent<Animator>().GetBool("ready"));
        Click("UpgradePower");
        Wait(1);
        Assert.Equal(1, Inventory.GetCount(SavedDataTUType.POWER_LEVEL));
        Assert.Equal(5, App.GetCurrencies());
        Assert.Contains("UpgradePowerLevel: 2", Screen);
        Assert.Contains("UpgradePowerCost: 100", Screen);
        // The bought power level applies at once: levelIdx 1, using powerLevels[1].
        Assert.Equal(1, Core.CurrentLevels.PowerLevel.levelIdx);
        Assert.Equal(Core.def.powerLevels[1].startForce, Core.CurrentLevels.PowerLevel.levelDef.startForce);
    }

    [Fact]
    public void ComingBackOffersIdleEarnings()
    {
        // The clock is set five minutes back, and a pause-resume pair triggers the idle check. The
        // test expects 50 for those minutes.
        App.savedDataController.SavedData.lastIdleGetTime = (System.DateTime.UtcNow - System.TimeSpan.FromMinutes(5)).Ticks;
        PlayerLoop.ApplicationPause(true);
        PlayerLoop.ApplicationPause(false);
        Wait(1);
        Assert.Contains("IdlePopupCurrency: 50", Screen);
        Click("Collect");
        Assert.Equal(50, App.GetCurrencies());
        // After a restart the collected 50 remains and no idle popup is expected.
        Restart();
        Assert.Equal(50, App.GetCurrencies());
        Assert.DoesNotContain("IdlePopup", Screen);
    }

    [Fact]
    public void PauseStopsTimeAndResumeCountsDown()
    {
        Launch();
        Wait(1);
        Click("Pause");
        // The position captured just after pausing must not change while time is stopped.
        Vector3 position = Core.plane.transform.position;
        Wait(1);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(position, Core.plane.transform.position);
        Click("Resume");
        // 0.6 seconds after Resume the countdown reads 3 and time is still stopped. Three more
        // seconds let it finish and the plane move again.
        Wait(0.6f);
        Assert.Contains("ResumeCountdown: 3", Screen);
        Assert.Equal(0, Time.timeScale);
        Wait(3);
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("[Resume]", Screen);
        Assert.NotEqual(position, Core.plane.transform.position);
        Click("Pause");
        // Quit from the pause menu returns to the menu and ends the run.
        Click("Quit");
        Assert.Contains("[Play]", Screen);
        Assert.False(Core.Started);
    }

    [Fact]
    public void TheNoAdsPurchaseIsRefusedByTheBillingStandIn()
    {
        // The default UnpaidStore refuses the purchase, which is logged as failed. NO_AD stays 0,
        // so the button and interstitials remain.
        Click("NoAds");
        Assert.Contains("failed", Log.ToString());
        Assert.Equal(0, Inventory.GetCount(SavedDataTUType.NO_AD));
        Assert.Contains("[NoAds]", Screen);
        Click("TestAd");
        Assert.Contains("VideoAdCaption", Screen);
    }

    [Fact]
    public void ProgressSurvivesARestartAndResetDataStartsOver()
    {
        // Rich supplies the money so the lift upgrade can be paid before flying.
        Click("Rich");
        Click("UpgradeLift");
        Launch();
        // Four seconds of flight pass the Lighthouse unlock before the plane is sent to the
        // balloon.
        Wait(4);
        FlyInto(Balloon);
        FlyUntilCrash();
        // These values, taken before the restart, must come back from the save folder unchanged,
        // the idle clock included.
        long idleTime = App.savedDataController.SavedData.lastIdleGetTime;
        int currency = App.GetCurrencies();
        Restart();
        Assert.Equal(currency, App.GetCurrencies());
        Assert.Equal(1, Inventory.GetCount(SavedDataTUType.LIFT_LEVEL));
        Assert.True(App.GetBestScore() > 0);
        Assert.Equal(1, App.GetBalloonsCount());
        Assert.True(App.IsTargetUnlocked("Lighthouse"));
        Assert.Equal(idleTime, App.savedDataController.SavedData.lastIdleGetTime);
        // ResetData zeroes currency, best score, balloons, targets and upgrade levels, and the
        // zero currency persists through another restart.
        Click("ResetData");
        Assert.Equal(0, App.GetCurrencies() + App.GetBestScore() + App.GetBalloonsCount() + App.GetUnlockedTargetCount());
        Assert.Equal(0, Inventory.GetCount(SavedDataTUType.LIFT_LEVEL));
        Restart();
        Assert.Equal(0, App.GetCurrencies());
    }

    [Fact]
    public void TheDebugPanelSetsLevelsAndMoneyAndTestsAds()
    {
        // Setting a debug slider writes its value straight into the matching inventory count.
        Program.Find<Slider>("PowerLevel").value = 3;
        Program.Find<Slider>("LiftLevel").value = 2;
        Program.Find<Slider>("IdleLevel").value = 4;
        Assert.Equal(3, Inventory.GetCount(SavedDataTUType.POWER_LEVEL));
        Assert.Equal(2, Inventory.GetCount(SavedDataTUType.LIFT_LEVEL));
        Assert.Equal(4, Inventory.GetCount(SavedDataTUType.IDLE_LEVEL));
        Click("Fps");
        Assert.Contains("FpsCounter", Screen);
        Click("Rich");
        Assert.Equal(100000, App.GetCurrencies());
        Click("Poor");
        Assert.Equal(0, App.GetCurrencies());
        // NextLevel raises the stored level to 1, which shows as "Level: 2".
        Click("NextLevel");
        Assert.Equal(1, App.GetPlayerLevel());
        Assert.Contains("Level: 2", Screen);
        Click("TestRewardedAd");
        Assert.Contains("RewardedVideoAdCaption", Screen);
        // Skipping closes the rewarded ad so the plain interstitial can be checked next.
        Click("AdSkipped");
        Click("TestAd");
        Assert.Contains("VideoAdCaption", Screen);
    }

    [Fact]
    public void AnalyticsHearStartsUnlocksAndEnds()
    {
        Launch();
        FlyUntilCrash();
        // A resume after the run must log the resume activation next to the start, unlock and end
        // events.
        PlayerLoop.ApplicationPause(false);
        string log = Log.ToString();
        foreach (string line in new[] { "FB.ActivateApp", "GameAnalytics progression Start game", "FB.LogAppEvent game_start",
            "GameAnalytics design unlocktarget:Lighthouse", "GameAnalytics progression Complete game " + App.GetBestScore(),
            "GameAnalytics design playerLevel 0", "FB.LogAppEvent game_end", "FB activated on resume" })
        {
            Assert.Contains(line, log);
        }
    }

    [Fact]
    public void TheCameraAndTheWorldFollowThePlane()
    {
        Launch();
        Wait(1);
        Transform plane = Core.plane.transform;
        Camera cam = Core.cam.cam;
        // The camera rig sits exactly on the plane.
        Assert.Equal(plane.position, Core.cam.transform.position);
        float distToCenter = plane.position.magnitude;
        Assert.True(cam.farClipPlane > distToCenter);
        // Fog ends 100 units beyond the plane's distance from the world origin, checked to two
        // decimal places.
        Assert.Equal(distToCenter + 100, RenderSettings.fogEndDistance, 2);
        Assert.Equal(100, cam.layerCullDistances[LayerMask.NameToLayer("TransparentFX")]);
        Assert.Equal(6, Core.instanceCont.GetComponentsInChildren<Transform>().Count(t => t.name == "Cloud(Clone)"));
        Assert.Equal(cam.transform.rotation, Find<Camera>("StarsCamera").transform.rotation);
        Assert.Equal(cam.transform.rotation, Find<Common.FacingCamera>("Billboard").transform.rotation);
        Assert.True(Vector3.Distance(plane.position, Find<Shadow>("Shadow").transform.position) < 1.01f);
        var block = new MaterialPropertyBlock();
        Find<ColorBlock>("ColorBlock").GetComponent<Renderer>().GetPropertyBlock(block);
        Assert.Equal(Color.blue, block.GetColor("_Color"));
        Assert.True(Core.plane.targetDir.LastDistance > 0);
        Assert.Equal(80, Find<NotchTopMargin>("TopBar").GetComponent<RectTransform>().offsetMax.y);
        FlyUntilCrash();
        Wait(1);
        // A second after the crash the camera must be within 1 unit of GameOverPos. The distance
        // is passed as the failure message.
        Assert.True(Vector3.Distance(cam.transform.position, Find<Transform>("GameOverPos").position) < 1, Vector3.Distance(cam.transform.position, Find<Transform>("GameOverPos").position).ToString());
    }
}
