/*
 * Drives the "samples" scene with key, gui, ads and tap commands, and checks the log lines and
 * listing entries each sample produces. Engine.Logs holds every log line since the reset. Facts
 * therefore either record its count first and read only later lines through LogsAfter, or match
 * lines exactly enough that earlier logs cannot interfere.
 */
using System.Linq;
using garlavio;
using UnityEngine;
using Xunit;

/// <summary>Scene "samples" driven by the player's commands.</summary>
public class SamplesTests : SceneTest
{
    public SamplesTests() : base("samples") { }

    static string[] LogsAfter(int start) => Engine.Logs.Skip(start).ToArray();

    [Fact]
    public void Message_samples_log_the_new_score_now_and_three_seconds_later_and_by_priority()
    {
        Run("wait 0.1");
        // The count is taken after the first 0.1 s, so start-up logs are left out.
        var start = Engine.Logs.Count;
        // The keys produce one "handled new score" line at once and a second one 3 s later: at 2.9
        // s there is one, and at 3.1 s there are two.
        Run("key S", "key D", "wait 2.9");
        Assert.Single(LogsAfter(start), l => l.Contains("handled new score"));
        Run("wait 0.2", "key Q");
        var logs = LogsAfter(start);
        Assert.Equal(2, logs.Count(l => l.Contains("handled new score")));
        // Q reaches listener 2 before listener 1, which shows their priority order.
        Assert.Equal(new[] { "LOG: I'm listener 2", "LOG: I'm listener 1" }, logs.Where(l => l.Contains("listener")));
    }

    [Fact]
    public void Event_bus_sample_publishes_to_itself_only_while_registered()
    {
        // Only the publish made between Register and Unregister is logged, and the button reads
        // Register again at the end.
        Run("wait 0.1", "gui Publish", "gui Register", "gui Publish", "gui Unregister", "gui Publish");
        Assert.Single(Engine.Logs, l => l == "LOG: I got it! Hello!");
        Assert.Contains("GUI [button] Register", Show());
    }

    [Fact]
    public void Game_score_sample_logs_five_lines_and_the_test_mode_label_shows()
    {
        Run("wait 0.1");
        Assert.Equal(new[] { "14\tBest 14\tTrue", "5\tBest 14\tFalse", "63\tBest 63\tTrue", "58\tBest 63\tFalse", "0\tBest 63\tFalse" },
            Engine.Logs.Where(l => l.StartsWith("LOG: Score ")).Select(l => l.Substring(11)));
        Assert.Contains("GUI [label] Ads Test Mode...", Show());
    }

    [Fact]
    public void Weapon_fires_pooled_bullets_that_fly_shrink_and_return_and_the_second_pool_keeps_one()
    {
        Run("wait 0.1", "key Space", "key F", "key H", "wait 0.5");
        var bullet = GameObject.Find("Bullet1(Clone)").transform;
        // 0.5 s after firing, the first bullet is past z=20 and has shrunk below scale 4.
        Assert.True(bullet.position.z > 20 && bullet.localScale.x < 4);
        Run("wait 0.5");
        Assert.Null(Line("Bullet1(Clone)"));
        Assert.Null(Line("Bullet2(Clone)"));
        // By 1 s every bullet is back in a pool, and the second pool keeps only one instance.
        Assert.Single(PoolingMaster.Instance.sessionDict[Find<garlavio.pooling.MyWeapon>().BulletPrefab2].PooledObjects);
        Run("key Space", "wait 0.1");
        Assert.NotNull(Line("Bullet1(Clone)"));
    }

    [Fact]
    public void Rotate_look_at_and_scroll_samples_move_every_frame()
    {
        Run("wait 0.5");
        Assert.Equal("Rotator at (-3, 0) rot=(0, 0, 45)", Line("Rotator"));
        Assert.Equal("Billboard at (5, 0) rot=(0, 270, 0)", Line("Billboard"));
        Assert.Equal(new Vector3(0, 1, 0), Find<LookAtBehaviour>().transform.rotation * Vector3.forward);
        Assert.Equal("Scroller at (0, 3) offset=(0.5, 0)", Line("Scroller"));
    }

    [Fact]
    public void Ads_commands_use_the_remote_profile_skip_every_second_interstitial_and_reward_once()
    {
        // Of three interstitial calls, only the first and third show. The banner is shown at the
        // bottom and dismissed by hide, and the reward completes once.
        Run("wait 0.1", "ads interstitial", "ads interstitial", "ads interstitial", "ads banner Bottom", "ads hide", "ads reward");
        Assert.Equal(new[] { "interstitial: ShowUp by UnityAd", "interstitial: ShowUp by UnityAd" }, Engine.Logs.Where(l => l.StartsWith("interstitial")));
        Assert.Contains("Admob banner at Bottom", Engine.Logs);
        Assert.Contains("LOG: AdMediation: Admob provider has dismissed Banner", Engine.Logs);
        Assert.Single(Engine.Logs, l => l == "reward completed: True");
    }

    [Fact]
    public void Icon_ad_shows_its_image_and_a_tap_opens_its_url()
    {
        Run("wait 0.1", "tap IconAd");
        // The icon shows its 4x4 sprite, and the tap opens the ad's url.
        Assert.Equal("IconAd image sprite=4x4 [button]", Line("IconAd"));
        Assert.Contains("OPEN URL: https://ads.example.com/app", Engine.Logs);
    }

    [Fact]
    public void Banner_fit_shrinks_the_content_for_a_bottom_banner()
    {
        Run("wait 0.1");
        // The bottom banner takes 150 units: the content's height shrinks by 150 and its centre
        // moves up by 75.
        Assert.Equal("Content at (0, 75)", Line("Content"));
        Assert.Equal(-150, ((RectTransform)GameObject.Find("Content").transform).sizeDelta.y);
    }
}
