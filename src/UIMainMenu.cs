/*
 * Main menu that shows the best score, the level and the version. It refreshes the four upgrade
 * buttons and the no-ad button when upgrades, currency or purchases change. Every frame it checks
 * for pending idle or level-up rewards to present in popups, picks the tutorial hint and sizes the
 * launch power gauge. StartGame starts the core game and hides the menu.
 */
using TORVEVIK.UnityToolkit;
using UnityEngine;

public class UIMainMenu : UIMenu
{
   [SerializeField]
   private TextWrapper score;
   [SerializeField]
   private TextWrapper lastLevel;
   [SerializeField]
   private TextWrapper version;

   [SerializeField]
   private UIUpgradeButton powerUpgrade;
   [SerializeField]
   private UIUpgradeButton liftUpgrade;
   [SerializeField]
   private UIUpgradeButton blowUpgrade;
   [SerializeField]
   private UIUpgradeButton idleUpgrade;
   [SerializeField]
   private UIRewardsPopup rewardsPopup;
   [SerializeField]
   private UILevelUpPopup levelUpPopup;
   [SerializeField]
   private string idleRewardReasonTxt;
   [SerializeField]
   private string levelUpMessage;
   [SerializeField]
   private GameObject aimTuto;
   [SerializeField]
   private GameObject launchTuto;
   [SerializeField]
   private GameObject upgradeTuto;
   [SerializeField]
   private RectTransform powerGauge;
   [SerializeField]
   private GameObject noAdButton;
   public void Start()
	{
	   appController.onUpgradesChanged.AddListener(RefreshUpgrades);
	   appController.onCurrenciesChanged.AddListener(RefreshUpgrades);
       appController.onIapPurchase.AddListener(RefreshNoAd);
   }

   public override void Show()
   {
        base.Show();
        UpdateBestScore();
        if (version!=null)
        {
            version.text = VersionUtils.GetVersionData().GetVersionLongName();
        }

        if (lastLevel!= null)
        {
            lastLevel.text = (appController.GetCurrentLevel()+1).ToString();
        }

        RefreshUpgrades();
        RefreshNoAd();
    }

   void RefreshNoAd()
   {
       // The button stays visible while the NO_AD count is zero or below.
       noAdButton.SetActive(appController.savedDataController.SavedData.inventory.GetCount(SavedDataTUType.NO_AD)<=0);
   }

   public void Update()
   {
       // Each check skips while its popup is already active, so a pending reward opens its popup
       // once rather than every frame.
       OpenIdlePopupIfNeeded();
       OpenLevelUpPopupIfNeeded();
       // First launch means the power upgrade is still at level index 0 and already affordable.
       var firstLaunch = appController.GetCurrentLevelsHandler().PowerLevel.levelIdx == 0 &&
                          appController.CanUpgrade(appController.GetCurrentLevelsHandler().PowerLevel);
       // On first launch the upgrade hint shows before the game starts, and otherwise the launch
       // hint shows while aiming.
       upgradeTuto.SetActive(firstLaunch && !appController.coreGame.Started);
       launchTuto.SetActive(!firstLaunch && appController.coreGame.Aiming);

       var newAnchor = powerGauge.anchorMax;
       // The gauge's top anchor follows the launch force ratio, so the bar grows up from its
       // bottom anchor as force builds.
       newAnchor.y = appController.coreGame.LaunchForceRatio;
       powerGauge.anchorMax = newAnchor;
   }

   public void OpenIdlePopupIfNeeded()
   {
       if (appController.idleController.ShouldGiveIdleRewards() && !rewardsPopup.gameObject.activeSelf)
       {
           var rewards = appController.idleController.GetPendingIdleRewards();
           // Collecting applies the pending idle rewards, and doubling is always offered for them.
           rewardsPopup.ShowWithRewards(rewards.count, idleRewardReasonTxt, appController.idleController.ApplyPendingIdleRewards, DoubleOfflineRewards);
       }
   }

   void DoubleOfflineRewards(System.Action cb)
    {
       appController.DoubleIdleRewards(()=> {
           // Applies the doubled rewards, and then cb, the popup's collect step, spawns coins and
           // hides it.
           appController.idleController.ApplyPendingIdleRewards();
           cb();
       });
   }
   public void OpenLevelUpPopupIfNeeded()
   {
       if (appController.PendingLevelUp != null && !levelUpPopup.gameObject.activeSelf)
       {
           levelUpPopup.ShowWithLevel(appController.PendingLevelUp.rewards.count,
               string.Format(levelUpMessage, appController.GetPlayerLevel()), 
               appController.PendingLevelUp.prevLevel, appController.PendingLevelUp.newLevel, 
               appController.ApplyLevelUp,
               appController.PendingLevelUp.doubled ? null : (System.Action<System.Action>)DoubleLevelUp);
       }
   }

   void DoubleLevelUp(System.Action cb)
   {
       appController.DoubleLevelUp(()=>
       {
           appController.ApplyLevelUp();
           cb();
       });
   }

   void RefreshUpgrades()
	{
		LevelsHandler levels = appController.GetCurrentLevelsHandler();

        // Unity's Object truth test also treats a destroyed button as absent.
        if(powerUpgrade)
        {
            powerUpgrade.Refresh(levels, appController);
        }
        if(liftUpgrade)
        {
            liftUpgrade.Refresh(levels, appController);
        }
        if(blowUpgrade)
        {
            blowUpgrade.Refresh(levels, appController);
        }

        
        if(idleUpgrade)
        {
            idleUpgrade.Refresh(levels, appController);
        }
    }

    public void StartGame()
    {
        appController.coreGame.Go();
        OnInteraction("hide");
        Hide();
    }

    void UpdateBestScore()
    {
        if (score != null)
        {
            score.text = appController.savedDataController.SavedData.inventory.GetCount(SavedDataTUType.BEST_SCORE_DEFAULT)
                .ToString();
        }

    }
}
