// Stand-in for Unity Ads. There is no ad service here: once initialised with a game id an ad is
// ready, and showing one logs a line.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isSupported => Application.platform == RuntimePlatform.Android;
        public static bool isInitialized { get; private set; }

        static Advertisement() => Host.runStarted += () => isInitialized = false;

        public static void Initialize(string gameId, bool testMode) => isInitialized = !string.IsNullOrEmpty(gameId);

        public static bool IsReady() => isInitialized;

        public static void Show()
        {
            if (IsReady()) Debug.Log("Unity Ads: video ad shown");
        }
    }
}
