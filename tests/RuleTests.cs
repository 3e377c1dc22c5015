/*
 * Checks, one at a time, the rules the features rest on. These are how level tables extend past
 * their last entry, how the inventory counts and compares item types, the idle earnings window,
 * when pausing works, how reward popups pay and double, and which ads the no-ads item stops.
 * PaidPurchaseTests runs the purchase path with a paying store handed to the base constructor.
 */
using System;
using TORVEVIK.UnityToolkit;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, related cases together.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void LevelTablesGoOnPastTheirLastEntry()
    {
        CoreGameDef def = Core.def;
        var power = (PowerLevelDef)def.GetLevel(SavedDataTUType.POWER_LEVEL, 4);
        // Level 4 is three steps past entry 1, the last one, so the start and forward forces grow
        // by three post-adds each.
        Assert.Equal(def.powerLevels[1].startForce + 3 * def.postStartForceAdd, power.startForce);
        Assert.Equal(def.powerLevels[1].forwardForce + 3 * def.postForwardForceAdd, power.forwardForce);
        Assert.Equal(def.liftLevels[1].forwardForceDuration + 2 * def.postForwardForceDuration,
            ((LiftLevelDef)def.GetLevel(SavedDataTUType.LIFT_LEVEL, 3)).forwardForceDuration);
        // Blow levels don't grow: every index returns entry 0 itself.
        Assert.Same(def.blowLevels[0], def.GetLevel(SavedDataTUType.BLOW_LEVEL, 5));
        // The idle rate multiplies by 1.5 per step past entry 1. Level 3 is two steps, so the
        // factor is 2.25.
        Assert.Equal(def.idleLevels[1].rewardsPerMinute * 1.5f * 1.5f,
            ((IdleLevelDef)def.GetLevel(SavedDataTUType.IDLE_LEVEL, 3)).rewardsPerMinute, 3);
        Assert.Equal(def.costsLevels[1].count + 2 * def.postCostQtyInc, def.GetLevelCost(3).count);
        Assert.Equal(SavedDataTUType.CURRENCY, def.GetLevelCost(3).type);
        Assert.Equal(def.distLevels[2] + 3 * def.postDistInc, def.GetDistLevel(5));
        Assert.Equal(def.rewardLevels[1].count + 3 * def.postRewardInc, def.GetLevelReward(4).count);
        Assert.Same(def.powerLevels[0], def.GetLevel(SavedDataTUType.POWER_LEVEL, 0));
        // Types with no level table give null.
        Assert.Null(def.GetLevel(SavedDataTUType.CURRENCY, 0));
    }

    [Fact]
    public void InventoryCountsPaysAndComparesTypesByValue()
    {
        var inventory = new SavedDataInventory();
        var currency = new SavedDataTUType(SavedDataTUCategory.CURRENCY);
        // Types compare by value. A new CURRENCY equals the static one and hashes the same, while
        // another id or category differs.
        Assert.True(currency == SavedDataTUType.CURRENCY && currency.Equals(SavedDataTUType.CURRENCY));
        Assert.Equal(currency.GetHashCode(), SavedDataTUType.CURRENCY.GetHashCode());
        Assert.True(new SavedDataTUType(SavedDataTUCategory.CURRENCY, "gold") != SavedDataTUType.CURRENCY);
        Assert.True(SavedDataTUType.NO_AD != SavedDataTUType.CURRENCY && SavedDataTUType.NO_AD != null);
        Assert.Equal(0, inventory.GetCount(currency));
        var reward = new SavedDataTU(currency, 40);
        inventory.AddReward(reward);
        // The inventory keeps its own count, so changing the reward afterwards leaves 40.
        reward.count = 1000;
        Assert.Equal(40, inventory.GetCount(SavedDataTUType.CURRENCY));
        // HasCost holds at exactly the count and fails one above it. Paying 30 of 40 leaves 10.
        Assert.False(inventory.HasCost(new SavedDataTU(SavedDataTUType.CURRENCY, 41)));
        Assert.True(inventory.HasCost(new SavedDataTU(SavedDataTUType.CURRENCY, 40)));
        inventory.PayCost(new SavedDataTU(SavedDataTUType.CURRENCY, 30));
        Assert.Equal(10, inventory.GetCount(currency));
        Assert.False(inventory.HasCost(new SavedDataTU(SavedDataTUType.POWER_LEVEL, 1)));
    }

    [Fact]
    public void IdleEarningsWaitTheMinimumAndStopAtTheMaximum()
    {
        SavedData saved = App.savedDataController.SavedData;
        // Five seconds away is below the minimum, so no popup appears. Three hours pays 600, the
        // capped amount, which Double with a watched ad turns into 1200 and which restarts the
        // idle clock.
        saved.lastIdleGetTime = (DateTime.UtcNow - TimeSpan.FromSeconds(5)).Ticks;
        Wait(0.1f);
        Assert.DoesNotContain("IdlePopup", Screen);
        saved.lastIdleGetTime = (DateTime.UtcNow - TimeSpan.FromHours(3)).Ticks;
        Wait(1);
        Assert.Contains("IdlePopupCurrency: 600", Screen);
        Click("Double");
        Click("AdWatched");
        Assert.Equal(1200, App.GetCurrencies());
        Assert.True(saved.lastIdleGetTime > (DateTime.UtcNow - TimeSpan.FromMinutes(1)).Ticks);
        PlayerLoop.ApplicationPause(false);
        Wait(0.5f);
        Assert.DoesNotContain("IdlePopup", Screen);
    }

    [Fact]
    public void PauseWorksOnlyDuringARunAndResumesInRealTime()
    {
        PauseController pause = Core.pauseController;
        // Pausing before a launch is ignored, and Resume while not paused starts no countdown.
        pause.Pause();
        Assert.False(pause.Paused);
        Launch();
        pause.Resume();
        Assert.False(pause.Resuming);
        pause.Pause();
        pause.Resume();
        // The countdown runs in real time: one second into the three-second countdown, 2 remain,
        // checked to one decimal.
        Wait(1);
        Assert.True(pause.Paused && pause.Resuming);
        Assert.Equal(2, pause.ResumingRemainingTime, 1);
        Wait(2.1f);
        Assert.False(pause.Paused || pause.Resuming);
        pause.Pause();
        // Quitting clears the pause and restores a time scale of 1.
        App.Quit();
        Assert.False(pause.Paused);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RewardsPopupsPayOnceAndDoubleOnlyAfterAWatchedAd()
    {
        // A huge first distance means no level is reached, so only the run reward is paid.
        Core.def.distLevels[0] = 100000;
        Launch();
        FlyUntilCrash();
        int won = App.PendingGameResult.currencyWon;
        Click("Double");
        Click("AdWatched");
        Assert.Equal(2 * won, App.GetCurrencies());
        // A second AdWatched, with no ad left to close, pays nothing more.
        Click("AdWatched");
        Wait(1);
        Assert.Equal(2 * won, App.GetCurrencies());
        Assert.Contains("[Play]", Screen);

        Launch();
        FlyUntilCrash();
        int second = App.PendingGameResult.currencyWon;
        Click("Double");
        // A skipped ad still pays the single reward once and removes the Collect button.
        Click("AdSkipped");
        Assert.Equal(2 * won + second, App.GetCurrencies());
        Assert.DoesNotContain("[Collect]", Screen);
        // Calling collect on this popup directly afterwards must not pay again.
        var popup = Scene.Root.GetComponentsInChildren<UIRewardsPopup>(true)[2];
        popup.CollectAndQuit();
        popup.HideDone();
        Assert.Equal(2 * won + second, App.GetCurrencies());
    }

    [Fact]
    public void InterstitialsStopWithNoAdButRewardedAdsStay()
    {
        var ads = App.adController;
        bool done = false;
        // The action waits for the interstitial to close, and a skip counts as closing.
        ads.DoActionWithAd(() => done = true);
        Assert.False(done);
        Click("AdSkipped");
        Assert.True(done);
        string result = null;
        ads.DoActionWithRewardedAd(() => result = "rewarded", () => result = "not rewarded");
        Click("AdSkipped");
        Assert.Equal("not rewarded", result);
        // With NO_AD owned, interstitials run their action at once, but rewarded ads still show
        // and reward.
        Inventory.SetCount(SavedDataTUType.NO_AD, 1);
        done = false;
        ads.DoActionWithAd(() => done = true);
        Assert.True(done);
        ads.DoActionWithRewardedAd(() => result = "rewarded", () => result = "not rewarded");
        Click("AdWatched");
        Assert.Equal("rewarded", result);
    }
}

/// <summary>The no-ads purchase with a store that pays, which only tests may plug in.</summary>
public class PaidPurchaseTests : GameTest
{
    /// <summary>
    /// The store is static and shared by instances, so the test clears its receipts first.
    /// </summary>
    private static readonly PaidStore Store = new PaidStore();

    public PaidPurchaseTests() : base(Store)
    {
    }

    [Fact]
    public void ABoughtOrRestoredNoAdsHidesTheButtonAndSkipsInterstitials()
    {
        Store.Receipts.Clear();
        Click("NoAds");
        Assert.Equal(1, Inventory.GetCount(SavedDataTUType.NO_AD));
        Assert.DoesNotContain("[NoAds]", Screen);
        Click("TestAd");
        Assert.DoesNotContain("VideoAdCaption", Screen);
        // The count is cleared and saved, and after the restart the store's receipt brings NO_AD
        // back to 1.
        Inventory.SetCount(SavedDataTUType.NO_AD, 0);
        App.savedDataController.SaveData();
        Restart();
        Assert.Equal(1, Inventory.GetCount(SavedDataTUType.NO_AD));
        Assert.DoesNotContain("[NoAds]", Screen);
    }
}
