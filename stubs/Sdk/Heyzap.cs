// Stand-in for the Heyzap ads SDK (an ad service, not rebuilt): no ad is ever available unless a
// test's own call (MakeAvailableForTest) makes one available and says how the player leaves it;
// Show returns at once, as on a device; the display listener then hears "show" on the next frame
// and the incentivized result and "hide" on the frame after.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public delegate void NetworkCallbackListener(string network, string callback);
        public static void SetNetworkCallbackListener(NetworkCallbackListener listener) { }

        /// <summary>A shown ad: "show" on the next frame, the closing states on the frame after.</summary>
        internal static void Display(System.Action<string> say, params string[] closing)
        {
            Engine.Later(() =>
            {
                say("show");
                Engine.Later(() => { foreach (string state in closing) say(state); });
            });
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;
        static bool available;
        static HZInterstitialAd() { Engine.Resetting += () => { available = false; listener = null; }; }

        /// <summary>Test hook: the next Show displays an ad.</summary>
        public static void MakeAvailableForTest() { available = true; }
        public static void SetDisplayListener(AdDisplayListener l) { listener = l; }
        public static void Fetch() { Debug.Log("HZInterstitialAd.Fetch: no ad network here"); }
        public static bool IsAvailable() { return available; }
        public static void Show()
        {
            if (!available) { Engine.Later(() => listener?.Invoke("failed", "default")); return; }
            available = false;
            HeyzapAds.Display(state => listener?.Invoke(state, "default"), "hide");
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;
        static bool available, watchedToEnd;
        static HZIncentivizedAd() { Engine.Resetting += () => { available = false; listener = null; }; }

        /// <summary>Test hook: the next Show displays a rewarded video, watched to the end or not.</summary>
        public static void MakeAvailableForTest(bool watchToEnd) { available = true; watchedToEnd = watchToEnd; }
        public static void SetDisplayListener(AdDisplayListener l) { listener = l; }
        public static void Fetch() { Debug.Log("HZIncentivizedAd.Fetch: no ad network here"); }
        public static bool IsAvailable() { return available; }
        public static void Show()
        {
            if (!available) { Engine.Later(() => listener?.Invoke("failed", "default")); return; }
            available = false;
            HeyzapAds.Display(state => listener?.Invoke(state, "default"),
                watchedToEnd ? "incentivized_result_complete" : "incentivized_result_incomplete", "hide");
        }
    }
}
