/*
 * Controls the player character through Spine animations and message listeners. Left and right
 * attacks play a clip whose named event casts rays against layer mask 4096 and calls ApplyDamage
 * on every PlayerAttack hit, freezing the animation when nothing is hit. The special attack pauses
 * hand tweens through SkillDelayMsg, then at its event sends SpecialAttackMsg and resumes them.
 * Incoming hits lower HP, swap skins and grant a short immortality through the shared
 * checkImmortal flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Spine;
using Spine.Unity;
using garlavio;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class GarenCharacter : PlayerController
{
    [SpineAnimation()]
    public string SkillAnimation;

    public GameObject SkillEff;

    int numberLeftHit;
    int numberRightHit;
    public SkeletonAnimation skeletonAnimation;

    void Start()
    {
        this.AddListener<PlayerAttackMsg>(AttackCharacter);
        this.AddListener<HitPlayerMsg>(HPController);
        this.AddListener<SuicideMsg>(Suicide);
        this.skeletonAnimation = GetComponent<SkeletonAnimation>();
        this.playerSkeleton = GetComponent<SkeletonAnimation>().skeleton;
        this.skeletonAnimation.state.SetAnimation(0, this.Idle2Animation, true);
        // The shared flag starts false, so the first hit counts.
        AppSetting.Instance.checkImmortal = false;
    }

    public override void Suicide(SuicideMsg msg)
    {
        base.Suicide(msg);
    }

    public override void AttackCharacter(PlayerAttackMsg message)
    {
        base.AttackCharacter(message);
    }

    void HPController(HitPlayerMsg message)
    {
        // Ignored while the blink from an earlier hit still runs, since DecreaseHP keeps
        // checkImmortal true until the blink ends.
        if(message.Hp == 1 && AppSetting.Instance.checkImmortal == false)
        {
            DecreaseHP();
        }
    }

    void OnDestroy()
    {
        // Reached when DecreaseHP destroys the object; removes the listeners Start added.
        this.RemoveListener<PlayerAttackMsg>(AttackCharacter);
        this.RemoveListener<HitPlayerMsg>(HPController);
        this.RemoveListener<SuicideMsg>(Suicide);
    }

    public override void LeftAttack()
    {
        MasterAudio.PlaySound("PUNCH");
        // Reset on each attack, so the event handler counts only the hits of this swing.
        numberLeftHit = 0;
        skeletonAnimation.state.SetAnimation(0, Attack2Animation, false);
        // Handlers are attached to the entry just started, so they serve only this swing, and the
        // Complete handler returns to Idle2Animation.
        skeletonAnimation.state.GetCurrent(0).Event += OnEventLeftAttack;
        
        skeletonAnimation.state.GetCurrent(0).Complete += delegate(TrackEntry trackEntry) {
                skeletonAnimation.state.SetAnimation(0, Idle2Animation, true);
        };
    }

    void OnEventLeftAttack (TrackEntry trackEntry, Spine.Event e) 
    {
        
        
        if (e.Data.Name == "left attack")
        {
            // The origin is raised 1 unit; the direction -(1,0) points left, and the second ray's
            // -(1,-1) points up-left. RaycastAll returns every collider within Range, so a
            // collider hit by both rays gets ApplyDamage twice and is counted twice.
            RaycastHit2D[] hitInfo = Physics2D.RaycastAll(transform.position + new Vector3(0, 1f, 1), -(new Vector2(1, 0)), Range, 4096);
            
            for (int i = 0; i < hitInfo.Length; i++)
            {
                if(hitInfo[i].collider != null)
                {
                    hitInfo[i].collider.GetComponent<PlayerAttack>().ApplyDamage();
                    numberLeftHit += 1;
                }
            }
            
            RaycastHit2D[] hitInfo1 = Physics2D.RaycastAll(transform.position + new Vector3(0, 1f, 1), -(new Vector2(1, -1)), Range, 4096);
            for (int i = 0; i < hitInfo1.Length; i++)
            {
                if(hitInfo1[i].collider != null)
                {
                    hitInfo1[i].collider.GetComponent<PlayerAttack>().ApplyDamage();
                    numberLeftHit += 1;
                }
            }

            // A swing that hits nothing sends AttackDelayMsg and stalls the player.
            if(numberLeftHit == 0)
            {
                this.SendMessage(new AttackDelayMsg());
                StartCoroutine(DelayAnimation());
            }
        }
    }

    IEnumerator DelayAnimation()
    {
        // A time scale of 0 freezes the Spine clip, so its Complete, and with it the return to
        // idle, waits out delayAttackTime while the body shakes for 0.4 s.
        skeletonAnimation.timeScale = 0;
        transform.DOShakePosition(0.4f, 0.2f, 100, 0f);
        yield return new WaitForSeconds(AppSetting.Instance.delayAttackTime);
        skeletonAnimation.timeScale = 1;
    }

    public override void RightAttack()
    {
        MasterAudio.PlaySound("PUNCH");
        numberRightHit = 0;
        skeletonAnimation.state.SetAnimation(0, Attack1Animation, false);
        skeletonAnimation.state.GetCurrent(0).Event += OnEventRightAttack;
        
        skeletonAnimation.state.GetCurrent(0).Complete += delegate(TrackEntry trackEntry) {
                // Right swings return to Idle1Animation, unlike the left swing and the skill.
                skeletonAnimation.state.SetAnimation(0, Idle1Animation, true);
        };
    }
    void OnEventRightAttack (TrackEntry trackEntry, Spine.Event e) 
    {
        if (e.Data.Name == "right attack")
        {
            // Mirrors the left attack to the right: one ray along (1,0) from the transform's
            // position, and one along (1,1) from 1 unit up.
            RaycastHit2D[] hitInfo = Physics2D.RaycastAll(transform.position, new Vector2(1, 0), Range, 4096);
            for (int i = 0; i < hitInfo.Length; i++)
            {
                if(hitInfo[i].collider != null)
                {
                    hitInfo[i].collider.GetComponent<PlayerAttack>().ApplyDamage();
                    numberRightHit += 1;
                }
            }
            RaycastHit2D[] hitInfo1 = Physics2D.RaycastAll(transform.position + new Vector3(0, 1f, 1), new Vector2(1, 1), Range, 4096);
            for (int i = 0; i < hitInfo1.Length; i++)
            {
                if(hitInfo1[i].collider != null)
                {
                    hitInfo1[i].collider.GetComponent<PlayerAttack>().ApplyDamage();
                    numberRightHit += 1;
                }
            }

            if(numberRightHit == 0)
            {
                this.SendMessage(new AttackDelayMsg());
                StartCoroutine(DelayAnimation());
            }
        }
    }

    public override void SpecialAttack()
    {
        MasterAudio.PlaySound("demacia");
        // Trend 0 pauses the hands' tweens while the skill winds up.
        this.SendMessage(new SkillDelayMsg(0));
        skeletonAnimation.state.SetAnimation(0, SkillAnimation, false);
        
        skeletonAnimation.state.GetCurrent(0).Complete += delegate(TrackEntry trackEntry) {
                skeletonAnimation.state.SetAnimation(0, Idle2Animation, true);
        };
        skeletonAnimation.state.GetCurrent(0).Event += OnEventCompletedSkill;
        
    }

    void OnEventCompletedSkill (TrackEntry trackEntry, Spine.Event e) 
    {
        if (e.Data.Name == "skill")
        {
            MasterAudio.PlaySound("Explorer_Skill");
            // At the skill event the hands are knocked back, the effect spawns under this
            // transform, and trend 1 resumes the tweens.
            this.SendMessage(new SpecialAttackMsg());
            SkillEff.Spawn(this.transform, false);
            this.SendMessage(new SkillDelayMsg(1));
        }
    }

    public override void DecreaseHP()
    {
        HP-=1;
        AppSetting.Instance.checkImmortal = true;
        // When HP is 2 or 1 after the decrement, the skin switches to show the damage, and slots
        // are reset so the new skin's attachments show.
        if(HP == 2)
        {
            skeletonAnimation.skeleton.SetSkin("skins2");
            skeletonAnimation.skeleton.SetSlotsToSetupPose();
        }
        else if(HP == 1)
        {
            skeletonAnimation.skeleton.SetSkin("skins3");
            skeletonAnimation.skeleton.SetSlotsToSetupPose();
        }
        // Fades alpha to 0 over 0.1 s and back, for 20 loops or about 2 s, after which hits count
        // again.
        DOTween.To(()=> playerSkeleton.GetColor(), x=> playerSkeleton.SetColor(x), new Color32(255, 255, 255, 0), 0.1f).SetEase(Ease.Linear).SetLoops(20, LoopType.Yoyo)
        .OnComplete(()=>
        {
            AppSetting.Instance.checkImmortal = false;
        });
        
        // At 0 the game over message goes out and the object is destroyed, which runs OnDestroy.
        if(HP == 0)
        {
            this.SendMessage(new GameOverMsg());
            Destroy(this.gameObject);
        }
    }
}
