/*
 * Moves one boss hand along X with DOTween. An attack is a delayed shake, then a strike that sends
 * a hit to the player, a return, and after a wait a ready signal that makes the boss pick the next
 * attacking hand. A player hit interrupts this by knocking the hand back and reporting a boss hit.
 * The player's skill knocks the hand back without a boss hit, and the skill's delay messages pause
 * and resume its tweens.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using DG.Tweening;
using garlavio;

public class BossHandController : MonoBehaviour, PlayerAttack, IDespawnHandler, ISpawnHandler {

	public float speed, startPos, posCanAttack, posCantAttack, destination;
	bool checkFirstApplyDame;
	bool checkSpawn;
	Sequence myS;

    void HandleSpecialAttackMsg(SpecialAttackMsg msg)
    {
        // Knock-back without ReadyToAttack, and a pending one is stopped. The boss's own skill
        // handler picks the next attack.
        transform.DOKill();
        StopAllCoroutines();
        myS.Kill();
        myS = DOTween.Sequence();
        myS.Append(transform.DOMoveX(posCantAttack, 0.2f).SetEase(Ease.OutQuad))
						.Append(transform.DOMoveX(startPos, 0.2f).SetEase(Ease.OutQuad).SetDelay(0.5f));
    }

	void HandleSkillDelayMsg(SkillDelayMsg msg)
	{
		// A trend of 0 freezes every tween on this transform; any other value resumes them.
		if(msg.DelayTrend == 0)
		{
			transform.DOPause();
		}
		else
		{
			transform.DOPlay();
		}
	}

	void Start ()
	{

	}

	public void OnSpawn ()
	{
		checkSpawn = true;
        // Created here so the first Kill in a knock-back has a sequence to act on.
        myS = DOTween.Sequence();
		myS.Play();
		checkFirstApplyDame = true;
        this.AddListener<SpecialAttackMsg>(HandleSpecialAttackMsg, 1000);
		this.AddListener<SkillDelayMsg>(HandleSkillDelayMsg);
	}

	public void ShakeToAttack()
	{
		// Waits 1 s, shakes for 0.6 s, then strikes.
		transform.DOShakePosition(0.6f, 0.2f, 100, 0f).SetDelay(1f).OnComplete(MoveToAttack);
	}

	public void MoveToAttack()
	{
		// speed is passed as the tween duration, so a larger value means a slower strike.
		transform.DOMoveX(destination, speed).SetEase(Ease.Flash).OnComplete(this.AttackPlayer);
	}

	void AttackPlayer()
	{
		if(checkSpawn)
		{
			this.SendMessage (new HitPlayerMsg(1));
			transform.DOMoveX(startPos, 0.3f).SetDelay(0.5f).OnComplete(()=>
			{
				this.StartCoroutine(ReadyToAttack());
			});
		}
	}

	private IEnumerator ReadyToAttack()
	{
		
		// This wait is 0.1 s shorter than the configured attack delay, after which the boss picks
		// a hand again.
		yield return new WaitForSeconds(AppSetting.Instance.delayAttackTime - 0.1f);
		this.SendMessage(new BossReadyAttackMsg());
		
	}

	public void ApplyDamage()
	{
		// Killing the transform's tweens cancels a strike in flight, so its hit on the player
		// never lands.
		transform.DOKill();
		int r = Random.Range (0, 2);
	
		// The flag keeps posCanAttack knock-backs from coming twice in a row: with the flag true,
		// r 1 gives posCanAttack and clears it, and the next r 1 gives posCantAttack and sets it
		// again.
		if (r == 1 && checkFirstApplyDame == true) 
		{
			checkFirstApplyDame = false;
			myS.Kill();
			myS = DOTween.Sequence();
			myS.Append(transform.DOMoveX(posCanAttack, 0.2f).SetEase(Ease.OutQuad))
						.Append(transform.DOMoveX(startPos, 0.2f).SetEase(Ease.OutQuad).SetDelay(0.5f).OnComplete(()=>
						{
							this.StartCoroutine(ReadyToAttack());
						}));

		} 
		else if (r == 0) 
		{
			myS.Kill();
			myS = DOTween.Sequence();
			myS.Append(transform.DOMoveX(posCantAttack, 0.2f).SetEase(Ease.OutQuad))
						.Append(transform.DOMoveX(startPos, 0.2f).SetEase(Ease.OutQuad).SetDelay(0.5f).OnComplete(()=>
						{
							this.StartCoroutine(ReadyToAttack());
						}));
		} 
		else if (r == 1 && checkFirstApplyDame == false)
		{
			checkFirstApplyDame = true;
			myS.Kill();
			myS = DOTween.Sequence();
			myS.Append(transform.DOMoveX(posCantAttack, 0.2f).SetEase(Ease.OutQuad))
						.Append(transform.DOMoveX(startPos, 0.2f).SetEase(Ease.OutQuad).SetDelay(0.5f).OnComplete(()=>
						{
							this.StartCoroutine(ReadyToAttack());
						}));
		}
        // Sent on every call, whichever branch ran.
        this.SendMessage(new HitBossMsg());
		
	}

    public void OnDespawn()
    {
        myS.Kill();
        transform.DOKill();
        StopAllCoroutines();
        this.RemoveListener<SpecialAttackMsg>(HandleSpecialAttackMsg);
		this.RemoveListener<SkillDelayMsg>(HandleSkillDelayMsg);
    }
}
