/*
 * Plays the boss entrance: the boss rises from y -7 to -3.5 over 2 s, then to -0.5 over 1 s, under
 * a light camera shake. Meanwhile three Spine animations chain through Complete handlers and end
 * in the idle state.
 */
using UnityEngine;
using DG.Tweening;
using Spine;
using garlavio;
using DarkTonic.MasterAudio;

public class BossStateStart : IStateBossEnemy
{
    private BossController enemy;

    public BossStateStart(BossController _enemy)
    {
        enemy = _enemy;
    }

    public void StartState()
    {
        enemy.SendMessage(new ShakeCameraMsg(0.03f, 3f));
        enemy.transform.position =  new Vector3(0, -7, 0);
        Start();
        enemy.transform.DOMoveY(-3.5f, 2f).SetEase(Ease.Linear).OnComplete(
            () => {
                enemy.transform.DOMoveY(-0.5f, 1f).SetEase(Ease.Linear);
            }
        );
    }

    void Start()
    {
        enemy.UpdateAnimBoss(enemy.startAnimation, true);
        // The start animation loops, so its Complete fires at the end of the first loop and hands
        // over to the next clip.
        enemy.skeletonAnimation.state.GetCurrent(0).Complete += Start1;
    }

    void ShakeGround(TrackEntry trackEntry, Spine.Event e) 
    {
        // Only this named animation event shakes the ground, harder than the entrance shake.
        if (e.Data.Name == "rung")
        {
            MasterAudio.PlaySound("SFX_Explode_09");
            enemy.SendMessage(new ShakeCameraMsg(0.07f, 1f));
        }
    }

    void Start1(TrackEntry trackEntry)
    {
        enemy.UpdateAnimBoss(enemy.start1Animation, false);
        enemy.skeletonAnimation.state.GetCurrent(0).Event += ShakeGround;
        enemy.skeletonAnimation.state.GetCurrent(0).Complete += Start2;
    }

    void Start2(TrackEntry trackEntry)
    {
        enemy.UpdateAnimBoss(enemy.start2Animation, false);
        enemy.skeletonAnimation.state.GetCurrent(0).Complete += ToIdleState;
    }

    void ToIdleState(TrackEntry trackEntry)
    {
        enemy.SwitchState(StateBossEnemy.Idle); 
    }
}
