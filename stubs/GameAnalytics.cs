// Stand-in for the GameAnalytics service (GameAnalyticsSDK): writes each call as a log line; nothing
// is sent anywhere.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start, Complete }

    public static class GameAnalytics
    {
        public static void Initialize() => Debug.Log("GameAnalytics: initialized");

        public static void NewProgressionEvent(GAProgressionStatus status, string progression, int? score = null) =>
            Debug.Log($"GameAnalytics: {status} {progression} {score}".TrimEnd());
    }
}
