/*
 * Plays scene "game" by script and checks that hit, enemy-part and skill effects come from
 * PoolingMaster, show up as "(Clone)" objects and go back into their pool session on their own.
 * BackToHomeMsg must deactivate a live effect at once and must not pool an already returned one a
 * second time.
 */
using System.Collections.Generic;
using System.Linq;
using garlavio;
using UnityEngine;
using Xunit;

public class EffectTests : SceneTest
{
    public EffectTests() : base("game") { }

    [Fact]
    public void Hit_death_and_skill_effects_come_from_the_pool_and_go_back_by_themselves()
    {
        WaveSetting.Instance.Waves = new List<Wave> { new Wave { RestTime = 0.5f, SpawnPoints = {
            new SpawnPoint { enemyType = Enemy.Tongue, enemyNumber = 1, directionType = DirectionType.LEFT, speedType = SpeedType.Speed1 } } } };
        // The punch 2.4 seconds after PlayBtn kills the Tongue, so a hit effect and its parts
        // appear.
        Run("wait 4.5", "tap StartBtn", "tap PlayBtn", "wait 2.4", "tap LeftAttackBtn", "wait 0.2");
        Assert.NotNull(Line("HitEffect(Clone)"));
        Assert.NotNull(Line("TonguePart1(Clone)"));
        Run("wait 0.3");
        Assert.Null(Line("HitEffect(Clone)"));
        Assert.Equal(3, PoolingMaster.Instance.nameSessionDict["HitEffect"].PooledObjects.Count);
        Run("wait 1.7");
        Assert.Null(Line("TonguePart1(Clone)"));
        Run("tap SpecialAttackBtn", "wait 0.6");
        Assert.NotNull(Line("SkillEffect(Clone)"));
        Run("wait 1");
        Assert.Null(Line("SkillEffect(Clone)"));
    }

    [Fact]
    public void Back_to_home_despawns_a_live_effect_at_once_and_a_pooled_one_not_again()
    {
        Run("wait 4.5");
        var session = PoolingMaster.Instance.nameSessionDict["HitEffect"];
        var live = PoolingMaster.Instance.Spawn("HitEffect");
        MessageDispatcher.Instance.SendMessage(new BackToHomeMsg());
        Assert.False(live.activeSelf);
        PoolingMaster.Instance.Spawn("HitEffect");
        Run("wait 0.5");
        MessageDispatcher.Instance.SendMessage(new BackToHomeMsg());
        // The second message comes after the spawned effect has returned by itself; the pool still
        // holds three distinct objects, so none was added twice.
        Assert.Equal(3, session.PooledObjects.Count);
        Assert.Equal(3, session.PooledObjects.Distinct().Count());
    }
}
