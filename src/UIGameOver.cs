/*
 * Game-over screen that presents the pending game result. It animates the score, shows the elapsed
 * time and flags a new best. The won currency goes to a rewards popup, where collect or double
 * applies the result and then leaves through PostEndGame.
 */
using UnityEngine;
using TORVEVIK.UnityToolkit.UI;
using UnityEngine.UI;

public class UIGameOver : UIMenu
{
    [SerializeField]
    private UIIncrementableCounter scoreCounter;
    [SerializeField]
    private UIIncrementableCounter timeCounter;
    [SerializeField]
    private UIRewardsPopup rewardsPopup;
    [SerializeField]
    private GameObject best;
    [SerializeField]
    private Image progressionGauge;
    [SerializeField]
    private string rewardReasonTxt;

    public void Start()
    {
    }

    public override void Show()
    {
        base.Show();
        var score = appController.PendingGameResult.score;
        if (scoreCounter != null)
        {
            scoreCounter.SetTargetValue(score);
        }

        if (rewardsPopup != null)
        {
            rewardsPopup.ShowWithRewards(appController.PendingGameResult.currencyWon, rewardReasonTxt, ApplyAndQuit,
                appController.PendingGameResult.doubled ? null : (System.Action<System.Action>) DoubleRewards);
        }

        if (best != null)
        {
             int bestScore = appController.savedDataController.SavedData.inventory.GetCount(SavedDataTUType.BEST_SCORE_DEFAULT);
             // Uses >= so equalling the stored best also shows the badge.
             best.SetActive(score>=bestScore);
        }

        if (timeCounter!= null)
        {
            timeCounter.Init((int)appController.coreGame.GameTime);
        }
    }

    public void DoubleRewards(System.Action cb)
    {
        appController.DoubleGameResult(() =>
        {
            appController.ApplyPendingGameResult();
            // cb is the popup's collect step, which spawns coins and hides it, and Quit follows.
            cb();
            Quit();
        });
    }

    public void ApplyAndQuit()
    {
        appController.ApplyPendingGameResult();
        Quit();
    }

    public void Quit()
    {
        OnInteraction("Quit");
        appController.PostEndGame();
    }
}
