/*
 * Plays the "game" scene through typed commands and checks what the scene listing shows: screens,
 * HUD, hero, enemies, score, camera and dialogs. Most facts first replace the wave list through
 * OneWave or a hand-built list. They then call Play to get past the splash and tap into the game,
 * and advance the simulated clock with wait commands between taps. Assertions read single lines of
 * Show through Line and Slider, so they depend on the listing's text, such as "HP=3" or
 * "slider=2/3". Some facts send HitPlayerMsg, ShakeCameraMsg or SkillDelayMsg straight through
 * MessageDispatcher to drive the hero and camera without enemies.
 */
using System.Collections.Generic;
using System.Linq;
using garlavio;
using UnityEngine;
using Xunit;

/// <summary>Scene "game" driven by the player's own commands, as a user types them.</summary>
public class GameTests : SceneTest
{
    public GameTests() : base("game") { }

    /// <summary>
    /// 4.5 s takes the clock past the splash, which ends after about 4 s, so StartBtn exists before
    /// it is tapped.
    /// </summary>
    static void Play() => Run("wait 4.5", "tap StartBtn", "tap PlayBtn");

    /// <summary>One wave: each enemy kind given, one at a time, Speed1, after 0.5 s of rest.</summary>
    static void OneWave(DirectionType side, params Enemy[] kinds)
    {
        // The wave list is replaced before Play, so the game uses only the enemies given here.
        var wave = new Wave { RestTime = 0.5f };
        foreach (var kind in kinds)
            wave.SpawnPoints.Add(new SpawnPoint { enemyType = kind, enemyNumber = 1, spawnDelay = SpawnDelayType.FIXED, directionType = side, speedType = SpeedType.Speed1 });
        WaveSetting.Instance.Waves = new List<Wave> { wave };
    }

    static string Slider => Line("PlayerHealth");

    [Fact]
    public void Home_button_starts_the_game_screen_with_its_play_button_and_no_hud()
    {
        Run("wait 4.5", "tap StartBtn", "wait 0.1");
        Assert.Equal("PlayBtn image [button]", Line("PlayBtn"));
        Assert.Null(Line("HUD"));
        Assert.Null(Line("StartBtn"));
    }

    [Fact]
    public void Play_shows_the_hud_builds_the_hero_and_starts_the_waves()
    {
        Play();
        Run("wait 1.1");
        Assert.Null(Line("PlayBtn"));
        Assert.Equal("PlayerHealth slider=3/3", Slider);
        Assert.Equal("Score text=\"000\"", Line("Score"));
        Assert.StartsWith("Garen(Clone) at (0, 0) HP=3", Line("Garen(Clone)"));
        // The hero must appear between the CharacterTransform and WavesManager lines of the
        // listing, which places it under CharacterTransform.
        Assert.Contains("Garen(Clone)", Show().Split("CharacterTransform")[1].Split("WavesManager")[0]);
        Assert.StartsWith("Tongue(Clone)", Line("Tongue(Clone)"));
    }

    [Fact]
    public void A_wave_spawns_with_its_delays_and_the_next_waits_until_every_enemy_is_gone()
    {
        var shadows = new SpawnPoint { enemyType = Enemy.Shadow, enemyNumber = 2, spawnDelay = SpawnDelayType.FIXED, spawnDelayFixed = 1, directionType = DirectionType.LEFT, speedType = SpeedType.Speed1 };
        var tongue = new SpawnPoint { enemyType = Enemy.Tongue, enemyNumber = 1, spawnDelay = SpawnDelayType.Random, spawnDelayRandomX = 1, spawnDelayRandomY = 2, directionType = DirectionType.Right, speedType = SpeedType.Speed2 };
        // The first wave holds two Shadows 1 s apart on the left. The second holds a Tongue from
        // the right at Speed2 after a random delay of 1 to 2 s, and it may start only once both
        // Shadows are gone.
        WaveSetting.Instance.Waves = new List<Wave> { new Wave { RestTime = 0.5f, SpawnPoints = { shadows } }, new Wave { RestTime = 0.5f, SpawnPoints = { tongue } } };
        Play();
        Run("wait 1");
        // (char)10 is the newline, so this counts listing lines that contain a Shadow.
        Assert.Single(Show().Split((char)10), l => l.Contains("Shadow(Clone)"));
        Run("wait 1");
        Assert.Equal(2, Show().Split('\n').Count(l => l.Contains("Shadow(Clone)")));
        // 5.2 s after play the Shadows are still alive, so no Tongue has appeared yet.
        Run("wait 3.2");
        Assert.Null(Line("Tongue(Clone)"));
        Run("wait 2");
        Assert.Null(Line("Shadow(Clone)"));
        // 2 s later the Shadows are gone and the Tongue from the second wave shows Speed2 as
        // speed=1.8.
        Assert.Contains("speed=1.8", Line("Tongue(Clone)"));
    }

