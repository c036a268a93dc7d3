/*
 * Runs a boss through start, idle, attack and died states. Each state object holds this controller
 * and is entered through SwitchState. Spawning subscribes to hand and skill messages, resets hp
 * and selects the start state, which OnInitialized then runs. The start state leads into idle, and
 * idle spawns the two hand objects before moving to attack. Hand hits, ready-to-attack signals and
 * the player's special attack arrive as messages and either start the next attack or end in the
 * died state.
 */
using UnityEngine;
using Spine;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.UI;
using garlavio;
using DarkTonic.MasterAudio;

public class BossController : EnemyController, ISpawnHandler, IDespawnHandler
{
    [SpineAnimation()]
    public string startAnimation, start1Animation, start2Animation;
    [SpineAnimation()]
    public string idleAnimation;

    public GameObject leftHand;
    [HideInInspector]
    public GameObject leftHandObj;
    public GameObject rightHand;
    [HideInInspector]
    public GameObject rightHandObj;
    public GameObject HandExplosion;

    IStateBossEnemy currentStateBoss;
    public BossStateAttack stateAttack;
    public BossStateStart stateStart;
    public BossStateIdle stateIdle;
    public BossStateDied stateDied;

    /// <summary>
    /// The four states are built once and reused on every spawn; OnSpawn only reselects which one
    /// is current.
    /// </summary>
    public override void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        stateAttack = new BossStateAttack(this);
        stateDied = new BossStateDied(this);
        stateIdle = new BossStateIdle(this);
        stateStart = new BossStateStart(this);
    }

    void HandleAttackPlayer(BossReadyAttackMsg msg)
    {
        SwitchState(StateBossEnemy.Attack);
    }

    public override void ApplyDamage()
    {
        
    }

    /// <summary>
    /// Counts only while the hands exist, from the idle state spawning them until the died state
    /// clears them. It costs 2 hp: with hp 3 it drops to 1 and a new attack starts, and with hp 2
    /// it drops to 0 and the boss dies.
    /// </summary>
    void SkillHitBoss(SpecialAttackMsg msg)
    {
        if(leftHandObj != null)
        {
            hp -= 2;
            if (hp <= 0)
            {
                SwitchState(StateBossEnemy.Died);
            }
            else
            {
                SwitchState(StateBossEnemy.Attack);
            }
        }


    }

    public void HitBoss(HitBossMsg msg)
    {
        
        // Each hand hit costs 1 hp, so hp 1 going to 0 switches to Died; otherwise the running
        // state carries on.
        hp--;
        if(hp == 0)
        {
            SwitchState(StateBossEnemy.Died);
        }
    }

    public override void Update()
    {
        
    }

    public override void ForceKill()
    {
        gameObject.Despawn();
        // Hands are spawned and cleared as a pair, so checking the left one covers both.
        if(leftHandObj != null)
        {
            leftHandObj.Despawn();
            rightHandObj.Despawn();
        }
    }

    public void UpdateAnimBoss(string _name, bool _loop)
    {
        skeletonAnimation.state.SetAnimation(0,_name, _loop);
    }

    public void SwitchState(StateBossEnemy _state)
    {
        switch (_state)
        {
            case StateBossEnemy.Attack:
                currentStateBoss = stateAttack;
                break;
            case StateBossEnemy.Died:
                currentStateBoss = stateDied;
                break;
            case StateBossEnemy.Start:
                currentStateBoss = stateStart;
                break;
            case StateBossEnemy.Idle:
                currentStateBoss = stateIdle;
                break;
            // Any other value keeps the current state, which the call below then starts again.
            default:
                break;
        }
        currentStateBoss.StartState();
    }

    public override void OnInitialized()
    {
        // Depends on OnSpawn having selected the start state first.
        currentStateBoss.StartState();
    }

    public  override void OnSpawn()
    {
        this.AddListener<BossReadyAttackMsg>(HandleAttackPlayer);
        this.AddListener<HitBossMsg>(HitBoss);
        this.AddListener<SpecialAttackMsg>(SkillHitBoss);
        MasterAudio.PlaySound("earthquake");
        // Selected but not started here; OnInitialized starts it.
        currentStateBoss = stateStart;
        hp = hPDefaul;
    }

    public void ApplyDamageBoss()
    {
        
    }

    public override void OnDespawn()
    {
        base.OnDespawn();
        this.RemoveListener<BossReadyAttackMsg>(HandleAttackPlayer);
        this.RemoveListener<HitBossMsg>(HitBoss);
        this.RemoveListener<SpecialAttackMsg>(SkillHitBoss);
    }

    public override void SetMoveSpeed(SpeedType speed)
    {
        
    }
}
