// Stand-in for the engine's ad service (UnityEngine.Advertisements): no ads are served here; once
// initialised it is ready, and a shown ad plays to the end after a short while and reports Finished.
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
        public const float adLength = 0.5f;
        private static string gameId;

        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string appId)
        {
            gameId = appId;
            Debug.Log("[UnityAds] initialised for " + appId);
        }

        public static bool IsReady()
        {
            return gameId != null;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("[UnityAds] playing an ad of zone " + zoneId);
            Engine.schedule(adLength, () =>
            {
                Debug.Log("[UnityAds] ad of zone " + zoneId + " played to the end");
                if (options != null && options.resultCallback != null)
                    options.resultCallback(ShowResult.Finished);
            });
        }
    }
}