    [Fact]
    public void A_punch_that_hits_kills_the_enemy_and_scores()
    {
        OneWave(DirectionType.LEFT, Enemy.Tongue);
        Play();
        // 2.4 s brings the single Tongue from the left within reach. The left punch then kills it,
        // scores 1, and leaves the button interactable.
        Run("wait 2.4", "tap LeftAttackBtn", "wait 0.2");
        Assert.Equal("Score text=\"001\"", Line("Score"));
        Assert.Null(Line("Tongue(Clone)"));
        Assert.Equal("LeftAttackBtn image [button]", Line("LeftAttackBtn"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void A_right_punch_is_cast_from_where_the_hero_stands(bool poppy)
    {
        OneWave(DirectionType.Right, Enemy.Tongue);
        Play();
        // For Poppy the switch uses up 0.1 s, so the wait is 1.4 s and both cases tap 1.5 s after
        // play.
        if (poppy) Run("wait 0.1", "tap SwitchBtn");
        Run(poppy ? "wait 1.4" : "wait 1.5");
        // The hero is moved to x=2 just before the tap, so a hit can only score if the punch
        // starts from its current position.
        Find<PlayerController>().transform.position = new Vector3(2, 0, 0);
        Run("tap RightAttackBtn", "wait 0.2");
        Assert.Equal("Score text=\"001\"", Line("Score"));
    }

    [Fact]
    public void A_missed_punch_locks_both_buttons_and_freezes_the_hero_for_the_delay()
    {
        Play();
        // A punch with no enemy in reach misses: both attack buttons lock and the hero's animation
        // stops at speed 0.
        Run("tap RightAttackBtn", "wait 0.2");
        Assert.Equal("LeftAttackBtn image [button, not interactable]", Line("LeftAttackBtn"));
        Assert.Equal("RightAttackBtn image [button, not interactable]", Line("RightAttackBtn"));
        Assert.Contains("anim=attack1 speed=0", Line("Garen(Clone)"));
        // A tap during the lock must not start attack2. By 1.1 s after the miss both buttons are
        // usable again and the animation runs.
        Run("tap LeftAttackBtn", "wait 0.7");
        Assert.DoesNotContain("attack2", Line("Garen(Clone)"));
        Run("wait 0.2");
        Assert.Equal("LeftAttackBtn image [button]", Line("LeftAttackBtn"));
        Assert.Equal("RightAttackBtn image [button]", Line("RightAttackBtn"));
        Assert.DoesNotContain("speed=0", Line("Garen(Clone)"));
    }

    [Fact]
    public void The_special_kills_every_enemy_and_refills_over_the_cool_down()
    {
        OneWave(DirectionType.LEFT, Enemy.Tongue, Enemy.Tongue);
        Play();
        // The special freezes both Tongues, zooms the camera to size 3 and empties the button
        // fill.
        Run("wait 1", "tap SpecialAttackBtn", "wait 0.2");
        var frozen = Line("Tongue(Clone)");
        Assert.Contains("speed=0", frozen);
        Assert.Contains("size=3", Line("Main Camera"));
        Assert.Contains("fill=0", Line("SpecialAttackBtn"));
        // 0.8 s after the tap both Tongues are dead, each has scored, and the camera is back at
        // size 6.12.
        Run("wait 0.6");
        Assert.Null(Line("Tongue(Clone)"));
        Assert.Equal("Score text=\"002\"", Line("Score"));
        Assert.Contains("size=6.12", Line("Main Camera"));
        // At 2.8 s the fill is only partial and the effect is hidden. By 5.8 s the cool-down is
        // over, the button is plain again and the effect shows.
        Run("wait 2");
        Assert.Contains("fill=0.", Line("SpecialAttackBtn"));
        Assert.Null(Line("EffSpecialAttack1"));
        Run("wait 3");
        Assert.Equal("SpecialAttackBtn image [button]", Line("SpecialAttackBtn"));
        Assert.NotNull(Line("EffSpecialAttack1"));
        // A second use is accepted at once and empties the fill again.
        Run("tap SpecialAttackBtn");
        Assert.Contains("fill=0", Line("SpecialAttackBtn"));
    }

    [Fact]
    public void A_hit_costs_one_hp_then_blinking_immortality_ignores_hits()
    {
        Play();
        var hero = Find<GarenCharacter>();
        // A hit of 2 is expected to leave HP at 3, while a hit of 1 costs one HP.
        MessageDispatcher.Instance.SendMessage(new HitPlayerMsg(2));
        Assert.Equal(3, hero.HP);
        MessageDispatcher.Instance.SendMessage(new HitPlayerMsg(1));
        // Two hits of 1 in a row cost only one HP, because the first one starts the immortality
        // that ignores the second.
        MessageDispatcher.Instance.SendMessage(new HitPlayerMsg(1));
        Run("wait 1");
        Assert.Equal("PlayerHealth slider=2/3", Slider);
        Assert.Contains("HP=2", Line("Garen(Clone)"));
        Assert.Contains("skin=skins2", Line("Garen(Clone)"));
        // A color entry shows while the hero blinks during immortality.
        Assert.Contains("color=", Line("Garen(Clone)"));
        MessageDispatcher.Instance.SendMessage(new HitPlayerMsg(1));
        // 2.1 s after the hit the blinking is over, so the next hit counts and takes HP from 2 to
        // 1.
        Run("wait 1.1");
        Assert.DoesNotContain("color=", Line("Garen(Clone)"));
        MessageDispatcher.Instance.SendMessage(new HitPlayerMsg(1));
        Assert.Equal("PlayerHealth slider=1/3", Slider);
        Assert.Contains("skin=skins3", Line("Garen(Clone)"));
    }

    [Fact]
    public void At_hp_zero_the_game_stops_and_the_dialog_shows_score_and_the_kept_best()
    {
        OneWave(DirectionType.LEFT, Enemy.Tongue);
        Play();
        Run("wait 2.4", "tap LeftAttackBtn", "wait 0.5");
        // The kill scores 1. Hits of 1 spaced 2.1 s apart each land after the previous immortality
        // has ended, taking HP from 3 to 0.
        for (int i = 0; i < 3; i++)
        {
            MessageDispatcher.Instance.SendMessage(new HitPlayerMsg(1));
            Run("wait 2.1");
        }
        Assert.Equal(0, Time.timeScale);
        Assert.Null(Line("Garen(Clone)"));
        // Game over stops time and removes the hero. The dialog's score appears after the
        // Background line, which has alpha 0.7, and the best score is saved.
        Assert.Contains("Score text=\"1\"", Show().Split("Background")[1]);
        Assert.Contains("alpha=0.7", Line("Background"));
        Assert.Equal(1, PlayerPrefs.GetInt("KvM_BestScore"));

        // Fresh keeps this fact's prefs file path, so the saved best score of 1 carries into the
        // second game.
        Fresh();
        Player.Program.Load("game");
        OneWave(DirectionType.LEFT, Enemy.Tongue);
        Play();
        // 8 s without punches ends the game. The dialog shows the kept best of 1 while the last
        // score is 0.
        Run("wait 8");
        Assert.Equal("HighScore text=\"1\"", Line("HighScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("KvM_LastScore"));
    }

    [Fact]
    public void Replay_starts_a_new_round_with_a_new_hero()
    {
        OneWave(DirectionType.LEFT, Enemy.Tongue);
        Play();
        // Replay removes the old enemy at once. After 0.6 s the dialog is gone, time runs, and a
        // new round has a fresh hero, score and enemy.
        Run("wait 8", "tap ReplayBtn");
        Assert.Null(Line("Tongue(Clone)"));
        Run("wait 0.6");
        Assert.Null(Line("GameOverDialog"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("PlayerHealth slider=3/3", Slider);
        Assert.Equal("Score text=\"000\"", Line("Score"));
        Assert.Contains("HP=3", Line("Garen(Clone)"));
        Assert.NotNull(Line("Tongue(Clone)"));
    }

    [Fact]
    public void Home_from_game_over_leads_back_to_a_playable_game()
    {
        OneWave(DirectionType.LEFT, Enemy.Tongue);
        Play();
        // Home from game over clears the dialog and the enemies and restores time. The start and
        // play buttons then behave as on first launch.
        Run("wait 8", "tap HomeBtn", "wait 0.6");
        Assert.Null(Line("GameOverDialog"));
        Assert.Null(Line("Tongue(Clone)"));
        Assert.NotNull(Line("StartBtn"));
        Assert.Equal(1, Time.timeScale);
        Run("tap StartBtn", "wait 0.1");
        Assert.NotNull(Line("PlayBtn"));
        Assert.Null(Line("HUD"));
        Run("tap PlayBtn", "wait 1");
        Assert.Contains("HP=3", Line("Garen(Clone)"));
        Assert.NotNull(Line("Tongue(Clone)"));
    }

    [Fact]
    public void Surrender_pauses_once_continue_resumes_and_surrender_ends_the_game()
    {
        Play();
        // Escape pauses time and offers Continue, which resumes it. PauseBtn offers Surrender,
        // which ends the game.
        Run("key Escape", "wait 0.1");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Line("ContinueBtn"));
        Run("tap ContinueBtn", "wait 0.1");
        Assert.Null(Line("ContinueBtn"));
        Assert.Equal(1, Time.timeScale);
        Run("tap PauseBtn", "wait 0.1");
        Assert.NotNull(Line("SurrenderBtn"));
        Run("tap SurrenderBtn", "wait 0.6");
        Assert.Null(Line("SurrenderBtn"));
        Assert.Null(Line("Garen(Clone)"));
        Assert.NotNull(Line("ReplayBtn"));
        // Once the game is over, Escape no longer opens the surrender dialog.
        Run("key Escape", "wait 0.1");
        Assert.Null(Line("SurrenderBtn"));
    }

    [Fact]
    public void A_destroyed_game_manager_no_longer_pauses_on_surrender()
    {
        Play();
        // Once the GameManager component is destroyed, Escape must neither stop time nor open the
        // pause dialog.
        Object.Destroy(Find<GameManager>());
        Run("wait 0.1", "key Escape", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Line("ContinueBtn"));
    }

    [Fact]
    public void Switch_replaces_the_hero_by_the_next_character()
    {
        Play();
        // Switching replaces Garen with Poppy, who starts with 4 HP.
        Run("wait 0.1", "tap SwitchBtn", "wait 0.1");
        Assert.Null(Line("Garen(Clone)"));
        Assert.Contains("HP=4", Line("Poppy(Clone)"));
    }

    [Fact]
    public void The_camera_shakes_on_request_and_zooms_for_the_skill()
    {
        Play();
        var camera = Find<Camera>();
        MessageDispatcher.Instance.SendMessage(new ShakeCameraMsg(0.5f, 1f));
        Run("wait 0.5");
        // 0.5 s into the shake the camera is off its rest position, and by 1.1 s it is back at (0,
        // 0, -10).
        Assert.NotEqual(new Vector3(0, 0, -10), camera.transform.position);
        Run("wait 0.6");
        Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);
        MessageDispatcher.Instance.SendMessage(new SkillDelayMsg(0));
        Run("wait 0.3");
        // SkillDelayMsg(0) zooms in to size 3 and SkillDelayMsg(1) zooms back out to 6.12, each
        // within 0.3 s. The third argument compares to 3 decimal places.
        Assert.Equal(3f, camera.orthographicSize, 3);
        MessageDispatcher.Instance.SendMessage(new SkillDelayMsg(1));
        Run("wait 0.3");
        Assert.Equal(6.12f, camera.orthographicSize, 3);
    }
}
