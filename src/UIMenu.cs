/*
 * Base menu that receives the shared AppController in Setup and then runs the OnSetup hook.
 */
using UnityEngine;
using TORVEVIK.UnityToolkit.UI;


public class UIMenu : UIMenuBase
{
    protected AppController appController;

    public void Setup(AppController controller)
    {
        appController = controller;
        OnSetup();
    }

    public virtual void OnSetup()
    {
        
    }
}
