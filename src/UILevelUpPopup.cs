/*
 * Rewards popup that also shows the player level before and after a level-up, both shifted from
 * zero-based to one-based.
 */
using System;
using UnityEngine;

public class UILevelUpPopup : UIRewardsPopup
{
    [SerializeField]
    private TextWrapper levelBeforeTxt;

    [SerializeField]
    private TextWrapper levelAfterTxt;

    public override void ShowWithRewards(int currencyWon, string reasonMessage, Action collectCallback, Action<Action> doubleCallback)
    {
        base.ShowWithRewards(currencyWon, reasonMessage, collectCallback, doubleCallback);
    }

    public void ShowWithLevel(int currencyWon, string reasonMessage, int levelBefore, int levelAfter, Action collectCallback, Action<Action> doubleCallback)
    {
        ShowWithRewards(currencyWon, reasonMessage, collectCallback, doubleCallback);
        // Set after ShowWithRewards, which has already called Show, so the texts change on the
        // open popup.
        levelBeforeTxt.text = (levelBefore+1).ToString();
        levelAfterTxt.text = (levelAfter+1).ToString();
    }
}
