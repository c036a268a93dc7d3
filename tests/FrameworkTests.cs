/*
 * Checks the framework's building blocks one class at a time: message dispatch order, delay and
 * removal, the attribute-driven event bus, prefab pooling with its profiles and master setting,
 * the stored game score, and the splash that opens the "game" scene. Classes deriving from
 * SceneTest get a fresh engine, fresh statics and a new prefs file for each fact, so every fact
 * starts with an empty dispatcher, pool and PlayerPrefs. EventBusTests needs none of that and
 * builds its own bus. Time passes only through Engine.RunSeconds or "wait" commands, so every
 * timing assertion runs on the simulated clock.
 */
using System.Collections.Generic;
using System.Linq;
using garlavio;
using UnityEngine;
using Xunit;

public class MessageDispatcherTests : SceneTest
{
    class Ping : Message { }
    /// <summary>
    /// xUnit creates a new instance of the test class for each fact, so each fact starts with an
    /// empty list.
    /// </summary>
    readonly List<string> calls = new List<string>();

    [Fact]
    public void Higher_priority_listens_first_and_a_removed_listener_hears_nothing()
    {
        OnHandledMessage<Ping> low = m => calls.Add("low"), high = m => calls.Add("high");
        // Priority 0 is added first, yet the listener with priority 1000 is expected to hear the
        // message before it.
        MessageDispatcher.Instance.AddListener(low, 0);
        MessageDispatcher.Instance.AddListener(high, 1000);
        MessageDispatcher.Instance.SendMessage(new Ping());
        // After high is removed, the second send reaches only low, which gives high, low, low.
        MessageDispatcher.Instance.RemoveListener(high);
        MessageDispatcher.Instance.SendMessage(new Ping());
        Assert.Equal(new[] { "high", "low", "low" }, calls);
    }

    [Fact]
    public void A_delayed_message_waits_its_seconds_of_scaled_time()
    {
        MessageDispatcher.Instance.AddListener<Ping>(m => calls.Add("ping"));
        // Sent with a 1 s delay. The 0.9 s run stays below that, and the 2 s run at timeScale 0
        // adds nothing, which shows that the delay counts scaled time.
        MessageDispatcher.Instance.SendMessage(new Ping(), 1f);
        Engine.RunSeconds(0.9f);
        Time.timeScale = 0;
        Engine.RunSeconds(2);
        Assert.Empty(calls);
        Time.timeScale = 1;
        // 0.9 + 0.2 = 1.1 scaled seconds passes the 1 s delay, so exactly one ping arrives.
        Engine.RunSeconds(0.2f);
        Assert.Equal(new[] { "ping" }, calls);
    }

    [Fact]
    public void A_listener_that_removes_itself_does_not_make_the_next_one_miss_the_message()
    {
        OnHandledMessage<Ping> first = null;
        // The lambda captures the variable first, which is declared null on the line above, so the
        // listener can remove itself while it is being called. It has priority 1 and is expected
        // to run before the listener added without a priority.
        first = m => { calls.Add("first"); MessageDispatcher.Instance.RemoveListener(first); };
        MessageDispatcher.Instance.AddListener(first, 1);
        MessageDispatcher.Instance.AddListener<Ping>(m => calls.Add("second"));
        MessageDispatcher.Instance.SendMessage(new Ping());
        // If removal during dispatch made the dispatcher skip the next entry, "second" would be
        // missing and only "first" would be recorded.
        Assert.Equal(new[] { "first", "second" }, calls);
    }
}

public class EventBusTests
{
    public class Listener
    {
        public readonly List<object> Got = new List<object>();
        [Subscribe] public void OnText(string text) => Got.Add(text);
        /// <summary>
        /// Subscribes to object, yet a published string is never expected to reach it, so delivery
        /// goes by the exact published type and not by its base types.
        /// </summary>
        [Subscribe] public void OnAnything(object any) => Got.Add("any");
    }

    [Fact]
    public void Publish_reaches_subscribers_of_the_exact_type_once_until_unregistered()
    {
        var bus = new EventBus();
        var listener = new Listener();
        bus.register(listener);
        // Registering the same listener twice must still deliver each publish only once.
        bus.register(listener);
        bus.publish("hello");
        bus.unregister(listener);
        // After unregister this publish reaches nothing, so Got holds only "hello".
        bus.publish("again");
        Assert.Equal(new object[] { "hello" }, listener.Got);
    }
}

public class PoolingTests : SceneTest
{
    /// <summary>
    /// Creates the object while Engine.BuildingAssets is set and clears the flag before returning,
    /// so only this object is built in that mode and objects made later are not.
    /// </summary>
    static GameObject Prefab<T>(string name) where T : Component
    {
        Engine.BuildingAssets = true;
        var prefab = new GameObject(name);
        prefab.AddComponent<T>();
        Engine.BuildingAssets = false;
        return prefab;
    }

