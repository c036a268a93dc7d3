/*
 * Enemy that must be beaten down twice. It walks linearly to destination and then loops its
 * attack, hitting the player on each "attack" event. A non-fatal hit stops it and, when HitEff is
 * set, knocks it back. It then plays the die animation once, the born animation at half speed, and
 * walks on in a third of moveTime. checkedAttack blocks damage from the first hit until it walks
 * again, and the final hit runs a die animation that ends in despawn.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;
using garlavio;

public class RevivalController : EnemyController {
    #region Private

    [SpineAnimation ()]
    public string bornAnimation;
    /// <summary>
    /// True while damage counts; set false by a non-fatal hit and true again in Move.
    /// </summary>
    bool checkedAttack;
    #endregion
    #region public
    public float normalSpeed;
    public float fastSpeed;
    public float veryFastSpeed;
    #endregion

    #region Pool, spawn, Despawn
    #endregion

    public override void OnInitialized ()
    {
        base.OnInitialized ();
        // Damage counts from the start of the first walk.
        checkedAttack=true;
        transform.DOMoveX (destination, moveTime).SetEase (Ease.Linear).OnComplete (() => {
            Attack ();
        });
    }

    void Attack() {
        if (!isDead) {
            // The attack loops, so the handler below fires on every loop.
            skeletonAnimation.state.SetAnimation (0, attackAnimation, true);
            // The handler is on the whole animation state, so it is removed first to keep one
            // subscriber however often Attack runs.
            skeletonAnimation.state.Event -= OnEvent;
            skeletonAnimation.state.Event += OnEvent;
        }
    }

        void OnEvent(TrackEntry trackEntry, Spine.Event e) {
        if (e.Data.Name == "attack") 
            HitPlayer(trackEntry);
    }



    #region Do Damage

    public override void Update ()
    {
    }

    public override void ApplyDamage ()
    {
        // Hits taken while it is down or reviving are ignored entirely.
        if ((!isDead) && checkedAttack)
        {
        hp--;
            // Stops the walk or knockback tween so that a new one can start cleanly.
            this.transform.DOKill ();
            if (HitEff != null) {
            GameObject Hit = HitEff.Spawn (this.transform.parent);
            Hit.transform.position = this.transform.position;
            // The knockback only happens when HitEff is set. It pushes 1 unit over 0.3 s, toward
            // +x for a positive destination and toward -x otherwise.
            if (destination > 0) {
                transform.DOMoveX (transform.position.x + 1f, 0.3f).SetEase (Ease.Linear);
                    
            }
            else
                transform.DOMoveX (transform.position.x - 1f, 0.3f).SetEase (Ease.Linear);
        }

        if (hp == 0)
            KillEnemy ();
        else {
            this.DOKill ();
            skeletonAnimation.state.SetAnimation (0, dieAnimation, false);
            // Reviving starts only after the die animation completes.
            skeletonAnimation.state.GetCurrent (0).Complete += Born;
            checkedAttack = false;
        }
            
        }
        
    }

    void Born(Spine.TrackEntry trackEntry) {
        skeletonAnimation.state.SetAnimation (0, bornAnimation, false);
        // The born animation plays at half speed.
        skeletonAnimation.timeScale = 0.5f;
        skeletonAnimation.state.GetCurrent (0).Complete += Move;
    }

    private void Move(Spine.TrackEntry trackEntry) {
        checkedAttack = true;
        // Spine speed is fixed at 2 here, replacing the tier value from SetMoveSpeed.
        skeletonAnimation.timeScale = 2f;
        skeletonAnimation.state.GetCurrent (0).Complete -= Move;
        skeletonAnimation.state.GetCurrent (0).Complete -= Born;
        skeletonAnimation.state.SetAnimation (0, moveAnimation, true);
        // The return walk takes a third of moveTime; with moveTime 1.4 it is about 0.47 s.
        transform.DOMoveX (destination, moveTime / 3).SetEase (Ease.Linear).OnComplete (() => {
            Attack ();
        });
    }

    /// <summary>
    /// Same as the base kill except that the die animation is set directly on track 0 without
    /// looping.
    /// </summary>
    public override void KillEnemy ()
    {
        DispatcherEvent.Instance.Score++;
        isDead = true;
        this.transform.DOKill ();
        GetComponent<BoxCollider2D> ().enabled = false;
        skeletonAnimation.state.SetAnimation (0, dieAnimation, false);
        skeletonAnimation.state.GetCurrent (0).Complete += DespawnEnemy;
        this.SendMessage (new KilledEnemyMsg (this));
        
    }
    /// <summary>
    /// The base ForceKill stops transform tweens and despawns.
    /// </summary>
    private void DespawnEnemy(Spine.TrackEntry ss)
    {
        ForceKill ();
    }

    #endregion

    /// <summary>
    /// Spine speeds come from inspector fields instead of fixed values.
    /// </summary>
    public override void SetMoveSpeed (SpeedType speed)
    {
        if (speed == SpeedType.Speed1) {
        moveTime = 1.8f;
        skeletonAnimation.timeScale = normalSpeed;
        } else if (speed == SpeedType.Speed2) {
        moveTime = 1.4f;
        skeletonAnimation.timeScale = fastSpeed;
        } else if (speed == SpeedType.Speed3) {
        moveTime = 1f;
        skeletonAnimation.timeScale = veryFastSpeed;
        }
    }
}
