// Stand-in for the GameOps analytics and remote-config service: every call is recorded and logged;
// with no server to reach, onConfigLoad is raised one frame after Init with the default config
// JSON that Init was given, as the service does offline.
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public static class GameOps
{
    public delegate void onConfigLoadEvent(JSONObject config);
    public static event onConfigLoadEvent onConfigLoad;

    /// <summary>Every call made, as "Name arg1 arg2 ...", in order.</summary>
    public static readonly List<string> recorded = new List<string>();
    static GameOps() { Engine.Resetting += () => { recorded.Clear(); onConfigLoad = null; }; }

    static void Record(string call, params object[] args)
    {
        string line = call + " " + string.Join(" ", args);
        recorded.Add(line);
        Debug.Log("GameOps." + line);
    }

    public static void Init(string gameId, string gameVersion, string defaultConfig, string defaultParams)
    {
        Record("Init", gameId, gameVersion);
        Engine.Later(() => { if (onConfigLoad != null) onConfigLoad(JSONObject.Parse(defaultConfig)); });
    }
    public static void SetLastLevelNumber(int level) { Record("SetLastLevelNumber", level); }
    public static void ReportEvent(string name, params object[] parameters) { Record("ReportEvent " + name, parameters); }
    public static void LevelStarted(int level, params object[] parameters) { Record("LevelStarted " + level, parameters); }
    public static void LevelEnded(int level, bool completed, params object[] parameters) { Record("LevelEnded " + level + " " + completed, parameters); }
    public static void ItemPurchased(string itemId, int quantity, double price, string currency, string receipt, string signature)
    {
        Record("ItemPurchased", itemId, quantity, price, currency);
    }
    public static void SessionEnd() { Record("SessionEnd"); }
}
