/*
 * Enemy run by five state objects, each holding a reference back to the controller. SwitchState
 * picks one and calls its StartState, which sets a Spine animation and hooks that entry's
 * Complete, Event or Interrupt, or a tween, to reach the next state. From spawn, Move walks to x =
 * 2 or -2 and then either goes straight on to destination and Attack, or, on a coin flip, goes to
 * Fall, Stand and back to Move from mid with a faster finish. Attack loops, and each "attack"
 * event hits the player. KillEnemy enters Died, which scores, flings a head and despawns both once
 * the die animation ends.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;
using garlavio;

public class MommyController : EnemyController,IDespawnHandler {

    #region public


    #endregion

    #region private

    [SpineAnimation ()]
    public string fallAnimation;
    [SpineAnimation ()]
    public string standUpAnimation;
    [SpineAnimation ()]
    public string moveAnimation2;
    [SpineAnimation ()]
    public string attackAnimation2;
    /// <summary>
    /// Set only after standing up; it selects the second move and attack animations and the shorter
    /// final walk.
    /// </summary>
    [HideInInspector]
    public bool isFromMid;
    public GameObject HeadPrefab;
    [HideInInspector]
    public GameObject head;
    private IStateMonmyEnemy currentStateMommy;
    public MommyStateAttack stateAttack;
    public MommyStateStand stateStand;
    public MommyStateFall stateFall;
    public MommyStateMove stateMove;
    public MommyStateDied stateDied;

    #endregion

    #region Unity

    public override void Awake ()
    {
        // The base Awake registers the message listeners and fetches the SkeletonAnimation the
        // states use.
        base.Awake ();
       
        stateAttack = new MommyStateAttack (this);
        stateDied = new MommyStateDied (this);
        stateMove = new MommyStateMove (this);
        stateFall = new MommyStateFall (this);
        stateStand = new MommyStateStand (this);
    }
    #endregion

    #region Pool Spawn Despawn


    #endregion

    public override void OnSpawn ()
    {
        base.OnSpawn ();
        isFromMid = false;
        // OnSpawn only selects the state; OnInitialized starts it, so currentStateMommy is null
        // until the first OnSpawn.
        currentStateMommy = stateMove;
    }

    #region State

    /// <summary>
    /// SetAnimation creates a new track-0 entry, so handlers hooked on the previous entry stay with
    /// that entry.
    /// </summary>
    public void UpdateAnimMommy (string _name, bool _loop)
    {
        skeletonAnimation.state.SetAnimation (0, _name, _loop);
    }

    public void SwitchState (StateMommyEnemy _state)
    {
        switch (_state) {
        case StateMommyEnemy.Attack:
            currentStateMommy = stateAttack;
            break;
        case StateMommyEnemy.Move:
            currentStateMommy = stateMove;
            break;

        case StateMommyEnemy.Stand:
            currentStateMommy = stateStand;
            break;

        case StateMommyEnemy.Died:
            currentStateMommy = stateDied;
            break;
        case StateMommyEnemy.Fall:
            currentStateMommy = stateFall;
            break;
        default:   
            break;
        }
        // An unmatched value keeps the current state and starts it again; StartState runs even
        // when the state is unchanged.
        currentStateMommy.StartState ();

    }
    #endregion


    public override void OnInitialized ()
    {
        base.OnInitialized ();
        // Starts the state chosen in OnSpawn, normally Move from the far side.
        currentStateMommy.StartState ();
    }

    /// <summary>
    /// Unlike the base version, tweens are not stopped here; only the object is despawned.
    /// </summary>
    public override void ForceKill ()
    {
      gameObject.Despawn ();
    }

   

    /// <summary>
    /// Scoring, flags and messaging happen in the died state instead of here.
    /// </summary>
    public override void KillEnemy ()
    {
        SwitchState (StateMommyEnemy.Died);
    }

    /// <summary>
    /// Empty so the base range check can't start an attack; the states drive all movement.
    /// </summary>
    public override void Update ()
    {
        
    }

    public override void OnDespawn ()
    {
        base.OnDespawn ();
        
    }
    /// <summary>
    /// Same tier values as the flying enemy.
    /// </summary>
    public override void SetMoveSpeed (SpeedType speed)
    {
         if (speed == SpeedType.Speed1) {
            moveTime = 1.8f;
            skeletonAnimation.timeScale = 2f;
        }
        else if (speed == SpeedType.Speed2){
            moveTime = 1.4f;
            skeletonAnimation.timeScale = 2.5f;
        }
        else if (speed == SpeedType.Speed3){
            moveTime = 1f;
            skeletonAnimation.timeScale = 3f;
        }
    }
}

public class MommyStateStand : IStateMonmyEnemy
{
    private MommyController enemy;

    public MommyStateStand(MommyController _enemy)
    {
        enemy = _enemy;
    }

    /// <summary>
    /// The stand-up animation plays once, and its completion marks the enemy as coming from mid and
    /// re-enters Move.
    /// </summary>
    public void StartState()
    {
        enemy.UpdateAnimMommy(enemy.standUpAnimation, false);
        enemy.skeletonAnimation.state.GetCurrent(0).Complete += Move;
    }

    private void Move(TrackEntry obj)
    {
        enemy.isFromMid = true;
        ToMoveState();
    }

    private void ToMoveState()
    {
        enemy.SwitchState(StateMommyEnemy.Move);
    }
}

public class MommyStateMove : IStateMonmyEnemy
{
    private MommyController enemy;

    public MommyStateMove(MommyController _enemy)
    {
        enemy = _enemy;
    }

    /// <summary>
    /// Coming from mid skips the walk to mid and goes straight to the final approach.
    /// </summary>
    public void StartState()
    {
        if (enemy.isFromMid)
        {
            MoveMidToPlayer();
        }
        else
        {
            MoveToMid();
        }
        
        // Any later SetAnimation, such as fall, attack or die, interrupts this entry and stops the
        // transform's tweens.
        enemy.skeletonAnimation.state.GetCurrent(0).Interrupt += InterruptMove;
    }

    private void InterruptMove(TrackEntry trackEntry)
    {
        enemy.transform.DOKill();
    }

    private void MoveToMid()
    {
        enemy.UpdateAnimMommy(enemy.moveAnimation, true);
        // Mid is x = 2 for a positive destination and x = -2 otherwise, including 0.
        var movePos = enemy.destination > 0 ? 2 : -2;
        // The integer range gives 0 or 1, so a fall happens about half the time.
        int fallRandom = Random.Range(0, 2);
        // With moveTime 1.4 the enemy reaches mid in 1.05 s.
        enemy.transform.DOMoveX(movePos, enemy.moveTime * 0.75f).SetEase(Ease.Linear).OnComplete(() =>
        {
            // A dead enemy never falls and instead continues into MoveMidToPlayer.
            if (fallRandom == 1 && !enemy.isDead)
            {
                ToFallState();
            }
            else
            {
                MoveMidToPlayer();
            }
            
        });

    }

    /// <summary>
    /// After standing, the last stretch uses the second move animation over 0.3 × moveTime.
    /// Otherwise the same walk continues over 0.47 × moveTime, so with moveTime 1 the direct path
    /// takes 0.75 + 0.47 = 1.22 s.
    /// </summary>
    private void MoveMidToPlayer()
    {
        if (enemy.isFromMid)
        {
            enemy.UpdateAnimMommy(enemy.moveAnimation2, true);
            enemy.transform.DOMoveX(enemy.destination, enemy.moveTime * 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                ToAttack();
            });
        }
        else
        {
            enemy.transform.DOMoveX(enemy.destination, enemy.moveTime * 0.47f).SetEase(Ease.Linear).OnComplete(() =>
            {
                ToAttack();
            });
        }
        
    }

    private void ToAttack()
    {
        // Tweens are stopped before switching so the enemy doesn't keep sliding while it attacks.
        enemy.transform.DOKill();
        enemy.SwitchState(StateMommyEnemy.Attack);
    }

    private void ToFallState()
    {
        enemy.transform.DOKill();
        enemy.SwitchState(StateMommyEnemy.Fall);
    }
}

public class MommyStateAttack : IStateMonmyEnemy
{
    private MommyController enemy;

    public MommyStateAttack(MommyController _enemy)
    {
        enemy = _enemy;
    }

    /// <summary>
    /// The attack animation loops until something replaces it, so the enemy keeps striking while it
    /// is alive.
    /// </summary>
    public void StartState()
    {
        
        if (!enemy.isFromMid)
        {
            enemy.UpdateAnimMommy(enemy.attackAnimation, true);
        }
        else
        {
            enemy.UpdateAnimMommy(enemy.attackAnimation2, true);
        }
        // The handler hangs on this looping entry, so the event fires on every loop.
        enemy.skeletonAnimation.state.GetCurrent(0).Event += OnEvent;
    }

    private void OnEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "attack")
        {
            // Sends HitPlayerMsg with this enemy's damage each time.
            enemy.HitPlayer(trackEntry);
        }
    }
}
public class MommyStateFall : IStateMonmyEnemy
{
    private MommyController enemy;

    public MommyStateFall(MommyController _enemy)
    {
        enemy = _enemy;

    }

    /// <summary>
    /// The fall plays once, and its completion moves on to the stand-up.
    /// </summary>
    public void StartState()
    {
        enemy.UpdateAnimMommy(enemy.fallAnimation, false);
        enemy.skeletonAnimation.state.GetCurrent(0).Complete += Stand;
        

    }

    private void Stand(TrackEntry trackEntry)
    {
        ToStandState();
    }

    private void ToStandState()
    {
        enemy.SwitchState(StateMommyEnemy.Stand);
    }
}

public class MommyStateDied : IStateMonmyEnemy
{
    private MommyController enemy;

    public MommyStateDied(MommyController _enemy)
    {
        enemy = _enemy;

    }

    /// <summary>
    /// The despawn handler is hooked on the die entry before the other steps, which run at once.
    /// </summary>
    public void StartState()
    {
        enemy.UpdateAnimMommy(enemy.dieAnimation, false); 
        enemy.skeletonAnimation.state.GetCurrent(0).Complete += DespawnEnemy;
       
        DispatcherEvent.Instance.Score++;
        enemy.isDead = true;
        // Stopping tweens also ends any move still in progress; the die animation set above fires
        // Interrupt on the move entry.
        enemy.transform.DOKill ();
        enemy.GetComponent<BoxCollider2D> ().enabled = false;
        // Float ranges include both ends; rotation is 90 to 759 degrees and jump power is 4 to 6.
        float timeAnimDie = Random.Range(1f, 1.5f);
        float rotateAnimDie = Random.Range(90, 760);
        float jumpPowerAnim = Random.Range(4, 7);
        float directionAnim = Random.Range(1, 5f);
        // The head is a child of the enemy, so it is placed in local coordinates above the body
        // before being flung.
        enemy.head = enemy.HeadPrefab.Spawn (enemy.transform);
        if (enemy.destination > 0) {
            enemy.head.transform.rotation = new Quaternion (0, 180, 0, 0);
            enemy.head.transform.localPosition = new Vector3 (-0.02f, 0.884f, 0);
            enemy.DieAnim(enemy.head, timeAnimDie, rotateAnimDie, jumpPowerAnim, directionAnim);
        }
        // A destination of exactly 0 leaves the head at its spawn point with no fling.
        if (enemy.destination < 0) {
            enemy.head.transform.localPosition = new Vector3 (-0.02f, 0.884f, 0);
            enemy.DieAnim(enemy.head, timeAnimDie, rotateAnimDie, jumpPowerAnim, -directionAnim);
        }
        // Sends the same KilledEnemyMsg as the other enemies, through the dispatcher instance.
        MessageDispatcher.Instance.SendMessage (new KilledEnemyMsg (enemy));

    }
    /// <summary>
    /// The body and head despawn together, and the head's fling tweens are then stopped.
    /// </summary>
    private void DespawnEnemy(Spine.TrackEntry ss)
    {
        enemy.gameObject.Despawn ();
        enemy.head.Despawn ();
        enemy.head.transform.DOKill ();
    }
}
