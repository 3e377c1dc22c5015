/*
 * Grants currency for time away, measured from a saved timestamp. SetConf must run before any
 * reward query because conf supplies the duration limits and the rate. Rewards are two-phase:
 * GetPendingIdleRewards snapshots the amount and the current time and blocks further offers;
 * DoubleRewards may double that amount once; ApplyPendingIdleRewards credits it, raises
 * onRewardsGivenEvent and saves the snapshot time as the new start. Offers are re-enabled on Start
 * and on every resume.
 */
using System;
using TORVEVIK.UnityToolkit.Inventory;
using UnityEngine;
using UnityEngine.Events;

public class IdleController : MonoBehaviour
{
    public class RewardEvent : UnityEvent<SavedDataTU> {}

    public SavedDataController savedDataController;

    private IdleConf conf;
    /// <summary>
    /// Multiplies elapsed time before clamping. It is 1 from Start unless SetIdleSpeed changes it.
    /// </summary>
    private int idleSpeed;

    private bool shouldGiveRewards;

    private SavedDataTU pendingIdleRewards;
    private System.DateTime pendingIdleTime;
    private bool hasPending;
    private bool doubled;

    public RewardEvent onRewardsGivenEvent = new RewardEvent();
    


    public void Start()
    {
        shouldGiveRewards = true;
        idleSpeed = 1;
        doubled = false;
    }

    public void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            shouldGiveRewards = true;
        }
    }

    public void SetConf(IdleConf conf)
    {
        this.conf = conf;
        InitIdle();
    }

    public void InitIdle()
    {
        // A negative value marks a save that never had an idle start. Stamping now means the first
        // session earns nothing for earlier time.
        if (savedDataController.SavedData.lastIdleGetTime < 0)
        {
            savedDataController.SavedData.lastIdleGetTime = System.DateTime.UtcNow.Ticks;
            savedDataController.SaveData();
        }
    }

    public bool ShouldGiveIdleRewards()
    {
        if (!shouldGiveRewards)
            return false;

        var duration = GetIdleDurations();
        var minDuration = TimeSpan.FromSeconds(conf.minIdleDurationSeconds);

        // The duration must strictly exceed the minimum, and the amount must round down to at
        // least one currency.
        if (duration > minDuration)
        {
            return GetCurrentIdleRewards().count > 0;
        }

        return false;
    }

    private SavedDataTU GetCurrentIdleRewards()
    {
        var duration = GetIdleDurations();
        double minutes = duration.TotalMinutes;

        // Truncated toward zero. For example, a rate of 2.5 per minute over 7.5 minutes gives
        // 18.75, so 18 is paid.
        var rewards = new SavedDataTU(SavedDataTUType.CURRENCY, (int) (conf.rewardsPerMinute * minutes));
        return rewards;
    }

    public SavedDataTU GetPendingIdleRewards()
    {
        // The start point becomes the snapshot time, not the apply time. Time spent deciding on
        // the offer counts toward the next period.
        pendingIdleTime = System.DateTime.UtcNow;
        pendingIdleRewards = GetCurrentIdleRewards();
        doubled = false;
        hasPending = true;
        shouldGiveRewards = false;
        return pendingIdleRewards;
    }

    public void DoubleRewards()
    {
        // Doubling is allowed at most once per snapshot. GetPendingIdleRewards and
        // ApplyPendingIdleRewards reset the flag.
        if (!doubled)
        {
            pendingIdleRewards.count *= 2;
            doubled = true;
        }
    }

    public void ApplyPendingIdleRewards()
    {
        if (!hasPending)
            return;

        savedDataController.SavedData.inventory.AddReward(pendingIdleRewards);

        onRewardsGivenEvent.Invoke(pendingIdleRewards);

        savedDataController.SavedData.lastIdleGetTime = pendingIdleTime.Ticks;
        savedDataController.SaveData();

        hasPending = false;
        doubled = false;
    }

    public void SetIdleSpeed(int speed)
    {
        idleSpeed = speed;
    }

    private System.TimeSpan GetIdleDurations()
    {
        DateTime lastIdleTime = new DateTime(savedDataController.SavedData.lastIdleGetTime);
        // A stored time in the future, such as after the device clock moves back, yields no idle
        // time instead of a negative span.
        if (lastIdleTime > DateTime.UtcNow)
        {
            return TimeSpan.Zero;
        }
        var duration = DateTime.UtcNow - lastIdleTime;
        // Scaled by idleSpeed, then capped. For example, with speed 1, 5 hours away and a maximum
        // of 3600 seconds, 1 hour is used.
        duration = TimeSpan.FromTicks(duration.Ticks * idleSpeed);
        TimeSpan maxDur = TimeSpan.FromSeconds(conf.maxIdleDurationSeconds);
        if (duration > maxDur)
        {
            return maxDur;
        }
        
        return duration;
    }

}

public class IdleConf
{
    public double minIdleDurationSeconds;
    public double maxIdleDurationSeconds;
    public float rewardsPerMinute;
}
