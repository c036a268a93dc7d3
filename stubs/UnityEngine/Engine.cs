// Stand-in-only entry for the host program (the player and the tests): it plays the engine's frame
// loop (Awake, Start, Update, coroutines, tweens, LateUpdate, OnGUI, end-of-frame destroys) at a fixed
// 30 frames a second, and takes the host's input (keys, GUI clicks, button taps) and assets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const int FramesPerSecond = 30;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static bool loading;
        static readonly Queue<Action> pendingActions = new Queue<Action>();

        /// <summary>While true, new objects are assets (prefabs): no callbacks, not in the scene.</summary>
        public static bool BuildingAssets;
        /// <summary>Where log lines go; each line is also kept in Logs.</summary>
        public static Action<string> Output = Console.WriteLine;
        public static readonly List<string> Logs = new List<string>();

        public static void Print(string line)
        {
            Logs.Add(line);
            Output?.Invoke(line);
        }

        /// <summary>Objects built between BeginScene and EndScene wake together, as a loaded scene does.</summary>
        public static void BeginScene() => loading = true;
        public static void EndScene()
        {
            loading = false;
            foreach (var go in objects.ToList()) if (go.transform.parent == null) ActivationChanged(go, false);
        }

        public static void RegisterResource(string path, Object asset) => resources[path] = asset;

        /// <summary>Forgets the whole scene, its assets and input, for a fresh one in the same process.</summary>
        public static void Reset()
        {
            foreach (var go in objects) go.destroyed = true;
            objects.Clear(); behaviours.Clear(); destroyQueue.Clear(); resources.Clear(); pendingActions.Clear();
            DG.Tweening.DOTween.KillAll();
            Logs.Clear();
            Time.Reset();
            Input.keys.Clear(); Input.pending.Clear();
            GUI.Reset();
        }

        public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.isAsset).ToList();
        public static IEnumerable<GameObject> RootObjects() => SceneObjects().Where(g => g.transform.parent == null);

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && !b.gameObject.isAsset && b.gameObject.activeInHierarchy;

        static void Call(MonoBehaviour b, string method)
        {
            var m = FindMethod(b.GetType(), method);
            if (m == null) return;
            try
            {
                var result = m.Invoke(b, null);
                if (result is System.Collections.IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = found;
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        /// <summary>Wakes what became active in the hierarchy; stops the coroutines of what did not stay so.</summary>
        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset || loading) return;
            var now = go.activeInHierarchy;
            if (now == wasActive) return;
            foreach (var g in Subtree(go))
            {
                if (!g.activeInHierarchy)
                {
                    foreach (var mb in g.components.OfType<MonoBehaviour>()) mb.StopAllCoroutines();
                    continue;
                }
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) Awake(mb);
            }
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in Subtree(child.gameObject)) yield return g;
        }

        internal static GameObject Clone(GameObject original) => Serialization.Clone(original);

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var g in Subtree(go).Reverse())
                {
                    foreach (var mb in g.components.OfType<MonoBehaviour>())
                    {
                        mb.StopAllCoroutines();
                        if (mb.awoken) Call(mb, "OnDestroy");
                        mb.destroyed = true;
                    }
                    foreach (var c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
                behaviours.RemoveAll(b => b.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    if (mb.awoken) Call(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        /// <summary>An exception in a script is logged, as the engine does, and the frame goes on.</summary>
        internal static void Guard(Action action, Action onError = null)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); onError?.Invoke(); }
        }

        /// <summary>Runs the action inside the next frame, before the scripts' Update.</summary>
        public static void Enqueue(Action action) => pendingActions.Enqueue(action);
        public static void PressKey(KeyCode key) => Input.pending.Add(key);
        public static void ClickGui(string label) => GUI.pendingClicks.Add(label);

        /// <summary>One frame of the engine's loop.</summary>
        public static void Frame()
        {
            Time.Advance();
            Input.keys.Clear();
            Input.keys.UnionWith(Input.pending);
            Input.pending.Clear();
            while (pendingActions.Count > 0) Guard(pendingActions.Dequeue());
            foreach (var b in behaviours.ToList())
                if (Live(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (var b in behaviours.ToList()) if (Live(b) && b.started) Call(b, "Update");
            foreach (var b in behaviours.ToList())
                if (Live(b))
                    foreach (var co in b.coroutines.ToList())
                        if (!co.done) Guard(co.Step, () => co.done = true);
            foreach (var b in behaviours) b.coroutines.RemoveAll(co => co.done);
            DG.Tweening.DOTween.Update();
            foreach (var b in behaviours.ToList()) if (Live(b) && b.started) Call(b, "LateUpdate");
            GUI.BeginPass();
            foreach (var b in behaviours.ToList()) if (Live(b) && b.started) Call(b, "OnGUI");
            GUI.EndPass();
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds * FramesPerSecond);
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Touches the active button of that name, in the next frame; false if there is none.</summary>
        public static bool Tap(string name)
        {
            var button = SceneObjects().Where(g => g.name == name && g.activeInHierarchy)
                .Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled);
            if (button == null) return false;
            Enqueue(() => { if (button.interactable && Reachable(button.gameObject)) button.onClick.Invoke(); });
            Frame();
            return true;
        }

        /// <summary>
        /// A touch reaches a button unless a canvas group above it refuses it, or a full-screen image
        /// drawn later (a dialog's backdrop, the splash) covers it.
        /// </summary>
        static bool Reachable(GameObject target)
        {
            if (CanvasGroupsAbove(target).Any(g => !g.interactable || !g.blocksRaycasts)) return false;
            var drawn = Subtree(target.transform.root.gameObject).Where(g => g.activeInHierarchy).ToList();
            foreach (var g in drawn.Skip(drawn.IndexOf(target) + 1))
            {
                if (Subtree(target).Contains(g) || !(g.transform is RectTransform rt) || rt.anchorMin != Vector2.zero || rt.anchorMax != Vector2.one) continue;
                var image = g.GetComponent<Image>();
                if (image != null && image.enabled && image.raycastTarget && CanvasGroupsAbove(g).All(cg => cg.blocksRaycasts)) return false;
            }
            return true;
        }

        static IEnumerable<CanvasGroup> CanvasGroupsAbove(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>()) yield return g;
        }
    }
}
