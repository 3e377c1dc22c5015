/*
 * Activates the Facebook SDK on launch and on each resume. When the SDK is not yet initialized, it
 * calls Init first and activates in the init callback, because initialization completes
 * asynchronously.
 */
using Facebook.Unity;
using UnityEngine;

public class FacebookController : MonoBehaviour
{
    void Awake()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            //Handle FB.Init
            FB.Init(() =>
            {
                Debug.Log("FB initialized on awake");
                FB.ActivateApp();

            });
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // A false pauseStatus means the app is resuming, and only then is activation logged.
        if (!pauseStatus)
        {
            //app resume

            if (FB.IsInitialized)
            {
                Debug.Log("FB activated on resume");
                FB.ActivateApp();
            }
            else
            {
                //Handle FB.Init
                FB.Init(() =>
                {
                    Debug.Log("FB initialized on resume");
                    FB.ActivateApp();
                });
            }
        }
    }
}
