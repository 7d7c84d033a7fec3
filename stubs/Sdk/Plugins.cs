// Stand-ins for small device plug-ins: AppsFlyer (install tracking), Area730 Android notifications
// (scheduled notifications are kept so a test can read them), the immersive-mode enabler and the
// image-effect base class (no rendering here).
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    /// <summary>
    /// Only logs and drops the key, whereas the plug-in keeps it as the developer key that its
    /// tracking uses.
    /// </summary>
    public static void setAppsFlyerKey(string key) { Debug.Log("AppsFlyer key set"); }
    public static void trackAppLaunch() { Debug.Log("AppsFlyer app launch tracked"); }
}

public class ImmersiveModeEnabler : MonoBehaviour { }

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;
    Material effectMaterial;
    protected Material material { get { return effectMaterial ?? (effectMaterial = new Material(shader)); } }
}

namespace Area730.Notifications
{
    public class Notification
    {
        public int id, delayMs;
        public string title, body, ticker, smallIcon, largeIcon;
        public bool autoCancel;
    }

    public class NotificationBuilder
    {
        readonly Notification n;
        public NotificationBuilder(int id, string title, string body) { n = new Notification { id = id, title = title, body = body }; }
        public NotificationBuilder setTicker(string ticker) { n.ticker = ticker; return this; }
        public NotificationBuilder setDefaults(int defaults) { return this; }
        public NotificationBuilder setDelay(int delayMs) { n.delayMs = delayMs; return this; }
        public NotificationBuilder setAutoCancel(bool autoCancel) { n.autoCancel = autoCancel; return this; }
        public NotificationBuilder setSmallIcon(string icon) { n.smallIcon = icon; return this; }
        public NotificationBuilder setLargeIcon(string icon) { n.largeIcon = icon; return this; }
        public Notification build() { return n; }
    }

    public static class AndroidNotifications
    {
        /// <summary>The notifications scheduled and not cancelled.</summary>
        public static readonly List<Notification> scheduled = new List<Notification>();
        static AndroidNotifications() { Engine.Resetting += () => scheduled.Clear(); }
        public static void scheduleNotification(Notification n) { scheduled.Add(n); Debug.Log("Notification scheduled in " + n.delayMs / 1000 + " s: " + n.body); }
        public static void cancelNotification(int id) { scheduled.RemoveAll(n => n.id == id); }
        public static void clear(int id) { }
    }
}
