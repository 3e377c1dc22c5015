/*
 * Popup that shows the currency won and a reason, then waits for collect or double. Collecting
 * spawns a burst of pooled coins and hides the popup, and HideDone disables it and runs the stored
 * collect callback. Doubling passes CollectAndQuit to the double callback, so the caller finishes
 * its own work before the popup collects.
 */
using TORVEVIK.UnityToolkit.Pooling;
using TORVEVIK.UnityToolkit.UI;
using UnityEngine;

public class UIRewardsPopup : UIMenu
{
    [SerializeField]
    private UIIncrementableCounter currency;

    [SerializeField]
    private TextWrapper reasonTxt;

    [SerializeField]
    private RectTransform coinPrefab;

    [SerializeField]
    private float maxCoinDelta;

    [SerializeField]
    private int coinCountRatio;

    [SerializeField]
    private int coinCountMax;

    [SerializeField]
    private GameObject doubleButton;

    private System.Action collectCallback;

    private System.Action<System.Action> doubleCallback;
    private int coinCount;
    private bool collected;

    public virtual void ShowWithRewards(int currencyWon, string reasonMessage, System.Action collectCallback, System.Action<System.Action> doubleCallback)
    {
        this.collectCallback = collectCallback;
        this.doubleCallback = doubleCallback;

        if (currency != null)
        {
            currency.SetTargetValue(currencyWon);
        }

        if (reasonTxt!=null)
        {
            reasonTxt.text = reasonMessage;
        }

        collected = false;
        // The coin count grows with the log of the reward. For example, 100 with coinCountRatio 3
        // gives ln 100 ≈ 4.6 × 3 = 13.8, which becomes 13 if coinCountMax allows, and rewards of 0
        // or 1 give 1 coin.
        coinCount = (int)Mathf.Clamp(Mathf.Log(currencyWon)*coinCountRatio, 1, coinCountMax);

        doubleButton.gameObject.SetActive(doubleCallback!=null);
        Show();
    }

    public void DoubleAndQuit()
    {
        // Ignores a second tap once collecting has begun.
        if (collected)
        {
            return;
        }

        if (doubleCallback != null)
        {
            doubleCallback(CollectAndQuit);
        }
    }

    public void CollectAndQuit()
    {
        if (collected)
        {
            return;
        }

        collected = true;

        for (int i = 0; i < coinCount; i++)
        {
            SpawnCoin();
        }

        Hide();
    }


    public void HideDone()
    {
        DisableNow();

        // The callback is cleared before it runs, so a repeated HideDone cannot invoke it twice.
        var clb = collectCallback;
        collectCallback = null;

        if (clb != null)
        {
            clb();
        }
    }

    void SpawnCoin()
    {
        var curr = PoolsManager.InstantiatePrefab(coinPrefab, transform);
        curr.anchoredPosition = new Vector2(Random.Range(-maxCoinDelta, maxCoinDelta),
            Random.Range(-maxCoinDelta, maxCoinDelta));
        // Integer Random.Range excludes 360, so the spin is 0 to 359 degrees.
        curr.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0,360));
        curr.gameObject.SetActive(true);
    }
}
