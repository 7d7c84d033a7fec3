// The start: does Unity's part for scene 0 (the GameManager object "ScriptsHolder", the name the
// scripts compare the back key's button with, with the children it reads, and the scene's
// Canvas), sets GameManager's inspector flags, then runs the player loop until Application.Quit
// or for the seconds given, printing the log.
//   dotnet run --project host -- [seconds] [flag ...] [--data folder]
// Flags are GameManager's bool fields by name (onScreenDebug, cloudSave, ads, showLogo, showVideo,
// cleanStart); showTitleScreen and multilanguage are always on. The save lives in --data (default
// ./run/save), so a second start finds the first one's save.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = 10f;
        string data = Path.Combine(Environment.CurrentDirectory, "run", "save");
        var flags = args.ToList();
        int d = flags.IndexOf("--data");
        if (d >= 0) { data = Path.GetFullPath(flags[d + 1]); flags.RemoveRange(d, 2); }
        if (flags.Count > 0 && float.TryParse(flags[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float s)) { seconds = s; flags.RemoveAt(0); }

        Engine.Reset(data);
        Engine.AddScene("Scene0", () => BuildScene0(flags));
        BuildScene0(flags);
        Engine.Run(seconds);
        Console.WriteLine(Application.quitRequested ? "Quit." : "Stopped after " + seconds + " s.");
    }

    /// <summary>Scene 0 as Unity would load it; tests boot the game through this too.</summary>
    public static void BuildScene0(System.Collections.Generic.List<string> flags)
    {
        // The one prefab GameManager loads by a script of its own (with the ads flag).
        var ads = new GameObject("AdvertisementManager");
        ads.SetActive(false);
        ads.AddComponent<AdvertisementManager>();
        Engine.AddAsset("AdvertisementManager", ads);

        var canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasGroup>();

        var manager = new GameObject("ScriptsHolder");
        manager.SetActive(false);
        var loading = new GameObject("LoadingCanvas", typeof(RectTransform));
        loading.AddComponent<Canvas>();
        loading.transform.SetParent(manager.transform);
        new GameObject("GUICamera", typeof(Camera)).transform.SetParent(manager.transform);
        new GameObject("MainSoundHolder").transform.SetParent(manager.transform);

        GameManager game = manager.AddComponent<GameManager>();
        game.showTitleScreen = true;
        game.multilanguage = true;
        foreach (string flag in flags)
        {
            FieldInfo field = typeof(GameManager).GetField(flag);
            if (field == null || field.FieldType != typeof(bool)) { Console.WriteLine("Unknown flag: " + flag); continue; }
            field.SetValue(game, true);
        }
        manager.SetActive(true);
    }
}
