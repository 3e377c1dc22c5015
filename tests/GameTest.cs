/*
 * Base for scene tests. Each instance gets a fresh save folder, a purchase store, captured console
 * output and a newly loaded scene, plus helpers that press, release, wait and click through the
 * program's loop as a player would. Restart reloads the scene on the same folder, so saved
 * progress can be checked across launches. Dispose restores the console and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the game's scene with its own save folder, and plays it as the host does.</summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Everything the game prints lands here, so tests can search it for log lines such as
    /// vibration, analytics or purchase failures.
    /// </summary>
    protected readonly StringWriter Log = new StringWriter();
    private readonly TextWriter console = Console.Out;
    protected GameScene Scene;

    protected GameTest(IStore store = null)
    {
        // A GUID-named folder per test keeps one test's saves out of every other test.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "paperplane-tests", Guid.NewGuid().ToString("N"));
        // With no store given, purchases go to UnpaidStore.
        CodelessIAPStoreListener.Instance.store = store ?? new UnpaidStore();
        Console.SetOut(Log);
        Restart();
    }

    protected AppController App => Scene.App;
    protected CoreGameController Core => Scene.CoreGame;
    protected SavedDataInventory Inventory => App.savedDataController.SavedData.inventory;
    protected string Screen => Program.ScreenText();

    /// <summary>Quits the player and starts it again on the same save folder.</summary>
    protected void Restart()
    {
        PlayerLoop.Clear();
        // A fixed seed before loading makes the scene's random choices repeat from run to run.
        UnityEngine.Random.InitState(7);
        Scene = GameScene.Load();
        PlayerLoop.Frame();
    }

    public void Dispose()
    {
        PlayerLoop.Clear();
        Console.SetOut(console);
        if (Directory.Exists(Application.persistentDataPath))
        {
            Directory.Delete(Application.persistentDataPath, true);
        }
    }

    protected static void Wait(float seconds) => Program.Wait(seconds);

    protected static void Click(string button) => Assert.True(Program.Click(button), "no button " + button + " on screen");

    protected static void Press(float x, float y)
    {
        // The arguments x and y are fractions of the screen, so (0.5, 0.5) is its centre. Each
        // press or release takes one frame so the game sees it.
        Input.SetPointer(true, new Vector3(x * UnityEngine.Screen.width, y * UnityEngine.Screen.height, 0));
        PlayerLoop.Frame();
    }

    protected static void Release()
    {
        Input.SetPointer(false, Input.mousePosition);
        PlayerLoop.Frame();
    }

    /// <summary>Aims for that long, then taps the screen.</summary>
    protected void Launch(float aim = 0.5f)
    {
        Wait(aim);
        Press(0.5f, 0.5f);
        Release();
        Assert.True(Core.Started);
    }

    protected void FlyUntilCrash()
    {
        // At most 60 waits of half a second, so a run gets up to 30 seconds to end before the
        // assertion fails. The extra second afterwards lets the end screen appear.
        for (int i = 0; i < 60 && !Core.GameOver; i++)
        {
            Wait(0.5f);
        }
        Assert.True(Core.GameOver);
        Wait(1);
    }

    /// <summary>A run from launch to the main menu, collecting its reward.</summary>
    protected int PlayRun()
    {
        Launch();
        FlyUntilCrash();
        int won = App.PendingGameResult.currencyWon;
        Click("Collect");
        // Collect brings up an interstitial, and AdWatched closes it before the menu returns.
        Click("AdWatched");
        Wait(1);
        return won;
    }

    /// <summary>Puts the flying plane inside the zone of that target.</summary>
    protected void FlyInto(TargetPos target)
    {
        // Places the plane two units along the target's up axis from its origin, then lets a tenth
        // of a second pass so the zone reacts.
        Core.plane.transform.position = target.transform.position + target.transform.up * 2;
        Wait(0.1f);
    }

    /// <summary>
    /// Single throws unless exactly one target is displayed as Balloon.
    /// </summary>
    protected TargetPos Balloon => Core.instanceCont.GetComponentsInChildren<TargetPos>().Single(t => t.displayName == "Balloon");

    protected T Find<T>(string name) where T : Component => Program.Find<T>(name);
}
