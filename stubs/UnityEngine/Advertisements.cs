// Stand-in of the Unity engine (UnityEngine.Advertisements): plain, only what the game's scripts call. A shown ad finishes at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Show(string placementId) => Show(placementId, null);
        public static void Show(string placementId, ShowOptions options)
        {
            EngineHost.ShownAds.Add(placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
