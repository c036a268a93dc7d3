/*
 * Runs the tongue enemy: it walks to destination with a linear X tween, then loops its attack
 * animation and calls HitPlayer on each Spine "attack" event. Raycast damage counts hp down. A
 * kill adds to the score, disables the collider so later rays miss it, and throws two spawned body
 * parts along the direction of travel.
 */
using UnityEngine;
using Spine;
using DG.Tweening;
using garlavio;
using DarkTonic.MasterAudio;

public class TongueController : EnemyController {  
	public GameObject animDie1;
  public GameObject animDie2;  
  public override void OnInitialized () {
		base.OnInitialized ();

		skeletonAnimation.state.SetAnimation (0, moveAnimation, true);
		this.transform.DOMoveX (destination, moveTime).SetEase (Ease.Linear).OnComplete (()=> {
		skeletonAnimation.state.SetAnimation (0, attackAnimation, true);
			skeletonAnimation.state.GetCurrent(0).Event += OnEvent;
		});
	}
	
	/// <summary>
	/// This is left empty so the enemy does no per-frame work; movement comes only from the tween
	/// in OnInitialized.
	/// </summary>
	public override void Update () {

	}

	private void OnEvent (TrackEntry trackEntry, Spine.Event e) {
		if (e.Data.Name == "attack") {
			HitPlayer (trackEntry);
		}
	}	

	public override void ApplyDamage () {
		if (!isDead) {
			hp--;

			// Only an exact drop to zero kills, and isDead stops further hits from counting down.
			if (hp == 0) {
				KillEnemy ();					
			}
		}
	}

	public override void KillEnemy () {
    DispatcherEvent.Instance.Score ++;
    isDead = true;
    GetComponent<BoxCollider2D> ().enabled = false;

    float timeAnims = Random.Range (0.7f, 1.3f);
    float rotateAnims = Random.Range (0, 90);

    // The int overloads exclude the max, so jump power is 3 or 4 and rotation is 0 to 89, while
    // the float ranges include both ends.
    float jumpPowers = Random.Range (3, 5);
    float direction = Random.Range (1f, 5f);

    float timeAnims2 = Random.Range (0.7f, 1.2f);

    GameObject anim1 = animDie1.Spawn (this.transform.parent, false);
    GameObject anim2 = animDie2.Spawn (this.transform.parent, false);
    anim1.transform.position = this.transform.position;
    anim2.transform.position = this.transform.position + new Vector3 (0f, 0.5f, 0f);
    GameObject effDie = HitEff.Spawn (anim1.transform.parent, false);
    effDie.transform.position = anim1.transform.position;

    // The parts fly toward positive x when destination is positive and toward negative x when it
    // is negative; at destination 0 they are spawned but not animated.
    if (destination > 0) {
      anim1.transform.rotation = new Quaternion (0f, 180f, 0f, 0f);
      anim2.transform.rotation = new Quaternion (0f, 180f, 0f, 0f);
      DieAnim (anim1, timeAnims, rotateAnims, jumpPowers, direction);
      DieAnim (anim2, timeAnims2, rotateAnims, jumpPowers + Random.Range (0,2), direction + Random.Range (0f, 3f));
    } else if (destination < 0) {
      DieAnim (anim1, timeAnims, rotateAnims, jumpPowers, -direction);
      DieAnim (anim2, timeAnims2, rotateAnims, jumpPowers + Random.Range (0,2), -direction - Random.Range (0f, 3f));
    }	

    this.SendMessage (new KilledEnemyMsg (this));

    ForceKill ();
  }

  public override void DieAnim (GameObject partAnim, float timeAnim, float rotateAnim, float jumpPowerAnim, float directionAnim) {
    // Jumps once to world point (directionAnim, -7) while adding rotateAnim degrees about Z over
    // the same time.
    partAnim.GetComponent<Transform>().transform.DOJump(new Vector2(directionAnim, -7), jumpPowerAnim, 1,timeAnim).SetEase(Ease.OutQuad);
    partAnim.GetComponent<Transform>().transform.DORotate(new Vector3(0, 0, rotateAnim),timeAnim, RotateMode.LocalAxisAdd);
  }

  public override void SetMoveSpeed(SpeedType speed)
  {
    // Higher tiers shorten the walk and speed up the animation: Speed1 is 1.8 s at 1.4x, Speed2 is
    // 1.4 s at 1.8x, and Speed3 is 1.0 s at 2.2x. Any other value changes nothing.
    if (speed == SpeedType.Speed1) {
      moveTime = 1.8f;
      skeletonAnimation.timeScale = 1.4f;
    } else {
      if (speed == SpeedType.Speed2) {
        moveTime = 1.4f;
        skeletonAnimation.timeScale = 1.8f;
      } else {
        if (speed == SpeedType.Speed3) {
          moveTime = 1.0f;
          skeletonAnimation.timeScale = 2.2f;
        }
      }
    }
  }   
}
