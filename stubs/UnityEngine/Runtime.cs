// Stand-in for the game engine's runtime services (UnityEngine: Time, Input, Screen, Application,
// PlayerPrefs, Debug, Resources, coroutines and their yield instructions, WWW, Texture2D, Sprite,
// Camera, Renderer, Material, Physics2D with BoxCollider2D, GUI, Canvas, CanvasGroup). Written from
// the project's calls; not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's runtime services on a simulated clock: Time moves forward by a fixed step
    /// each frame, coroutines step against that clock, and keys, GUI clicks, resources and scene
    /// queries come from internal collections rather than a device.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This counts simulated time, so it moves only when a frame advances; in Unity it is real
        /// wall-clock time since startup.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            // Every frame lasts exactly 1/FramesPerSecond, whatever time really passed. For
            // example, at 60 frames per second each step is about 0.0167 s. Unity measures
            // deltaTime instead.
            unscaledDeltaTime = 1f / Engine.FramesPerSecond;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
        }

        internal static void Reset() { timeScale = 1; deltaTime = unscaledDeltaTime = time = unscaledTime = 0; frameCount = 0; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftArrow, RightArrow, UpArrow, DownArrow
    }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        /// <summary>True during the one frame after the key was pressed.</summary>
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Settable here; in Unity it is read-only and reports the device's real orientation.
        /// </summary>
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.Portrait;
    }

    /// <summary>The host may set the screen's size and density.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static float dpi { get; set; } = 320;
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, LinuxEditor, Android, IPhonePlayer, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The host may set the platform it plays.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string dataPath => Path.Combine(Environment.CurrentDirectory, "Assets");
        /// <summary>The host may set whether the network is reachable.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Only prints the address; Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("OPEN URL: " + url);
    }

    /// <summary>Kept in a file that outlives the run; the host may point File elsewhere.</summary>
    public static class PlayerPrefs
    {
        public static string File = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "garlavio-player", "PlayerPrefs.txt");
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != File)
                {
                    loadedFrom = File;
                    values = System.IO.File.Exists(File)
                        ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2)
                            .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(File)));
            System.IO.File.WriteAllLines(File, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        /// <summary>
        /// Each set rewrites the whole file at once, so nothing waits for a Save call; Unity writes
        /// on PlayerPrefs.Save or at quit, and no public Save is given here.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("LOG: " + message);
        public static void LogWarning(object message) => Engine.Print("WARNING: " + message);
        public static void LogError(object message) => Engine.Print("ERROR: " + message);
        public static void LogException(Exception e) => Engine.Print("EXCEPTION: " + e);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Engine.resources.TryGetValue(path, out var o) ? o as T : null;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// A running coroutine: nested enumerators run as part of it; a wait set at one frame is over at
    /// a later frame once its time (scaled, or real for WaitForSecondsRealtime) has passed.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        Func<bool> waiting;
        int yieldFrame;

        internal Coroutine(IEnumerator routine) { stack.Push(routine); }

        internal void Step()
        {
            while (!done)
            {
                if (waiting != null)
                {
                    if (Time.frameCount <= yieldFrame || !waiting()) return;
                    waiting = null;
                }
                if (stack.Count == 0) { done = true; return; }
                var top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                yieldFrame = Time.frameCount;
                switch (top.Current)
                {
                    case IEnumerator nested: stack.Push(nested); break;
                    case WaitForSeconds w: { var until = Time.time + w.seconds - 1e-4f; waiting = () => Time.time >= until; break; }
                    case WaitForSecondsRealtime w: { var until = Time.unscaledTime + w.seconds - 1e-4f; waiting = () => Time.unscaledTime >= until; break; }
                    case WWW www: waiting = () => www.isDone; break;
                    case Coroutine co: waiting = () => co.done; break;
                    default: waiting = () => true; break;
                }
            }
        }
    }

    /// <summary>A real download over http(s), or a read of a file:// url; error is set on failure.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly System.Threading.CancellationTokenSource cancel = new System.Threading.CancellationTokenSource();
        volatile bool finished;
        public bool isDone => finished;
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string text => bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes);
        public Texture2D texture => Texture2D.FromBytes(bytes);

        public WWW(string url)
        {
            if (url.StartsWith("file://"))
            {
                try { bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
                catch (Exception e) { error = e.Message; }
                finished = true;
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    var response = await http.GetAsync(url, cancel.Token);
                    bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; }
                finished = true;
            });
        }

        /// <summary>Stops a download still running and drops what was read.</summary>
        public void Dispose() { cancel.Cancel(); bytes = null; }
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>The size is read from the PNG header; other data gives the engine's 8x8 error texture.</summary>
        internal static Texture2D FromBytes(byte[] data)
        {
            // Only the width and height in the PNG header are kept, with no pixels. JPEG data,
            // which Unity also decodes, gets the 8x8 texture here.
            if (data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
                return new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
            return new Texture2D(8, 8);
        }

        static int BigEndian(byte[] d, int i) => (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot is ignored and not stored here; Unity keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>The scene's camera; this host's scenes build one and keep no tags.</summary>
        public static Camera main => (Camera)Object.FindObjectOfType(typeof(Camera));
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
        internal Material Copy() { var m = new Material { name = name + " (Instance)" }; foreach (var p in offsets) m.offsets[p.Key] = p.Value; return m; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        Material[] instances;
        /// <summary>The renderer's own copies of its materials, made on first access.</summary>
        public Material[] materials => instances ??= sharedMaterials.Select(m => m.Copy()).ToArray();
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics2D
    {
        /// <summary>Hits on enabled box colliders of active objects whose layer is in the mask, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var box in go.GetComponents<BoxCollider2D>())
                {
                    if (!box.enabled) continue;
                    var scale = box.transform.lossyScale;
                    Vector2 center = box.transform.TransformPoint(box.offset);
                    var half = new Vector2(Math.Abs(box.size.x * scale.x) / 2, Math.Abs(box.size.y * scale.y) / 2);
                    if (Slab(origin.x, dir.x, center.x - half.x, center.x + half.x, out var n1, out var f1)
                        && Slab(origin.y, dir.y, center.y - half.y, center.y + half.y, out var n2, out var f2))
                    {
                        float near = Math.Max(Math.Max(n1, n2), 0), far = Math.Min(f1, f2);
                        if (near <= far && near <= distance)
                            hits.Add(new RaycastHit2D { collider = box, distance = near, point = origin + dir * near });
                    }
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float o, float d, float min, float max, out float near, out float far)
        {
            if (Math.Abs(d) < 1e-6f) { near = float.MinValue; far = float.MaxValue; return o >= min && o <= max; }
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Min(t1, t2); far = Math.Max(t1, t2);
            return true;
        }
    }

    public class GUIStyle { public int fontSize; }

    /// <summary>A pending click by label makes the matching GUI.Button return true once.</summary>
    public static class GUI
    {
        internal static readonly List<string> pendingClicks = new List<string>();
        static List<string> pass = new List<string>();
        public static IReadOnlyList<string> LastPass { get; private set; } = new List<string>();

        internal static void BeginPass() => pass = new List<string>();
        internal static void EndPass() => LastPass = pass;
        internal static void Reset() { pendingClicks.Clear(); pass = new List<string>(); LastPass = pass; }

        public static bool Button(Rect position, string text)
        {
            pass.Add("[button] " + text);
            return pendingClicks.Remove(text);
        }

        public static void Label(Rect position, string text) => pass.Add("[label] " + text);
        /// <summary>
        /// The style is ignored, so fontSize changes nothing here; Unity draws the label with it.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Label(position, text);
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
