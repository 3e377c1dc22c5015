/*
 * Button for one upgrade type. Refresh shows its cost and one-based level and marks the animator
 * ready when the upgrade is affordable. A click asks AppController to upgrade, and the upgrade
 * animation plays only on success.
 */
using TORVEVIK.UnityToolkit.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIUpgradeButton : MonoBehaviour
{
    [SerializeField]
    private UIIncrementableCounter cost;

    [SerializeField]
    private UIIncrementableCounter level;

    
    [SerializeField]
    public SavedDataTUType type;

    [SerializeField]
    Button button;
    [SerializeField]
    private Animator animator;
    
    AppController app;

    void Start()
    {
        button.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        if( app.Upgrade(type))
        {
            animator.SetTrigger("upgrade");
        }
    }

    public void Refresh(LevelsHandler levels, AppController app)
    {
        // OnClick relies on the controller stored here, so Refresh must run before the first
        // click.
        this.app = app;
        var lvl = levels.GetLevel(type);
        var canUp = app.CanUpgrade(lvl);
        cost.Init(app.GetLevelCost(lvl).count);
        level.Init(lvl.levelIdx + 1);
        if(animator != null)
        {
            animator.SetBool("ready", canUp);
        }
    }
}
