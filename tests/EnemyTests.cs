/*
 * Each test sets WaveSetting to one wave of one enemy, plays the scene through Run's script of
 * "wait" seconds and "tap" button names, and reads state from Line, which gives an object's text
 * line such as "Tongue(Clone) at (1.5, 0) ... hp=1 anim=attack", or null once the object is gone.
 * PlayerHealth's slider shows health as "2/3" and Score shows three digits; the Mommy tests step
 * single frames to record animation names.
 */
using System.Collections.Generic;
using System.Linq;
using garlavio;
using UnityEngine;
using Xunit;

/// <summary>Each enemy kind spawned by a wave of scene "game" and run to its end.</summary>
public class EnemyTests : SceneTest
{
    public EnemyTests() : base("game") { }

    /// <summary>
    /// Waits 4.5 seconds, then taps StartBtn and PlayBtn; the wave's only spawn point gives one
    /// enemy at Speed1 from the chosen side, LEFT unless given.
    /// </summary>
    static void Play(Enemy kind, DirectionType side = DirectionType.LEFT)
    {
        WaveSetting.Instance.Waves = new List<Wave> { new Wave { RestTime = 0.5f, SpawnPoints = {
            new SpawnPoint { enemyType = kind, enemyNumber = 1, directionType = side, speedType = SpeedType.Speed1 } } } };
        Run("wait 4.5", "tap StartBtn", "tap PlayBtn");
    }

    static string Slider => Line("PlayerHealth");
    static string Score => Line("Score");

    [Fact]
    public void Tongue_walks_in_attacks_on_each_attack_event_and_dies_in_two_parts()
    {
        Play(Enemy.Tongue, DirectionType.Right);
        Run("wait 1.5");
        Assert.StartsWith("Tongue(Clone) at (4.", Line("Tongue(Clone)"));
        Run("wait 1.2");
        // Spawned on the right, the Tongue stops at x 1.5 turned 180 degrees, and its first attack
        // takes health from 3/3 to 2/3.
        Assert.StartsWith("Tongue(Clone) at (1.5, 0) rot=(0, 180, 0) hp=1 anim=attack", Line("Tongue(Clone)"));
        Assert.Equal("PlayerHealth slider=2/3", Slider);
        // One punch from the right kills it: the body is gone, its two parts remain, and the score
        // becomes 001.
        Run("tap RightAttackBtn", "wait 0.2");
        Assert.Null(Line("Tongue(Clone)"));
        Assert.NotNull(Line("TonguePart1(Clone)"));
        Assert.NotNull(Line("TonguePart2(Clone)"));
        Assert.Equal("Score text=\"001\"", Score);
    }

    [Fact]
    public void Flying_jumps_in_from_four_flashes_red_strikes_once_and_leaves()
    {
        Play(Enemy.Flying);
        Run("wait 0.52");
        // About half a second in, the Flying one is near x -4, within -4.01 to -3.7.
        Assert.InRange(Find<FlyingController>().transform.position.x, -4.01f, -3.7f);
        Run("wait 1.93");
        Assert.Contains("anim=attack", Line("Flying(Clone)"));
        // A red channel of 1 with green below 1 is the red flash while attacking.
        Assert.Contains("color=RGBA(1, 0.", Line("Flying(Clone)"));
        Run("wait 0.5");
        Assert.Null(Line("Flying(Clone)"));
        // It struck once and left by itself, so health is 2/3 and the score stays 000.
        Assert.Equal("PlayerHealth slider=2/3", Slider);
        Assert.Equal("Score text=\"000\"", Score);
    }

    [Fact]
    public void Flying_punched_dies_in_two_parts()
    {
        Play(Enemy.Flying);
        Run("wait 1.95", "tap LeftAttackBtn", "wait 0.2");
        Assert.Null(Line("Flying(Clone)"));
        Assert.NotNull(Line("FlyingPart1(Clone)"));
        Assert.Equal("Score text=\"001\"", Score);
    }

