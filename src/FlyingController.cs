/*
 * Flying enemy that jumps in, strikes once and leaves. OnInitialized places it at x = 4 or -4,
 * depending on the sign of destination, and jumps it to destination while it tilts. When the jump
 * completes, handleMoveCompleted plays the attack once and flashes the skeleton red. The attack
 * event turns off the collider, and the completion of the attack hits the player and despawns the
 * flyer. Killing it spawns two body parts and a hit effect, flings the parts and despawns the
 * flyer at once. Update is emptied, so the base approach check never runs.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;
using garlavio;

public class FlyingController : EnemyController {

    /// <summary>
    /// Fetched in OnInitialized; the red flash tween reads and writes its color.
    /// </summary>
    public Skeleton mySkeleton;
    public GameObject animDie1;
    public GameObject animDie2;
	// Use this for initialization

    public override void OnInitialized ()
    {
        mySkeleton = GetComponent<SkeletonAnimation>().skeleton;
        // Each run starts from white, and the flash tween reads its start color from here.
        mySkeleton.SetColor(Color.white);
        skeletonAnimation.state.SetAnimation(0, moveAnimation, true);
        // A positive destination enters from x = 4 mirrored by 180 degrees about y; any other
        // value enters from x = -4 unmirrored. Both tilt to -30 on z over moveTime.
        if (destination > 0) {
            this.transform.position = new Vector3(4f,0,0);
            this.transform.DORotate(new Vector3(0, 180, -30), moveTime);
            this.transform.localEulerAngles = new Vector3 (0, 180, 0);
        }
        else {
            this.transform.position = new Vector3(-4f,0,0);
            this.transform.DORotate(new Vector3(0, 0, -30), moveTime);
            this.transform.localEulerAngles = new Vector3 (0, 0, 0);
        }
        // The integer Random.Range(1, 3) gives a jump power of 1 or 2, and the landing point is at
        // y = 0.
        this.transform.DOJump (new Vector2 (destination, 0f), Random.Range (1, 3), 1, moveTime).OnComplete (handleMoveCompleted);
    }
    public override void KillEnemy ()
    {
        DispatcherEvent.Instance.Score++;
        isDead = true;
        this.GetComponent<BoxCollider2D> ().enabled = false;
        // Float ranges include both ends. The integer ranges below exclude their top, so rotation
        // is 90 to 759 degrees and jump power is 3 to 6.
        float timeAnimDie1 = Random.Range (0.5f, 1);
        float rotateAnimDie = Random.Range (90, 760);
        float jumpPowerAnim = Random.Range (3, 7);
        float directionAnim = Random.Range (1, 5f);
        float timeAnimDie2 = Random.Range (0.5f, 1);
        GameObject animDie1 = this.animDie1.Spawn (transform.parent);
        GameObject animDie2 = this.animDie2.Spawn (transform.parent);
        animDie1.transform.position = this.transform.position;
        animDie2.transform.position = this.transform.position;
        // The hit effect goes under animDie1's parent, the flyer's own parent, at the flyer's
        // position.
        GameObject enemyHit = HitEff.Spawn (animDie1.transform.parent);
        enemyHit.transform.position = animDie1.transform.position;
        // The sign of destination picks the fling direction. The second part gets 0 or 1 extra
        // power and lands up to 3 units further out. A destination of 0 leaves both parts
        // unanimated.
        if (destination > 0) {
            DieAnim (animDie1, timeAnimDie1, rotateAnimDie, jumpPowerAnim, directionAnim);
            DieAnim (animDie2, timeAnimDie2, rotateAnimDie, jumpPowerAnim + Random.Range (0, 2), directionAnim + Random.Range (0, 3f));
        } else if (destination < 0) {
            DieAnim (animDie1, timeAnimDie1, rotateAnimDie, jumpPowerAnim, -directionAnim);
            DieAnim (animDie2, timeAnimDie2, rotateAnimDie, jumpPowerAnim + Random.Range (0, 2), -directionAnim - Random.Range (0, 3f));
        }
        this.SendMessage(new KilledEnemyMsg(this));
        // Despawns immediately instead of waiting for a Spine die animation.
        ForceKill ();
    }
    override
    public void ApplyDamage ()
    {
        // Unlike the base version, no hit effect spawns on a non-fatal hit; KillEnemy spawns one
        // on the kill.
        if((!isDead))
        {
        hp--;
        if (hp == 0)
            KillEnemy ();
        }
   
    }
    /// <summary>
    /// Same motion as the base version but with DOTween's default ease instead of OutQuad.
    /// </summary>
    public override void DieAnim(GameObject partAnim, float timeAnim,float rotateAnim,float jumpPowerAnim,float directionAnim) {
        partAnim.GetComponent<Transform>().transform.DOJump (new Vector2 (directionAnim, -7f), jumpPowerAnim, 1, timeAnim);
        partAnim.GetComponent<Transform>().transform.DORotate (new Vector3 (0, 0, rotateAnim), timeAnim, RotateMode.LocalAxisAdd);
    }
    /// <summary>
    /// The attack is started by the jump tween completing, not by a range check.
    /// </summary>
    override
    public void Update() {
        
    }
	
    void handleMoveCompleted ()
    {
        if (!isDead) {
            skeletonAnimation.state.SetAnimation(0, attackAnimation, false);
            // Both handlers attach to the attack entry that was just created.
            skeletonAnimation.state.GetCurrent (0).Event += OnEventAttack;
            skeletonAnimation.state.GetCurrent (0).Complete += HitPlayer;
            // Four 0.1 s yoyo loops go red, back, red and back, so the color ends at its start
            // value after 0.4 s.
            DOTween.To (
                () => mySkeleton.GetColor (),
                x => mySkeleton.SetColor (x),
                new Color32 (255, 0, 0, 255), 0.1f).SetEase (Ease.Linear).SetLoops (4, LoopType.Yoyo);
        }
    }

    void OnEventAttack(TrackEntry trackEntry, Spine.Event e) {
        // The collider turns off at the attack event, so the flyer can't be hit mid-strike.
        if (e.Data.Name == "attack") 
            this.GetComponent<BoxCollider2D> ().enabled = false;
    }
    public override void OnDespawn ()
    {
        base.OnDespawn ();
    }
    /// <summary>
    /// After damaging the player, the flyer also sends KilledEnemyMsg without scoring, stops its
    /// tweens and despawns. The move animation is then reset for the next spawn.
    /// </summary>
    override public void HitPlayer(Spine.TrackEntry hit) {
        base.HitPlayer(hit);
        this.SendMessage(new KilledEnemyMsg(this));
        this.transform.DOKill ();
        gameObject.Despawn ();
        skeletonAnimation.state.SetAnimation (0, moveAnimation, true);
    }

    /// <summary>
    /// Compared with the base version, the first two tiers use slightly shorter moveTime and faster
    /// Spine.
    /// </summary>
    public override void SetMoveSpeed (SpeedType speed)
    {
            if (speed == SpeedType.Speed1)
         {
            moveTime = 1.8f;
            skeletonAnimation.timeScale = 2f;
        }
        else if (speed == SpeedType.Speed2)
        {
            moveTime = 1.4f;
            skeletonAnimation.timeScale = 2.5f;
        } else if (speed == SpeedType.Speed3)
        {
            moveTime = 1f;
            skeletonAnimation.timeScale = 3f;
        }
    } 
}
