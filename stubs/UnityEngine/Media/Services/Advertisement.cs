// Stand-in for Unity Ads' legacy API (UnityEngine.Advertisements): the ad service is not rebuilt; no ad is ever ready and Show reports Failed, unless a test serves one.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool initialized;
        private static bool served;
        private static ShowResult servedResult;

        static Advertisement()
        {
            StandIn.OnReset += Clear;
        }

        public static bool isInitialized
        {
            get { return initialized; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return served;
        }

        // Answers at once: the served result once, Failed otherwise.
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = served ? servedResult : ShowResult.Failed;
            served = false;
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }

        // For tests: makes IsReady true and the next Show report the given result.
        public static void ServeForTest(ShowResult result)
        {
            served = true;
            servedResult = result;
        }

        private static void Clear()
        {
            initialized = false;
            served = false;
            servedResult = ShowResult.Failed;
        }
    }
}
