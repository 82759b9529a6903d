// Stand-in for the Unity Ads service (UnityEngine.Monetization, UnityEngine.Advertisements): ready once
// initialized; showing an ad or a banner logs it, and a shown ad counts as watched to the end.
using System;

namespace UnityEngine.Monetization
{
    public enum ShowResult { Finished }

    public class ShowAdPlacementContent
    {
        readonly string placement;
        internal ShowAdPlacementContent(string placement) { this.placement = placement; }

        public void Show(Action<ShowResult> finished = null)
        {
            Debug.Log("Ad: " + placement);
            finished?.Invoke(ShowResult.Finished);
        }
    }

    public static class Monetization
    {
        static bool initialized;
        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady(string placement) => initialized;
        public static ShowAdPlacementContent GetPlacementContent(string placement) => new ShowAdPlacementContent(placement);
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;
        public static bool isShowing => false;
        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady(string placement) => initialized;

        public static class Banner
        {
            public static void Show(string placement) => Debug.Log("Banner: " + placement);
        }
    }
}
