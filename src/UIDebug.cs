/*
 * Debug panel that mirrors the current power, lift and idle level indices in three 0–100 sliders
 * and writes slider changes back through AppController.SetLevel. It also toggles an FPS display
 * that starts hidden.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIDebug: MonoBehaviour
{
    [SerializeField]
    private AppController app;
    [SerializeField]
    private Slider powerLevel;
    [SerializeField]
    private Slider liftLevel;
    [SerializeField]
    private Slider offlineLevel;
    [SerializeField]
    private GameObject fps;

    void Start()
    {
        fps.SetActive(false);
        // Runs before the listeners are attached, so this first fill writes nothing back. On later
        // game starts, assigning a different Slider.value raises onValueChanged, and SetLevel then
        // receives the index just read.
        UpdateLevels();
        app.coreGame.onGameStarted.AddListener(UpdateLevels);
        powerLevel.onValueChanged.AddListener(OnPowerChanged);
        offlineLevel.onValueChanged.AddListener(OnOfflineCHanged);
        liftLevel.onValueChanged.AddListener(OnLiftChanged);
    }

    private void UpdateLevels()
    { 
        var currLevels =  app.GetCurrentLevelsHandler();
        powerLevel.minValue = 0;
        powerLevel.maxValue = 100;
        powerLevel.value = currLevels.PowerLevel.levelIdx;
        liftLevel.minValue = 0;
        liftLevel.maxValue = 100;
        liftLevel.value = currLevels.LiftLevel.levelIdx;
        offlineLevel.minValue = 0;
        offlineLevel.maxValue = 100;
        offlineLevel.value = currLevels.IdleLevel.levelIdx;

    }

    private void OnLiftChanged(float level)
    {
        // The float slider value is truncated, so 42.7 becomes level 42.
        app.SetLevel(SavedDataTUType.LIFT_LEVEL, (int)level);
    }

    private void OnPowerChanged(float level)
    {
        app.SetLevel(SavedDataTUType.POWER_LEVEL, (int) level);
    }

    private void OnOfflineCHanged(float level)
    {
        app.SetLevel(SavedDataTUType.IDLE_LEVEL, (int) level);
    }

    public void ToggleFps()
    {
        fps.SetActive(!fps.activeSelf);
    }
}
