// Stand-ins for the Unity Ads and Unity Analytics services (not Unity's code): nothing is sent anywhere.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>Always ready; showing logs the placement and reports nextResult, which only a test changes.</summary>
    public static class Advertisement
    {
        public static ShowResult nextResult = ShowResult.Finished;

        public static bool IsReady(string placementId) { return true; }
        public static void Show(string placementId) { Show(placementId, null); }
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement shown: " + placementId);
            options?.resultCallback?.Invoke(nextResult);
        }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>Each event is only logged.</summary>
    public static class AnalyticsEvent
    {
        public static void LevelStart(int levelIndex) { Debug.Log("Analytics: level start " + levelIndex); }
        public static void LevelComplete(int levelIndex) { Debug.Log("Analytics: level complete " + levelIndex); }
        public static void LevelFail(int levelIndex) { Debug.Log("Analytics: level fail " + levelIndex); }
    }
}
