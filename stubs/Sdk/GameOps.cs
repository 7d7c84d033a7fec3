// Stand-in for the GameOps analytics and remote-config service: every call is logged;
// with no server to reach, onConfigLoad is raised one frame after Init with the default config
// JSON that Init was given, as the service does offline.
using Boomlagoon.JSON;
using UnityEngine;

public static class GameOps
{
    public delegate void onConfigLoadEvent(JSONObject config);
    public static event onConfigLoadEvent onConfigLoad;

    static GameOps() { Engine.Resetting += () => { onConfigLoad = null; }; }

    /// <summary>Logs a call as "GameOps.Name arg1 arg2 ...".</summary>
    static void Log(string call, params object[] args)
    {
        Debug.Log("GameOps." + call + " " + string.Join(" ", args));
    }

    public static void Init(string gameId, string gameVersion, string defaultConfig, string defaultParams)
    {
        Log("Init", gameId, gameVersion);
        Engine.Later(() => { if (onConfigLoad != null) onConfigLoad(JSONObject.Parse(defaultConfig)); });
    }
    public static void SetLastLevelNumber(int level) { Log("SetLastLevelNumber", level); }
    public static void ReportEvent(string name, params object[] parameters) { Log("ReportEvent " + name, parameters); }
    public static void LevelStarted(int level, params object[] parameters) { Log("LevelStarted " + level, parameters); }
    public static void LevelEnded(int level, bool completed, params object[] parameters) { Log("LevelEnded " + level + " " + completed, parameters); }
    public static void ItemPurchased(string itemId, int quantity, double price, string currency, string receipt, string signature)
    {
        Log("ItemPurchased", itemId, quantity, price, currency);
    }
    public static void SessionEnd() { Log("SessionEnd"); }
}
