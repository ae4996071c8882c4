/*
 * On Awake, caps the target frame rate at 30, starts GameAnalytics and then initializes the
 * Facebook SDK, calling ActivateApp once initialization completes.
 */
using Facebook.Unity;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SD_SdkManager : MonoBehaviour
{
    private void Awake()
    {
        Application.targetFrameRate = 30;
        GameAnalytics.Initialize();

        FB.Init(delegate ()
        {
            FB.ActivateApp();
        });
    }
}
