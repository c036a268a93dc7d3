/*
 * Base class for playable characters that holds their stats, skeleton and animation names, with
 * empty virtual hooks that subclasses fill in.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using garlavio;

public class PlayerController : MonoBehaviour {
	public int Damage;
	/// <summary>
	/// Subclasses count this down; GameUIScreen reads the prefab's value to size the health slider.
	/// </summary>
	public int HP;
	public float Range;
  
 	public Skeleton playerSkeleton;
  #region Animations
  [SpineAnimation ("", "")]
  public string Idle1Animation;
  [SpineAnimation ("", "")]
  public string Idle2Animation;
  [SpineAnimation ("", "")]
  public string Attack1Animation;
  [SpineAnimation ("", "")]
  public string Attack2Animation;

  #endregion

  public virtual void Suicide (SuicideMsg msg) {
    Destroy (this.gameObject);
  }

  /// <summary>
  /// Maps AttackTrend 0, 1 and 2 to the left, right and special hooks; any other value does
  /// nothing.
  /// </summary>
  public virtual void AttackCharacter(PlayerAttackMsg message)
  {
    if (message.AttackTrend == 0)
    {
      LeftAttack();
    } else {
      if (message.AttackTrend == 1)
      {
        RightAttack();
      } else {

        if (message.AttackTrend == 2)
        {
          SpecialAttack();
        }
      }
    }
  }

  public virtual void LeftAttack()
  {
  }

  public virtual void RightAttack()
  {
  }
    
  public virtual void DecreaseHP()
  {
  }

  public virtual void SpecialAttack()
  {
  }
}
