/*
 * Drives the in-game overlay from the core game's state. Each frame it reads the score, the
 * remaining blow time and the turn-tutorial conditions. Event listeners spawn pooled unlock
 * messages when a target or balloon is reached. Show resets the overlay for a new run: it releases
 * spawned children, zeroes the score counter and pops a perfect effect if the launch qualified.
 * The menu hides itself when the game reports its end.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVEVIK.UnityToolkit;
using TORVEVIK.UnityToolkit.UI;
using TORVEVIK.UnityToolkit.Pooling;

public class UICoreGame : UIMenu
{
    [SerializeField]
    private UIIncrementableCounter score;
    [SerializeField]
    private RectTransform spawnContainer;
    [SerializeField]
    private RectTransform poppingPerfectPrefab;
    [SerializeField]
    private RectTransform poppingPerfectPos;
    [SerializeField]
    private Image blowGauge;
    [SerializeField]
    private string unlockMessage;
    [SerializeField]
    private TextWrapper unlockTargetPrefab;
    [SerializeField]
    private GameObject turnTuto;
    [SerializeField]
    private float turnTutoMaxTime;

    public void Start()
    {
        // Targets and balloons share one handler, so both produce the same unlock message built
        // from the reached TargetPos.
        appController.coreGame.OnReachTarget.AddListener(OnUnlockTarget);
        appController.coreGame.OnReachBalloon.AddListener(OnUnlockTarget);
    }

    void OnUnlockTarget(TargetPos target)
    {
        // Parented to this menu rather than spawnContainer, so Clear does not release these
        // messages.
        var t = PoolsManager.InstantiatePrefab(unlockTargetPrefab, transform);
        // unlockMessage is a format string whose {0} receives the target's displayName.
        t.text = string.Format(unlockMessage, target.displayName);
        t.gameObject.SetActive(true);
    }

    public void Update()
    {
        if (score != null)
        {
            score.SetTargetValue(appController.coreGame.Score);
        }

        if (blowGauge != null)
        {
            var started = appController.coreGame.Started;
            blowGauge.gameObject.SetActive(started);
            if (started)
            {
                // The fraction of blow time left, so the gauge drains from 1 toward 0 during the
                // run.
                blowGauge.fillAmount = appController.coreGame.BlowRemainingTime/appController.coreGame.BlowMaxTime;
            }
        }

        if (turnTuto != null)
        {
            // The hint shows only until the player first turns, only after the plane has started,
            // and only during the first turnTutoMaxTime seconds of game time.
            turnTuto.SetActive(!appController.coreGame.HasTurned && appController.coreGame.plane.Started && appController.coreGame.GameTime< turnTutoMaxTime);
        }

    }

    public override void Show()
    {
        base.Show();
        Clear();
        appController.coreGame.OnGameEnded.RemoveListener(OnEnd);
        appController.coreGame.OnGameEnded.AddListener(OnEnd);
        if (score != null)
        {
            score.Init(0);
        }
        if (appController.coreGame.PerfectLaunch)
        {
            PopPerfect();
        }
    }

    void Clear()
    {
        if (spawnContainer==null)
        {
            return;
        }
        // Pooled children go back to their pools first, and the loop then releases every remaining
        // child.
        PoolsManager.ReleaseAllPooledChildren(spawnContainer);
        foreach (Transform child in spawnContainer)
        {
            PoolsManager.ReleaseObject(child.gameObject);
        }
    }

    void OnEnd()
    {
        Hide();
    }

    public void Pause()
    {
        appController.coreGame.pauseController.Pause();
    }

    void PopPerfect()
    {
        var curr = PoolsManager.InstantiatePrefab(poppingPerfectPrefab, spawnContainer);
        curr.gameObject.SetActive(true);
        // anchoredPosition is relative to each element's own anchors and parent, and the instance
        // takes the marker's value under spawnContainer.
        curr.anchoredPosition = poppingPerfectPos.anchoredPosition;
    }

    void AlignToScorer(RectTransform transform, Transform scorer)
    {
        var align = transform.GetComponent<UIAlignToWorldPosition>();
        if (align != null)
        {
            align.targetPosition = scorer.transform.position;
            align.AlignNow();
        }
    }
}
