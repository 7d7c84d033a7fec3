// Stand-in for the Facebook SDK for Unity (a sign-in and sharing service, not rebuilt), with only
// what FacebookPost calls: Init calls back its two callbacks on the next frame; a share answers
// "not shared" (cancelled) on the next frame, unless a test's own call (PlayerSharesForTest) says
// the player shares.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }
    public interface IShareResult : IResult { }

    public static class FB
    {
        class ShareResult : IShareResult
        {
            public string Error { get { return null; } }
            public bool Cancelled { get; set; }
        }

        static bool playerShares;
        static FB() { Engine.Resetting += () => playerShares = false; }

        /// <summary>Test hook: the player completes the next share.</summary>
        public static void PlayerSharesForTest() { playerShares = true; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Engine.Later(() => { onHideUnity?.Invoke(true); onInitComplete?.Invoke(); });
        }

        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Debug.Log("FB.ShareLink " + contentURL + ": " + (playerShares ? "shared" : "not shared"));
            var result = new ShareResult { Cancelled = !playerShares };
            playerShares = false;
            Engine.Later(() => callback?.Invoke(result));
        }
    }
}