    [Fact]
    public void A_despawned_instance_is_reused_and_a_delayed_despawn_waits_its_time()
    {
        // DieAnimation despawns its instance about 2 s after the spawn: the instance is still
        // active at 1.9 s and inactive at 2.1 s.
        var prefab = Prefab<DieAnimation>("Part");
        var first = prefab.Spawn();
        first.transform.position = new Vector3(3, 3, 0);
        Engine.RunSeconds(1.9f);
        Assert.True(first.activeInHierarchy);
        Engine.RunSeconds(0.2f);
        Assert.False(first.activeSelf);
        // After the despawn the position is expected to be (0, 0.438, 0), not the (3, 3, 0) set
        // after spawning.
        Assert.Equal(new Vector3(0, 0.438f, 0), first.transform.position);
        // The next spawn returns the same parked instance instead of creating a new one.
        Assert.Same(first, prefab.Spawn());
    }

    [Fact]
    public void Without_growth_the_pool_keeps_pool_size_and_destroys_the_rest()
    {
        var prefab = Prefab<garlavio.pooling.MyBullet>("Bullet");
        // With a pool size of 1 and no growth, the first instance despawned is kept and the second
        // is destroyed.
        prefab.AddProfile(PrefabProfile.Build(prefab).SetPoolSize(1));
        var a = prefab.Spawn();
        var b = prefab.Spawn();
        a.Despawn();
        b.Despawn();
        // Unity destroys objects at the end of a frame, so one frame runs before b is checked.
        Engine.Frame();
        Assert.False(a.activeSelf);
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // detect.
        Assert.True(b == null);
        // Preload is limited to the pool size: with no pool size set, a preload of 5 gives 0, and
        // with a pool size of 3 it gives 3.
        Assert.Equal(0, PrefabProfile.Build(prefab).SetPreload(5).PreloadQty);
        Assert.Equal(3, PrefabProfile.Build(prefab).SetPoolSize(3).SetPreload(5).PreloadQty);
    }

    [Fact]
    public void Setting_profiles_are_preloaded_and_spawned_by_name()
    {
        var setting = ScriptableObject.CreateInstance<PoolingMasterSetting>();
        setting.PrefabProfiles.Add(new PrefabProfile { name = "Spark", Prefab = Prefab<SelfDestruct>("Spark"), PoolSize = 3, PreloadQty = 2 });
        // Once the setting is registered at this resource path, PoolingMaster.Instance is expected
        // to have preloaded Spark with its preload count of 2.
        Engine.RegisterResource("GARLAVIO/PoolingMasterSetting", setting);
        var session = PoolingMaster.Instance.nameSessionDict["Spark"];
        Assert.Equal(2, session.PooledObjects.Count);
        Assert.NotNull(PoolingMaster.Instance.Spawn("Spark"));
        // Spawning by name takes one of the two preloaded instances, which leaves one in the pool.
        Assert.Single(session.PooledObjects);
        // An unknown name returns null and logs the message checked on the next line.
        Assert.Null(PoolingMaster.Instance.Spawn("Nothing"));
        Assert.True(Logged("Could not found profile by Nothing"));
    }
}

public class GameScoreTests : SceneTest
{
    [Fact]
    public void Best_score_changes_only_on_a_strictly_higher_score_and_is_kept()
    {
        var score = GameScore.Build("KvM");
        var seen = new List<string>();
        foreach (var s in new[] { 14, 5, 63, 63, 0 })
        {
            score.Submit(s);
            seen.Add(score.LastScore + "/" + score.BestScore + "/" + score.IsNewBestScore);
        }
        // 63 submitted twice counts as a new best only the first time, because only a strictly
        // higher score replaces the best.
        Assert.Equal(new[] { "14/14/True", "5/14/False", "63/63/True", "63/63/False", "0/63/False" }, seen);
        // A second Build with the same key reads 63 back, so the best score is stored and not just
        // held in the first object.
        Assert.Equal(63, GameScore.Build("KvM").BestScore);
    }
}

public class StartTests : SceneTest
{
    public StartTests() : base("game") { }

    [Fact]
    public void The_splash_shows_for_its_time_then_HomeScreen()
    {
        Run("wait 1");
        Assert.NotNull(Line("Splash"));
        Assert.Null(Line("StartBtn"));
        // 1 + 3.1 = 4.1 s takes the clock past the splash time, after which StartBtn shows.
        Run("wait 3.1");
        Assert.Null(Line("Splash"));
        Assert.Equal("StartBtn image [button]", Line("StartBtn"));
    }
}
