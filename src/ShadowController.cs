/*
 * Decoy that skips spawn resets, range checks and kills: it slides to destination in a fixed 4
 * seconds, then reports itself killed and despawns.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;
using garlavio;

public class ShadowController : EnemyController {

    override
    public void Update() {
        
    }

    public override void OnSpawn ()
    {
    }
    public override void OnInitialized ()
    {
        base.OnInitialized ();
        transform.DOMoveX (destination, 4f).SetEase (Ease.Linear).OnComplete (() => {
            this.SendMessage(new KilledEnemyMsg(this));
            ForceKill ();
        });
    }
    public override void SetMoveSpeed (SpeedType speed)
    {
        base.SetMoveSpeed (speed);
    }
    /// <summary>
    /// Kill does nothing, so special attacks and hp reaching 0 leave it moving.
    /// </summary>
    public override void KillEnemy ()
    {
        
    }
}
