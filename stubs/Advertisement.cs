// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements), which can't be had here:
// it is ready once initialised and serves no ads; it prints where a video ad would play.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;

        public static bool IsReady() => initialized;

        public static void Show() => Console.WriteLine("video ad plays");
    }
}