    [Fact]
    public void Mommy_walks_to_mid_may_fall_and_stand_rushes_attacks_and_dies_throwing_its_head()
    {
        Play(Enemy.Mommy);
        Run("wait 0.6");
        var mommy = Find<MommyController>();
        var seen = new HashSet<string>();
        // Steps one frame at a time, up to 150 frames, until either attack animation is seen,
        // collecting every animation name shown.
        for (int i = 0; i < 150 && !seen.Contains("attack2") && !seen.Contains("attack"); i++)
        {
            Engine.Frame();
            seen.Add(mommy.skeletonAnimation.AnimationName);
        }
        Assert.Equal(-1.5f, mommy.transform.position.x, 2);
        // fall, stand_up and attack2 are either all seen or none: only a Mommy that fell uses the
        // second animations.
        Assert.True(seen.Contains("fall") == seen.Contains("stand_up") && seen.Contains("fall") == seen.Contains("attack2"));
        Run("wait 0.5");
        Assert.Equal("PlayerHealth slider=2/3", Slider);
        Run("tap LeftAttackBtn", "wait 0.2");
        Assert.Contains("anim=die", Line("Mommy(Clone)"));
        Assert.NotNull(Line("MommyHead(Clone)"));
        Assert.Equal("Score text=\"001\"", Score);
        Run("wait 1");
        Assert.Null(Line("Mommy(Clone)"));
        Assert.Null(Line("MommyHead(Clone)"));
    }

    [Fact]
    public void Mommy_that_falls_at_mid_stands_up_and_rushes_with_its_second_animations()
    {
        // Seeds 0 to 19 each rerun the scene from scratch with Random seeded; the first seed whose
        // Mommy falls is checked and ends the test.
        for (int seed = 0; seed < 20; seed++)
        {
            Fresh();
            Player.Program.Load("game");
            UnityEngine.Random.InitState(seed);
            Play(Enemy.Mommy);
            Run("wait 0.6");
            var mommy = Find<MommyController>();
            var seen = new List<string>();
            for (int i = 0; i < 150; i++)
            {
                Engine.Frame();
                // A name is added only when it differs from the last, so seen is the order of
                // animations without repeats.
                if (seen.LastOrDefault() != mommy.skeletonAnimation.AnimationName) seen.Add(mommy.skeletonAnimation.AnimationName);
            }
            if (!seen.Contains("fall")) continue;
            Assert.Equal(new[] { "walk", "fall", "stand_up", "run", "attack2" }, seen);
            Assert.Equal(-1.5f, mommy.transform.position.x, 2);
            return;
        }
        Assert.Fail("no Mommy fell in 20 runs");
    }

    [Fact]
    public void Revival_survives_its_first_hit_is_knocked_back_reborn_and_rushes()
    {
        Play(Enemy.Revival);
        Run("wait 2.4", "tap LeftAttackBtn", "wait 0.4");
        var line = Line("Revival(Clone)");
        // The first punch at 2.4 seconds leaves hp 1 and plays die at x -2.5 without scoring, so
        // it was no kill.
        Assert.StartsWith("Revival(Clone) at (-2.5, 0) hp=1 anim=die", line);
        Assert.Equal("Score text=\"000\"", Score);
        Run("tap LeftAttackBtn", "wait 0.1");
        Assert.Contains("hp=1", Line("Revival(Clone)"));
        Run("wait 1.7");
        // Reborn, it walks at speed 2 and then reaches x -1.5 to attack.
        Assert.Contains("anim=walk speed=2", Line("Revival(Clone)"));
        Run("wait 0.8");
        Assert.StartsWith("Revival(Clone) at (-1.5, 0) hp=1 anim=attack", Line("Revival(Clone)"));
        int hits = 0;
        MessageDispatcher.Instance.AddListener<HitPlayerMsg>(m => hits++);
        Run("wait 1");
        // Its attack hits the player twice within one second.
        Assert.Equal(2, hits);
        Run("tap LeftAttackBtn", "wait 0.2");
        // The second real kill sets hp 0, marks it dead and scores 001.
        Assert.Contains("hp=0 dead anim=die", Line("Revival(Clone)"));
        Assert.Equal("Score text=\"001\"", Score);
        Run("wait 0.5");
        Assert.Null(Line("Revival(Clone)"));
    }

