using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh scene for each test, as two runs of the player would have: the engine's scene and the
/// game's statics are reset, PlayerPrefs go to a new file, Random is seeded.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected SceneTest(string scene = null)
    {
        Fresh();
        if (scene != null) Program.Load(scene);
    }

    protected void Fresh()
    {
        Engine.Reset();
        Engine.Output = null;
        foreach (var type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsInitOnly || f.IsLiteral) continue;
                if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
                else if (f.FieldType == typeof(bool)) f.SetValue(null, false);
                else if (f.FieldType == type) f.SetValue(null, Activator.CreateInstance(type, true));
            }
        PlayerPrefs.File = prefs;
        UnityEngine.Random.InitState(7);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.platform = RuntimePlatform.Android;
    }

    public void Dispose() => File.Delete(prefs);

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Commands.Execute(line);
    }

    protected static string Show() => Commands.Show();

    /// <summary>The show line of the first active object of that name.</summary>
    protected static string Line(string name) =>
        Show().Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l == name || l.StartsWith(name + " "));

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static bool Logged(string text) => Engine.Logs.Any(l => l.Contains(text));
}
