/*
 * Plays the Poppy character by turning PlayerAttackMsg, HitPlayerMsg and SuicideMsg into Spine
 * animations, raycast hits and damage handling. Each attack sets a non-looping animation, hooks
 * that track entry's events, and raycasts only when the named Spine event fires. A miss freezes
 * and shakes the skeleton and asks the UI to lock the buttons. The special attack chains skillUp,
 * a frozen half-second of thunder effects, and skillDown through completion callbacks. Damage
 * swaps skins and flashes the skeleton while AppSetting.checkImmortal blocks further hits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using System;
using DG.Tweening;
using DG.Tweening.Core;
using Spine;
using garlavio;
using DarkTonic.MasterAudio;

//The skin of poppy

public class PoppyController : PlayerController {
	#region Animations
  [SpineAnimation ("", "")]
  public string skillUpAnimation;
  [SpineAnimation ("", "")]
  public string skillDownAnimation;
  #endregion

  /// <summary>
  /// Counts enemies hit by the current left attack; it is reset at each attack, so a zero count
  /// means a miss.
  /// </summary>
  private int numberLeftHit;
  private int numberRightHit;
  public SkeletonAnimation skeletonAnimation;
  public GameObject thunderEffect;

  private static TweenCallback fb;

  void Start () {
    this.AddListener<PlayerAttackMsg>(AttackCharacter);
    this.AddListener<HitPlayerMsg>(HPController);
    this.AddListener<SuicideMsg>(Suicide);

    skeletonAnimation = GetComponent<SkeletonAnimation>();
    playerSkeleton = GetComponent<SkeletonAnimation>().skeleton;

    skeletonAnimation.state.SetAnimation (0, Idle2Animation, true);
    // Clears the shared immortal flag so the new character can take hits at once.
    AppSetting.Instance.checkImmortal = false;
  }

  public override void Suicide(SuicideMsg msg) {
    base.Suicide (msg);
  }

  public override void AttackCharacter(PlayerAttackMsg message){
    base.AttackCharacter (message);
  }

  void HPController (HitPlayerMsg message) {
    if (message.Hp == 1) {
      if (AppSetting.Instance.checkImmortal == false) {
        DecreaseHP ();
      }
    }
  }

  void OnDestroy () {
    this.RemoveListener<PlayerAttackMsg>(AttackCharacter);
    this.RemoveListener<HitPlayerMsg>(HPController);
    this.RemoveListener<SuicideMsg>(Suicide);
  }

  public override void LeftAttack()
  {
    MasterAudio.PlaySound ("PUNCH");
    numberLeftHit = 0;
    skeletonAnimation.state.SetAnimation(0, Attack1Animation, false);
    // The handlers attach to the new track entry rather than the state, so they stop firing once
    // another animation replaces it.
    skeletonAnimation.state.GetCurrent(0).Event += OnEventLeftAttack;

    skeletonAnimation.state.GetCurrent(0).Complete += delegate {
      skeletonAnimation.state.SetAnimation (0, Idle2Animation, true);
    };
  }

  void OnEventLeftAttack (TrackEntry trackEntry, Spine.Event e) {
    if (e.Data.Name == "left attack") {
      // Two rays of length Range start one unit above the player and point left (-1, 0) and
      // up-left (-1, 1), against layer 12 only (mask 1 << 12). A collider crossed by both rays is
      // damaged and counted twice.
      RaycastHit2D[] hit1 = Physics2D.RaycastAll (transform.position + new Vector3(0f, 1f, 1f), -new Vector2(1, 0), Range, 1 << 12);
      for (int i = 0; i < hit1.Length; i++) {
        if (hit1 [i].collider != null) {
          hit1 [i].collider.GetComponent<PlayerAttack> ().ApplyDamage ();
          numberLeftHit++;
        }
      }

      RaycastHit2D[] hit2 = Physics2D.RaycastAll (transform.position + new Vector3(0f, 1f, 1f), -new Vector2(1, -1), Range, 1 << 12);
      for (int i = 0; i < hit2.Length; i++) {
        if (hit2 [i].collider != null) {
          hit2 [i].collider.GetComponent<PlayerAttack> ().ApplyDamage ();
          numberLeftHit++;
        }
      }

      // A swing that hits nothing pauses for AppSetting.delayAttackTime: AttackDelayMsg locks the
      // buttons and the animation freezes.
      if (numberLeftHit == 0) {
			this.SendMessage (new AttackDelayMsg ());
			StartCoroutine (DelayAnimation ());
      }
    }
  }

	IEnumerator DelayAnimation () {
		// A timescale of 0 holds the Spine animation on its current frame while the transform
		// shakes for 0.4 seconds.
		skeletonAnimation.timeScale = 0;

    this.transform.DOShakePosition (0.4f, 0.2f, 100, 0f, false, true);

		yield return new WaitForSeconds (AppSetting.Instance.delayAttackTime);

		skeletonAnimation.timeScale = 1f;
	}

  public override void RightAttack()
  {
    MasterAudio.PlaySound ("PUNCH");
    numberRightHit = 0;
    skeletonAnimation.state.SetAnimation(0, Attack2Animation, false);
    skeletonAnimation.state.GetCurrent(0).Event += OnEventRightAttack;
    skeletonAnimation.state.GetCurrent(0).Complete += delegate {
      skeletonAnimation.state.SetAnimation (0, Idle1Animation, true);
    };

  }

  void OnEventRightAttack (TrackEntry trackEntry, Spine.Event e) {
    if (e.Data.Name == "right attack") {
      // Mirrors the left attack to the right: a level ray from the player's own position, and an
      // up-right (1, 1) ray from one unit above.
      RaycastHit2D[] hit1 = Physics2D.RaycastAll (transform.position, new Vector2(1, 0), Range, 1 << 12);
      for (int i = 0; i < hit1.Length; i++) {
        if (hit1 [i].collider != null) {
          hit1 [i].collider.GetComponent<PlayerAttack> ().ApplyDamage ();
          numberRightHit++;
        }
      }

      RaycastHit2D[] hit2 = Physics2D.RaycastAll (transform.position + new Vector3(0f, 1f, 1f), new Vector2(1, 1), Range, 1 << 12);
      for (int i = 0; i < hit2.Length; i++) {
        if (hit2 [i].collider != null) {
          hit2 [i].collider.GetComponent<PlayerAttack> ().ApplyDamage ();
          numberRightHit++;
        }
      }

      if (numberRightHit == 0) {
			this.SendMessage (new AttackDelayMsg ());
			StartCoroutine (DelayAnimation ());
      }
    }
  }
    
	public override void SpecialAttack()
	{
    this.SendMessage (new SkillDelayMsg (0));
    skeletonAnimation.state.SetAnimation (0, skillUpAnimation, false);
    MasterAudio.PlaySound ("demacia_girl");
    // The thunder and SpecialAttackMsg follow only after skillUp completes, through
    // OnCompletedSkillUp and delaySkill.
    skeletonAnimation.state.GetCurrent (0).Complete += OnCompletedSkillUp;
	}

  void OnCompletedSkillUp (TrackEntry trackEntry) {
    StartCoroutine (delaySkill ());
  }

  IEnumerator delaySkill () {
    skeletonAnimation.timeScale = 0;
  	this.SendMessage (new SpecialAttackMsg ());
    this.SendMessage (new SkillDelayMsg (1));
    // Eight effects are spawned under this transform, then moved to world x from -3.5 to -0.5 and
    // from 0.5 to 3.5 in steps of one, all at y -0.5.
    GameObject thunderEffLeft1 = thunderEffect.Spawn (this.transform, true);
    thunderEffLeft1.transform.position = new Vector3 (-0.5f, -0.5f, 0.0f);

    GameObject thunderEffLeft2 = thunderEffect.Spawn (this.transform, true);
    thunderEffLeft2.transform.position = new Vector3 (-1.5f, -0.5f, 0.0f);

    GameObject thunderEffLeft3 = thunderEffect.Spawn (this.transform, true);
    thunderEffLeft3.transform.position = new Vector3 (-2.5f, -0.5f, 0.0f);

    GameObject thunderEffLeft4 = thunderEffect.Spawn (this.transform, true);
    thunderEffLeft4.transform.position = new Vector3 (-3.5f, -0.5f, 0.0f);

    GameObject thunderEffRight1 = thunderEffect.Spawn (this.transform, true);
    thunderEffRight1.transform.position = new Vector3 (0.5f, -0.5f, 0.0f);

    GameObject thunderEffRight2 = thunderEffect.Spawn (this.transform, true);
    thunderEffRight2.transform.position = new Vector3 (1.5f, -0.5f, 0.0f);

    GameObject thunderEffRight3 = thunderEffect.Spawn (this.transform, true);
    thunderEffRight3.transform.position = new Vector3 (2.5f, -0.5f, 0.0f);

    GameObject thunderEffRight4 = thunderEffect.Spawn (this.transform, true);
    thunderEffRight4.transform.position = new Vector3 (3.5f, -0.5f, 0.0f);
    MasterAudio.PlaySound ("thunder_skill");

    // The skeleton stays frozen for half a second of scaled time before skillDown plays and then
    // returns to idle.
    yield return new WaitForSeconds (0.5f);
    skeletonAnimation.timeScale = 1f;
    skeletonAnimation.state.SetAnimation (0, skillDownAnimation, false);
    skeletonAnimation.state.GetCurrent (0).Complete += OnCompletedSkillDown;
  }

  void OnCompletedSkillDown (TrackEntry trackEntry) {
    skeletonAnimation.state.SetAnimation (0, Idle2Animation, true);
  }

  public override void DecreaseHP () {
    // The skin follows remaining HP: 3 shows skin1, 2 shows skin2 and 1 shows skin3, while any
    // other value keeps the current skin. For example, HP 4 hit once becomes 3 and switches to
    // skin1.
    HP--;
    AppSetting.Instance.checkImmortal = true;
    if (HP == 3) {
      skeletonAnimation.skeleton.SetSkin ("skin1");
      skeletonAnimation.skeleton.SetSlotsToSetupPose ();
    } else {
      if (HP == 2) {
        skeletonAnimation.skeleton.SetSkin ("skin2");
        skeletonAnimation.skeleton.SetSlotsToSetupPose ();
      } else {
        if (HP == 1) {
          skeletonAnimation.skeleton.SetSkin ("skin3");
          skeletonAnimation.skeleton.SetSlotsToSetupPose ();
        } 
      }
    }
    // Fades the skeleton colour to transparent white and back, 0.1 s per loop for 20 loops, so
    // checkImmortal stays true for about 2 seconds of scaled time; OnComplete fires only after all
    // loops.
    DOTween.To(()=> playerSkeleton.GetColor(), x=> playerSkeleton.SetColor(x), new Color32(255,255,255,0), 0.1f).SetEase(Ease.Linear).OnComplete (delegate {
      AppSetting.Instance.checkImmortal = false;
    }).SetLoops(20, LoopType.Yoyo); 

    // At zero HP, the GameOverMsg lets GameManager freeze time and show the score dialog before
    // this object is destroyed.
    if (HP == 0) {
      this.SendMessage (new GameOverMsg ());
      Destroy (this.gameObject);
    }
  }
}
