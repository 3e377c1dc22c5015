/*
 * Drives an achievements controller built on the toolkit base, using a two-value condition enum, a
 * counter in place of storage and a social provider that records each report as text. The test
 * fills the definition before activating the object and runs one frame. It then feeds progress and
 * checks that each achievement completes exactly once, reports 100 to the platform, and saves
 * after progress calls.
 */
using System.Collections.Generic;
using TORVEVIK.UnityToolkit.Achievements;
using UnityEngine;
using Xunit;

public enum TestCondition
{
    Runs,
    Targets,
}

public class TestAchievementDef : AchievementDef<TestCondition>
{
}

public class TestAchievementsDef : AchievementsDef<TestAchievementDef, TestCondition>
{
}

/// <summary>The game has no subclass of the toolkit's base: this one counts for the test.</summary>
public class TestAchievements : AchievementsControllerBase<TestAchievementsDef, TestAchievementDef, TestCondition>
{
    /// <summary>
    /// The controller reads and writes per-achievement progress here, so the test can look up
    /// states by id.
    /// </summary>
    public AchievementsData data = new AchievementsData();
    public int saves;

    protected override AchievementsData GetAchievementsData() => data;

    /// <summary>
    /// Nothing is written; each save only bumps this counter, which the test compares with the
    /// number of progress calls.
    /// </summary>
    protected override void SaveAchievementsData() => saves++;

    protected override void ListenToEvents()
    {
    }

    public void Count(TestCondition condition, int count) => IncrementType(condition, count);
}

public class TestSocialProvider : ISocialAchievementsProvider
{
    public readonly List<string> reported = new List<string>();

    /// <summary>
    /// Calls back at once, so loading completes within the first frame.
    /// </summary>
    public override void Load(System.Action onLoaded) => onLoaded();

    public override void ReportAchievement(string id, double progress) => reported.Add(id + " " + progress);
}

public class AchievementsTests
{
    [Fact]
    public void ProgressCompletesEachAchievementOnce()
    {
        PlayerLoop.Clear();
        var go = new GameObject("Achievements");
        // Kept inactive while components are added, so their Unity startup runs only after the
        // definition and provider are assigned below.
        go.SetActive(false);
        var definition = ScriptableObject.CreateInstance<TestAchievementsDef>();
        definition.achievements.Add(new TestAchievementDef { id = "runs", platformId = "p_runs", conditionType = TestCondition.Runs, targetCount = 3 });
        definition.achievements.Add(new TestAchievementDef { id = "targets", platformId = "p_targets", conditionType = TestCondition.Targets, targetCount = 1 });
        var achievements = go.AddComponent<TestAchievements>();
        var social = go.AddComponent<TestSocialProvider>();
        GameScene.Set(achievements, "definition", definition, "socialProvider", social);
        var done = new List<string>();
        achievements.onAchievementDone.AddListener(a => done.Add(a.id));
        go.SetActive(true);
        PlayerLoop.Frame();

        // Runs has a target of 3. Counting 2 gives progress 2 and no completion.
        achievements.Count(TestCondition.Runs, 2);
        Assert.Empty(done);
        Assert.Equal(2, achievements.data.states.Find(s => s.id == "runs").progress);
        // The next 2 would reach 4, but stored progress stops at 3 and the listener fires on this
        // crossing call only. The following 1 adds nothing and fires nothing.
        achievements.Count(TestCondition.Runs, 2);
        achievements.Count(TestCondition.Runs, 1);
        Assert.Equal(new[] { "runs" }, done);
        Assert.Equal(3, achievements.data.states.Find(s => s.id == "runs").progress);
        // Setting Targets to 5 passes its target of 1 in one step, so it completes just as a
        // counted increase would.
        achievements.SetType(TestCondition.Targets, 5);
        Assert.Equal(new[] { "runs", "targets" }, done);
        Assert.Equal(new[] { "p_runs 100", "p_targets 100" }, social.reported);
        // Four progress calls were made, and four saves are expected.
        Assert.Equal(4, achievements.saves);
        PlayerLoop.Clear();
    }
}
