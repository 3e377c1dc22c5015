/*
 * Top-level UI switcher. In Awake it hands the AppController to every child UIMenu, inactive ones
 * included, and then listens for game start, pause, resume, result and exit. Game start and exit
 * show their menu and hide all others through UIMenusController, while game over and pause are
 * shown on top.
 */
using TORVEVIK.UnityToolkit.UI;
using UnityEngine;

public class UIRootController : MonoBehaviour
{

	[SerializeField]
	private AppController appController;
	public UIMainMenu mainMenu;
	public UICoreGame coreGame;
	public UIGameOver gameOver;
    public UIPause pause;

	void Awake()
	{
		// Menus receive their controller here, before their own Start methods subscribe through
		// it.
		InitSubMenus();
		appController.onGameExited.AddListener(OnGameExited);
        appController.onGameResult.AddListener(OnCoreGameEnded);
        appController.coreGame.onGameStarted.AddListener(OnCoreGameStarted);
        appController.coreGame.pauseController.onGamePaused.AddListener(OnCoreGamePaused);
        appController.coreGame.pauseController.onGameResumed.AddListener(OnCoreGameResumed);
	}

	void Start ()
    {
        if (mainMenu != null)
        {
            mainMenu.Show();
        }
    }

    private void OnCoreGameResumed()
    {
        if (pause != null)
        {
            pause.Hide();
        }
    }

    private void OnCoreGamePaused()
    {
        if (pause != null)
        {
            pause.Show();
        }
    }

    void InitSubMenus()
	{
        var menus = this.GetComponentsInChildren<UIMenu>(true);
        foreach(var m in menus)
        {
            m.Setup(appController);
        }
    }

    public void OnGameExited()
    {
        if (mainMenu != null)
        {
            mainMenu.Show();
        }
        // Needs a UIMenusController on this same object.
        GetComponent<UIMenusController>().HideAllExcept(mainMenu);
    }

    public void OnCoreGameStarted()
    {
        if (coreGame != null)
        {
            coreGame.Show();
        }
        GetComponent<UIMenusController>().HideAllExcept(coreGame);
    }
    public void OnCoreGameEnded()
    {
        if (gameOver != null)
        {
            gameOver.Show();
        }
    }
}
