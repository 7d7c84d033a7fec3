// Stand-in for the Unity player: the player loop that a host or a test drives (Engine), scenes,
// Time, Application, Resources, PlayerPrefs, Debug, Input, Screen and the device queries.
// Deterministic: time only moves when Engine.Step is called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>The player loop. A host or a test calls Reset once, builds its objects, then Step or Run.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly List<Action> later = new List<Action>();
        static string pendingLevel;

        /// <summary>Stand-ins with state of their own listen here to be cleared with the scene.</summary>
        internal static event Action Resetting;

        /// <summary>Runs an action at the start of the next frame (a stand-in service answering later).</summary>
        internal static void Later(Action action) { later.Add(action); }
        static float fixedAccumulator;

        internal class Invocation
        {
            public string method;
            public float time, repeat;
        }

        /// <summary>Clears the scene, assets, time, input and log state, and points persistentDataPath
        /// (and with it PlayerPrefs) at the given folder.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject g in Objects.ToList()) g.DestroyNow();
            Objects.Clear(); destroyQueue.Clear(); scenes.Clear(); assets.Clear();
            pendingLevel = null; fixedAccumulator = 0f; later.Clear();
            Handheld.moviesPlayed.Clear(); Social.requests.Clear(); GUI.pressed.Clear(); GUI.labels.Clear();
            Resetting?.Invoke();
            Time.Reset();
            Input.Reset();
            Application.Reset(persistentDataPath);
            PlayerPrefs.Reload();
        }

        /// <summary>Lets Application.LoadLevel(name) build a scene in code.</summary>
        public static void AddScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Hands Resources an asset (a prefab built in code, a clip, a sprite...) under a path.
        /// A GameObject handed in leaves the scene and becomes a prefab.</summary>
        public static void AddAsset(string path, Object asset)
        {
            if (asset is GameObject g)
            {
                MarkAsset(g);
                g.SetActive(true);
            }
            if (string.IsNullOrEmpty(asset.name)) asset.name = path.Split('/').Last();
            assets[path] = asset;
        }

        static void MarkAsset(GameObject g)
        {
            g.asset = true;
            Objects.Remove(g);
            foreach (Transform c in g.transform.children) MarkAsset(c.gameObject);
        }

        internal static string SceneName(int index) { return index < scenes.Count ? scenes.Keys.ElementAt(index) : index.ToString(); }

        internal static Object Asset(string path) { return assets.TryGetValue(path, out var a) ? a : null; }

        /// <summary>Runs frames of the given length until the seconds have passed or Application.Quit.</summary>
        public static void Run(float seconds, float frame = 1f / 30f)
        {
            for (float t = 0; t < seconds && !Application.quitRequested; t += frame) Step(frame);
        }

        /// <summary>Runs one frame: FixedUpdate, Start, Update, Invoke, coroutines, LateUpdate, OnGUI,
        /// end of frame, destruction, scene load.</summary>
        public static void Step(float seconds = 1f / 30f)
        {
            Time.Advance(seconds);
            foreach (Action a in later.ToList())
            {
                later.Remove(a);
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && frameDelta > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                ForEachLive(mb => { EnsureStarted(mb); if (Live(mb)) Messages.Call(mb, "FixedUpdate"); });
            }
            Time.deltaTime = frameDelta;
            ForEachLive(EnsureStarted);
            ForEachLive(mb => { EnsureStarted(mb); if (Live(mb)) Messages.Call(mb, "Update"); });
            RunInvokes();
            RunCoroutines(false);
            ForEachLive(mb => Messages.Call(mb, "LateUpdate"));
            GUI.labels.Clear();
            ForEachLive(mb => Messages.Call(mb, "OnGUI"));
            RunCoroutines(true);
            RunDestroyQueue();
            if (pendingLevel != null) LoadPending();
            Input.EndFrame();
        }

        /// <summary>OnApplicationPause / OnApplicationFocus on every live script, as a device would.</summary>
        public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
        public static void SendApplicationFocus(bool focused) { Broadcast("OnApplicationFocus", focused); }

        static void Broadcast(string message, object arg)
        {
            ForEachLive(mb => Messages.Call(mb, message, arg, true));
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.owner.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours()
        {
            return Objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void ForEachLive(Action<MonoBehaviour> action)
        {
            foreach (MonoBehaviour mb in Behaviours()) if (Live(mb)) action(mb);
        }

        static void EnsureStarted(MonoBehaviour mb)
        {
            if (mb.started || !Live(mb)) return;
            mb.started = true;
            Messages.Call(mb, "Start");
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            target.invokes.Add(new Invocation { method = method, time = Time.time + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                foreach (Invocation inv in mb.invokes.ToList())
                {
                    if (inv.time > Time.time || mb.destroyed || !mb.invokes.Contains(inv)) continue;
                    if (inv.repeat > 0f) inv.time += inv.repeat; else mb.invokes.Remove(inv);
                    if (!Messages.Call(mb, inv.method)) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.method + " couldn't be called.");
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                foreach (Coroutine co in mb.coroutines.ToList())
                {
                    if (co.done || mb.destroyed || !mb.owner.activeInHierarchy) continue;
                    if (co.Ready(endOfFrame)) co.MoveNext();
                }
            }
        }

        internal static void QueueDestroy(Object obj, float delay) { destroyQueue.Add((obj, Time.time + delay)); }

        static void RunDestroyQueue()
        {
            foreach (var d in destroyQueue.ToList())
            {
                if (d.time > Time.time) continue;
                destroyQueue.Remove(d);
                d.obj.DestroyNow();
            }
        }

        internal static void RequestLevel(string name) { pendingLevel = name; }

        static void LoadPending()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject g in Objects.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToList())
                g.DestroyNow();
            destroyQueue.RemoveAll(d => d.obj.destroyed);
            Application.loadedLevelName = name;
            Application.loadedLevel = scenes.Keys.ToList().IndexOf(name);
            if (scenes.TryGetValue(name, out Action build)) build();
            Debug.Log("Loaded level " + name);
            Broadcast("OnLevelWasLoaded", Application.loadedLevel);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        /// <summary>The frame's time; inside FixedUpdate, the fixed step's.</summary>
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            fixedDeltaTime = 0.02f; timeScale = 1f;
        }

        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            realtimeSinceStartup += seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 20 }

    public static class Application
    {
        public static string persistentDataPath { get; private set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        /// <summary>
        /// The platform is fixed at LinuxPlayer in this stub, whatever machine runs it, whereas
        /// Unity reports the platform the player is actually running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>Every URL the game opened, in order.</summary>
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitRequested { get; private set; }

        internal static void Reset(string path)
        {
            persistentDataPath = path;
            Directory.CreateDirectory(path);
            loadedLevelName = ""; loadedLevel = 0;
            openedURLs.Clear();
            quitRequested = false;
            systemLanguage = SystemLanguage.English;
        }

        public static void LoadLevel(string name) { Engine.RequestLevel(name); }
        /// <summary>By build index: the scenes handed to Engine.AddScene, in order.</summary>
        public static void LoadLevel(int index) { Engine.RequestLevel(Engine.SceneName(index)); }
        /// <summary>
        /// OpenURL only records the URL and logs it, whereas Unity hands the URL to the system to
        /// open, for example in a browser.
        /// </summary>
        public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("Application.OpenURL " + url); }
        /// <summary>
        /// Quit only sets the flag that stops Engine.Run and logs it, whereas a Unity player shuts
        /// down.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
    }

    public enum SystemLanguage { Arabic = 1, Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Russian = 30, Spanish = 34 }

    public static class Resources
    {
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            Object asset = Engine.Asset(path);
            if (asset != null && type.IsInstanceOfType(asset)) return asset;
            string file = FindFile(path);
            Type kind = file == null ? typeof(GameObject) : KindOfFile(file);
            if (kind == typeof(TextAsset) && type.IsAssignableFrom(kind))
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            if (type == typeof(TextAsset)) return null;
            // A path with no registered asset and no matching file still gets a blank placeholder
            // here, whereas Unity's Resources.Load returns null for a missing resource.
            return Placeholder(path, type == typeof(Object) ? kind : type);
        }

        static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name || Path.GetFileName(f) == name);
        }

        /// <summary>As in Unity, a file's kind comes from its extension; an art file here is a blank
        /// placeholder, loaded as a blank asset of its kind.</summary>
        static Type KindOfFile(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".ogg": case ".wav": case ".mp3": return typeof(AudioClip);
                case ".mat": return typeof(Material);
                case ".png": case ".jpg": return typeof(Texture2D);
                case ".prefab": return typeof(GameObject);
                default: return typeof(TextAsset);
            }
        }

        /// <summary>Missing art: a blank object of the asked kind, named after its path.</summary>
        static Object Placeholder(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            if (placeholders.TryGetValue(key, out Object p) && p) return p;
            string name = path.Split('/').Last();
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var g = new GameObject(name, true, false) { placeholder = true, asset = true };
                p = typeof(Component).IsAssignableFrom(type) ? (Object)g.GetComponent(type) : g;
            }
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                p = (Object)Activator.CreateInstance(type, true);
                p.name = name;
            }
            if (p != null) placeholders[key] = p;
            return p;
        }

        /// <summary>
        /// Empty in this stub, whereas Unity's UnloadUnusedAssets unloads assets nothing references
        /// any more.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Reload()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        /// <summary>
        /// Every set writes the whole file to disk at once, whereas Unity keeps changes in memory
        /// until PlayerPrefs.Save or quitting.
        /// </summary>
        static void Set(string key, string value) { values[key] = value; Save(); }
        static string Get(string key) { return values.TryGetValue(key, out string v) ? v : null; }

        public static void SetString(string key, string value) { Set(key, "s" + value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v = Get(key); return v != null && v[0] == 's' ? v.Substring(1) : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        /// <summary>
        /// DrawLine and DrawRay draw nothing here, whereas Unity draws debug lines in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum KeyCode { Escape = 27 }
    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Input: state that a host or a test sets; key and button presses last one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>(), buttonsHeld = new HashSet<string>(), buttonsUp = new HashSet<string>();
        static readonly HashSet<int> mouseHeld = new HashSet<int>();
        static Touch[] touchList = new Touch[0];

        public static Vector3 acceleration { get; set; }
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }

        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetButton(string name) { return buttonsHeld.Contains(name); }
        public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
        public static bool GetButtonUp(string name) { return buttonsUp.Contains(name); }
        public static bool GetMouseButton(int button) { return mouseHeld.Contains(button); }

        internal static void EndFrame()
        {
            keysDown.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
        }

        internal static void Reset()
        {
            keysDown.Clear(); buttonsDown.Clear(); buttonsHeld.Clear(); buttonsUp.Clear();
            mouseHeld.Clear(); touchList = new Touch[0];
            acceleration = Vector3.zero; mousePosition = Vector3.zero;
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// The fullscreen argument is ignored and only the size is stored, whereas Unity also
        /// switches fullscreen mode.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public enum DeviceType { Handheld, Console, Desktop }
    public enum NPOTSupport { None, Restricted, Full }

    /// <summary>A plain mid-range handheld.</summary>
    public static class SystemInfo
    {
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string graphicsDeviceName { get { return "Stand-in GPU 400"; } }
        public static string graphicsDeviceVendor { get { return "Stand-in"; } }
        public static string graphicsDeviceVersion { get { return "OpenGL ES 3.0"; } }
        public static int graphicsShaderLevel { get { return 35; } }
        public static int maxTextureSize { get { return 4096; } }
        public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
        public static string operatingSystem { get { return "Android OS 6.0 / API-23"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static bool supportsShadows { get { return true; } }
        public static int systemMemorySize { get { return 2048; } }
    }

    public enum FullScreenMovieControlMode { CancelOnInput }

    public static class Handheld
    {
        /// <summary>The movies played; playback is instant (nothing to show here).</summary>
        public static readonly List<string> moviesPlayed = new List<string>();
        /// <summary>
        /// The background colour and control mode are ignored and the call returns at once, whereas
        /// Unity shows the movie until it ends or the player cancels it.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode) { moviesPlayed.Add(path); Debug.Log("Movie played: " + path); return true; }
        /// <summary>
        /// The activity indicator calls do nothing here, whereas Unity shows and hides the device's
        /// spinner.
        /// </summary>
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }

    public enum CursorMode { Auto }
    public static class Cursor
    {
        public static Texture2D current { get; private set; }
        /// <summary>
        /// Only the texture is kept, and the hotspot and mode are ignored, whereas Unity changes
        /// the cursor shown on screen.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { current = texture; }
    }

    /// <summary>A download; file:// URLs are read at once, anything else fails (no network here).</summary>
    public class WWW
    {
        public string text { get; }
        public string error { get; }
        /// <summary>
        /// The download is already finished when the constructor returns, whereas Unity's WWW
        /// finishes over later frames.
        /// </summary>
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            try
            {
                if (!url.StartsWith("file://")) throw new IOException("no network");
                text = File.ReadAllText(new Uri(url).LocalPath);
            }
            catch (Exception e) { error = e.Message; text = ""; }
        }
    }
}
