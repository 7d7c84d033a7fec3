using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, each test in a save folder of its own.</summary>
public static class Harness
{
    /// <summary>A fresh engine with an empty save folder of its own.</summary>
    public static string NewWorld()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Engine.Reset(dir);
        ResetBillingPlugin();
        BillingStandIn.Reset();
        return dir;
    }

    /// <summary>The billing wrapper keeps its plugin and caches in statics; on a device each start is
    /// a new process, so a test's start begins without them (what the store owns stays).</summary>
    static void ResetBillingPlugin()
    {
        Type iap = typeof(GameOpsExtras.InAppPurchase);
        Set(iap, "_IabHelperInstance", null);
        Set(iap, "_productsInfoCache", new Boomlagoon.JSON.JSONObject());
        Set(iap, "_productsReciptsCache", new Boomlagoon.JSON.JSONObject());
        Set(iap, "_productIds", new List<string>());
        Set(iap, "_userCallMakePurchase", false);
    }

    /// <summary>Builds scene 0 through the host and runs the player loop for the given seconds.</summary>
    public static GameManager Boot(float seconds = 3f, params string[] flags)
    {
        Program.BuildScene0(flags.ToList());
        Engine.Run(seconds);
        return GameManager.Instance;
    }

    /// <summary>A second start: the scene is cleared, the save folder kept.</summary>
    public static GameManager Restart(string dir, float seconds = 3f, params string[] flags)
    {
        Engine.Reset(dir);
        ResetBillingPlugin();
        return Boot(seconds, flags);
    }

    /// <summary>Runs the given steps and returns what they printed.</summary>
    public static string Log(Action run)
    {
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try { run(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>Reads a private or protected field of a script, or a static field when the target is a Type.</summary>
    public static T Get<T>(object target, string field)
    {
        for (Type t = target as Type ?? target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(f.IsStatic ? null : target);
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>Sets a private or protected field of a script (an inspector value in a prefab), or a
    /// static field when the target is a Type.</summary>
    public static void Set(object target, string field, object value)
    {
        for (Type t = target as Type ?? target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(f.IsStatic ? null : target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>A child object under a parent, with the given components.</summary>
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var g = new GameObject(name, components);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        return g;
    }
}
