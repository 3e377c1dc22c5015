/*
 * Pause screen that shows its panel on Show. Once the pause controller starts resuming, it swaps
 * the panel for a countdown counter updated each frame.
 */
using TORVEVIK.UnityToolkit.UI;
using UnityEngine;
using UnityEngine.Events;

public class UIPause : UIMenu
{
    [SerializeField]
    private GameObject pausePanel;
    [SerializeField]
    private UIIncrementableCounter resumingCounter;

    public void Start()
    {
        appController.coreGame.pauseController.onGameResuming.AddListener(OnResuming);
    }

    void OnResuming()
    {
        pausePanel.SetActive(false);
        if (resumingCounter!=null)
        {
            resumingCounter.gameObject.SetActive(true);
        }
    }

    public override void Show()
    {
        base.Show();
        pausePanel.SetActive(true);
        if (resumingCounter != null)
        {
            resumingCounter.gameObject.SetActive(false);
        }
    }

    public void Resume()
    {
        appController.coreGame.pauseController.Resume();
    }

    public void Quit()
    {
        appController.Quit();
    }

    private void Update()
    {
        if (resumingCounter != null && appController.coreGame.pauseController.Resuming)
        {
            // Truncating and then adding 1 means 2.4 s shows 3 and 0.3 s shows 1, so 0 never
            // appears while resuming.
            resumingCounter.SetTargetValue((int)appController.coreGame.pauseController.ResumingRemainingTime+1);
        }
    }
}
