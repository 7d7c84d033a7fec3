// Stand-in for Unity's scene manager and its Social API (the sign-in and achievements service):
// no player is signed in here; what the game asks of the service is recorded so a test can read it.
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
            public void Authenticate(Action<bool> callback) { requests.Add("Authenticate"); callback?.Invoke(false); }
        }

        /// <summary>What the game asked of the service (sign-ins, reports, the achievements list), in order.</summary>
        public static readonly List<string> requests = new List<string>();
        public static ILocalUser localUser { get; } = new NoUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            requests.Add("ReportProgress " + achievementID + " " + progress);
            callback?.Invoke(false);
        }
        public static void ShowAchievementsUI() { requests.Add("ShowAchievementsUI"); }
    }
}
