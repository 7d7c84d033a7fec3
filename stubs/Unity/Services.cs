// Stand-in for Unity's scene manager and its Social API (the sign-in and achievements service):
// no player is signed in here; what the game reports is recorded so a test can read it.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>The scripts import this namespace but call nothing in it.</summary>
    public static class SceneManager { }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        class NoUser : ILocalUser
        {
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
        }

        /// <summary>Achievement ids and progress the game reported, in order.</summary>
        public static readonly List<KeyValuePair<string, double>> reported = new List<KeyValuePair<string, double>>();
        public static ILocalUser localUser { get; } = new NoUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reported.Add(new KeyValuePair<string, double>(achievementID, progress));
            callback?.Invoke(false);
        }
        public static void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI: no player signed in"); }
    }
}