    [Fact]
    public void Boss_special_while_a_hand_waits_to_ask_again_starts_a_single_attack()
    {
        Play(Enemy.Boss);
        Run("wait 4.7");
        var hands = new[] { GameObject.Find("BossHandLeft(Clone)"), GameObject.Find("BossHandRight(Clone)") };
        // Steps up to 120 frames until one hand comes within 1.51 of the centre, that is, starts
        // striking.
        for (int i = 0; i < 120 && hands.All(h => Mathf.Abs(h.transform.position.x) > 1.51f); i++) Engine.Frame();
        Run("wait 1");
        int hits = 0;
        MessageDispatcher.Instance.AddListener<HitPlayerMsg>(m => hits++);
        // Sent one second after a hand struck; over the next three seconds the player must be hit
        // exactly once.
        MessageDispatcher.Instance.SendMessage(new SpecialAttackMsg());
        Run("wait 3");
        Assert.Equal(1, hits);
    }

    [Fact]
    public void Shadow_passes_by_in_four_seconds_and_cannot_be_killed()
    {
        Play(Enemy.Shadow);
        // Both punches at 2.5 seconds leave it alive and the score at 000.
        Run("wait 2.5", "tap LeftAttackBtn", "tap RightAttackBtn", "wait 0.3");
        Assert.StartsWith("Shadow(Clone) at (", Line("Shadow(Clone)"));
        Assert.Equal("Score text=\"000\"", Score);
        Run("wait 1.7");
        // It is gone 4.5 seconds after PlayBtn (2.5 + 0.3 + 1.7) and never hurt the player.
        Assert.Null(Line("Shadow(Clone)"));
        Assert.Equal("PlayerHealth slider=3/3", Slider);
    }

    [Fact]
    public void Boss_rises_with_a_shake_its_hands_strike_cost_it_hp_when_hit_and_it_sinks_when_dead()
    {
        Play(Enemy.Boss);
        Run("wait 0.7");
        // The camera has left its rest position (0, 0, -10) for the shake while the boss is still
        // below y -6.
        Assert.NotEqual(new Vector3(0, 0, -10), Find<Camera>().transform.position);
        Assert.True(Find<BossController>().transform.position.y < -6);
        Run("wait 4");
        Assert.StartsWith("BossHandLeft(Clone) at (-4.7, 0)", Line("BossHandLeft(Clone)"));
        Assert.StartsWith("BossHandRight(Clone) at (4.7, 0)", Line("BossHandRight(Clone)"));
        var hands = new[] { GameObject.Find("BossHandLeft(Clone)"), GameObject.Find("BossHandRight(Clone)") };
        for (int i = 0; i < 120 && hands.All(h => Mathf.Abs(h.transform.position.x) > 1.51f); i++) Engine.Frame();
        var striking = hands.First(h => Mathf.Abs(h.transform.position.x) <= 1.51f);
        Assert.Equal("PlayerHealth slider=2/3", Slider);
        // The punch goes to the side of the striking hand: left of centre means LeftAttackBtn.
        Run(striking.transform.position.x < 0 ? "tap LeftAttackBtn" : "tap RightAttackBtn", "wait 0.2");
        var boss = Find<BossController>();
        // Hitting the hand brought the boss to hp 4, and the special attack button lowers it to 2.
        Assert.Equal(4, boss.hp);
        Run("tap SpecialAttackBtn", "wait 0.6");
        Assert.Equal(2, boss.hp);
        MessageDispatcher.Instance.SendMessage(new SpecialAttackMsg());
        Run("wait 0.1");
        // A SpecialAttackMsg now leaves two explosions, counted as lines of Show's dump, and
        // removes both hands.
        Assert.Equal(2, Show().Split('\n').Count(l => l.Contains("Explosion(Clone)")));
        Assert.Null(Line("BossHandLeft(Clone)"));
        Assert.Null(Line("BossHandRight(Clone)"));
        Run("wait 1.5");
        // Dead, the boss sinks: 1.5 seconds later its y is between -5 and -2, and it is gone 1.6
        // seconds after that.
        Assert.InRange(boss.transform.position.y, -5, -2);
        Run("wait 1.6");
        Assert.Null(Line("Boss(Clone)"));
    }
}
