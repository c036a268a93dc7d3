/*
 * Base behaviour shared by every enemy. Awake registers message listeners that pause, resume or
 * kill the enemy, and OnSpawn restores hp, the collider and the looping move animation. Update
 * starts the attack once the enemy's x comes within reach of destination, and the attack
 * animation's completion sends HitPlayerMsg. ApplyDamage removes one hp per hit, and at zero
 * KillEnemy plays the die animation, whose completion despawns the object. OnDespawn unhooks the
 * Spine handlers and restores destination, and subclasses override most of these steps.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;
using garlavio;

public class EnemyController : MonoBehaviour, PlayerAttack, ISpawnHandler, IDespawnHandler {

    /// <summary>
    /// Value hp is reset to on every spawn.
    /// </summary>
    public int hPDefaul;
    public int hp;
    public int damage;
    /// <summary>
    /// Copied into destination on each despawn; destination is the x where the enemy stops and
    /// attacks, and its sign is read by subclasses as the side it comes from.
    /// </summary>
    public float destinationDefault;
    [HideInInspector]
    public float destination;
    /// <summary>
    /// Gates the special-attack kill and is cleared on despawn; nothing here sets it back to true.
    /// </summary>
    public bool checkSpawn;
    public GameObject HitEff;
    [Range(0.5f, 5.0f)]
    public float moveTime;
    [SpineAnimation()]
    public string dieAnimation;
    [SpineAnimation()]
    public string moveAnimation;
    [SpineAnimation()]
    public string attackAnimation;
    public SkeletonAnimation skeletonAnimation;
    [HideInInspector]
    public bool isAttacking;
    public bool isDead;
    // Use this for initialization

    #region implemented abstract members of PlayerAttack

    #region UnityEvent
    public virtual void Awake()
    {
        // Listeners are added once per object and removed only in OnDestroy, so they stay active
        // across pooled spawns and despawns.
        this.AddListener<SpecialAttackMsg>(this.HandleSpecialAttackMsg);
        this.AddListener<SkillDelayMsg>(this.HandleSkillDelayMsg);
        
       skeletonAnimation = GetComponent<SkeletonAnimation>();
    }
#endregion

#region listener
    private void HandleSkillDelayMsg(SkillDelayMsg msg) {
        // A DelayTrend of 0 freezes the enemy: Spine time stops and tweens on the transform pause.
        // Any other value resumes at timeScale 1, which replaces the speed chosen by SetMoveSpeed.
        if (msg.DelayTrend == 0) {
        skeletonAnimation.timeScale = 0;
        this.transform.DOPause();
        }
        else {
            skeletonAnimation.timeScale = 1f;
            this.transform.DOPlay();
        }
    }
    private void HandleSpecialAttackMsg(SpecialAttackMsg message) {
        // The isDead check keeps a dying enemy from being scored and messaged a second time.
        if (checkSpawn && ! isDead) {
            KillEnemy();
        }
    }
#endregion

        public virtual void Update()
    {
        // Absolute values let one test serve both sides; for example, with destination -1.5 an x
        // of -1.55 passes, because 1.55 <= 1.6. isAttacking makes this fire once per life.
        if (Mathf.Abs(this.transform.position.x) <= Mathf.Abs(destination) + 0.1f && !isAttacking && !isDead)
        {
            isAttacking = true;
            skeletonAnimation.AnimationName = attackAnimation;
            // HitPlayer is bound to the track entry that was current just after the attack
            // animation was set, so it runs when that entry completes.
            skeletonAnimation.state.GetCurrent (0).Complete += HitPlayer;
        }
    }

    public virtual void HitPlayer(Spine.TrackEntry hit) {
        // The message carries damage, although its field is named Hp.
        this.SendMessage(new HitPlayerMsg(damage));
    }

    void OnDestroy() {
        this.RemoveListener<SpecialAttackMsg>(this.HandleSpecialAttackMsg);
        this.RemoveListener<SkillDelayMsg>(this.HandleSkillDelayMsg);
    }
    public virtual void ApplyDamage ()
    {
        if((!isDead))
        {
        
        // Each hit costs exactly one hp whatever its source, and the kill fires only on the exact
        // step down to 0.
        hp--;
        if (HitEff != null) {
            // The effect is spawned under the enemy's parent and moved onto the enemy's position.
            GameObject Hit = HitEff.Spawn(this.transform.parent);
            Hit.transform.position = this.transform.position;
        }
        if (hp == 0)
            KillEnemy ();
        }
           
    }

    /// <summary>
    /// The part jumps to x = directionAnim, landing at y = -7, and turns by rotateAnim about its
    /// local z axis, both over timeAnim seconds.
    /// </summary>
    public virtual void DieAnim(GameObject partAnim, float timeAnim,float rotateAnim,float jumpPowerAnim,float directionAnim) {
        partAnim.GetComponent<Transform>().transform.DOJump (new Vector2 (directionAnim, -7f), jumpPowerAnim, 1, timeAnim).SetEase (Ease.OutQuad);
        partAnim.GetComponent<Transform>().transform.DORotate (new Vector3 (0, 0, rotateAnim), timeAnim, RotateMode.LocalAxisAdd);
    }

    public virtual void KillEnemy() {
        // KillEnemy has no isDead guard of its own; its callers check isDead first.
        DispatcherEvent.Instance.Score++;
        isDead = true;
        this.transform.DOKill ();
        // Turning off the collider keeps a dying enemy from taking further hits.
        GetComponent<BoxCollider2D> ().enabled = false;
        skeletonAnimation.AnimationName = dieAnimation;
        // The object despawns only after the die animation completes.
        skeletonAnimation.state.GetCurrent (0).Complete += DespawnEnemy;
        this.SendMessage(new KilledEnemyMsg(this));
    }

    /// <summary>
    /// Removes the enemy at once without scoring it, sending KilledEnemyMsg or playing the die
    /// animation.
    /// </summary>
    public virtual void ForceKill()
    {
        this.transform.DOKill ();
        gameObject.Despawn ();
    }

    public virtual void OnDespawn ()
    {
        checkSpawn = false;
        // Unsubscribes from whatever entry is current now, so this removes a handler only if it
        // was attached to that same entry.
        skeletonAnimation.state.GetCurrent (0).Complete -= HitPlayer;
        // destination is hidden in the inspector and may be changed per run, so it is restored for
        // the next spawn.
        destination = destinationDefault;
        transform.rotation = Quaternion.identity;
        skeletonAnimation.state.GetCurrent (0).Complete -= DespawnEnemy;
    }
    private void DespawnEnemy(Spine.TrackEntry ss)
    {
        gameObject.Despawn ();
    }
    public virtual void OnSpawn ()
    {
        GetComponent<BoxCollider2D> ().enabled = true;
        skeletonAnimation.state.SetAnimation (0, moveAnimation, true);
        isAttacking = false;
        isDead = false;
        hp = hPDefaul;
    }

#endregion

    /// <summary>
    /// Empty hook that subclasses override to start their movement.
    /// </summary>
    public virtual void OnInitialized ()
    {
        
    }

    /// <summary>
    /// Higher tiers shorten moveTime and speed up Spine; any other value leaves both unchanged.
    /// </summary>
    public virtual void SetMoveSpeed(SpeedType speed) {
        
         if (speed == SpeedType.Speed1) {
            moveTime = 2f;
            skeletonAnimation.timeScale = 1.5f;
        }
        else if (speed == SpeedType.Speed2){
            moveTime = 1.5f;
            skeletonAnimation.timeScale = 2f;
        }
        else if (speed == SpeedType.Speed3){
            moveTime = 1f;
            skeletonAnimation.timeScale = 3f;
        }
    }
}
