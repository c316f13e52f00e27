// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad service here. A placement is ready once
// initialised while fill is on; a shown ad is printed and reports Finished on the next frame.
using System;
using System.Collections;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>
        /// Whether Unity Ads has ads to serve; the Player and tests set it.
        /// </summary>
        public static bool fill = true;
        private static bool s_Initialized;
        private static AdvertisementRunner s_Runner;

        public static void Initialize(string gameId, bool testMode)
        {
            s_Initialized = true;
            Debug.Log($"unity ads init {gameId}{(testMode ? " (test mode)" : "")}");
        }

        public static bool IsReady(string placementId) => s_Initialized && fill;

        /// <summary>
        /// The result comes on a later frame, never inside Show.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log($"unity ads {placementId} shows");
            if (s_Runner == null)
            {
                s_Runner = new GameObject("[UnityAds]").AddComponent<AdvertisementRunner>();
            }
            s_Runner.StartCoroutine(Finish(options));
        }

        private static IEnumerator Finish(ShowOptions options)
        {
            yield return null;
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }

    /// <summary>
    /// Runs the result coroutines, on a hidden GameObject made again after a scene reset.
    /// </summary>
    internal sealed class AdvertisementRunner : MonoBehaviour
    {
    }
}
