// Stand-ins for the Facebook SDK (Facebook.Unity) and GameAnalytics (GameAnalyticsSDK): each event
// is logged, nothing is sent.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static void Init(InitDelegate onInitComplete)
        {
            Debug.Log("FB initialised");
            // Calls back before Init returns; the Facebook SDK calls it later, once initialisation
            // finishes.
            onInitComplete();
        }
        public static void ActivateApp() => Debug.Log("FB app activated");
        public static void LogAppEvent(string logEvent) => Debug.Log("FB event " + logEvent);
    }
}

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete }

    public static class GameAnalytics
    {
        public static void Initialize() => Debug.Log("GameAnalytics initialised");
        public static void NewProgressionEvent(GAProgressionStatus status, string progression, string score = null)
        {
            Debug.Log("GameAnalytics " + status + " " + progression + score);
        }
    }
}
