/*
 * Loops the idle animation and spawns both hands off-screen at x ±6, then slides them to ±4.7 over
 * 1 s before attacking.
 */
using UnityEngine;
using garlavio;
using DG.Tweening;

public class BossStateIdle : IStateBossEnemy {
    private BossController enemy;

    public BossStateIdle(BossController _enemy)
    {
        enemy = _enemy;
    }

    public void StartState()
    {
        enemy.UpdateAnimBoss(enemy.idleAnimation, true);
        InitHand();
    }

    void InitHand()
    {
        enemy.leftHandObj = enemy.leftHand.Spawn(enemy.transform.parent, true);
        enemy.leftHandObj.transform.position = new Vector3(-6, 0, 0);
        enemy.leftHandObj.transform.DOMoveX(-4.7f, 1f);
        // A duration of zero flips the left hand about Y at once, so it mirrors the right one.
        enemy.leftHandObj.transform.DORotate(new Vector3(0, 180, 0), 0) ;

        enemy.rightHandObj = enemy.rightHand.Spawn(enemy.transform.parent, true);
        enemy.rightHandObj.transform.position = new Vector3(6, 0, 0);
        // Both slides last 1 s, so the right one finishing means both hands are in place, and the
        // attack state starts.
        enemy.rightHandObj.transform.DOMoveX(4.7f, 1f).OnComplete(ToAttackState);
        enemy.rightHandObj.transform.DORotate(new Vector3(0, 0, 0), 0);
    }

    void ToAttackState()
    {
        enemy.SwitchState(StateBossEnemy.Attack);
    }
}
