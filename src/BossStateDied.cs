/*
 * Kills the boss: explosions replace both hands, the hands are despawned and their fields cleared,
 * a kill message goes out, and the boss sinks to y -7 over 3 s before despawning.
 */
using UnityEngine;
using DG.Tweening;
using garlavio;

public class BossStateDied : IStateBossEnemy
{
    private BossController enemy;

    public BossStateDied(BossController _enemy)
    {
        enemy = _enemy;
    }

    public void StartState()
    {
        // Explosions are spawned before the hands go, since they reuse the hands' parents.
        GameObject explos1 = enemy.HandExplosion.Spawn(enemy.leftHandObj.transform.parent, true);
        explos1.transform.position = new Vector3(-3, 0, 0);
        GameObject explos2 = enemy.HandExplosion.Spawn(enemy.rightHandObj.transform.parent, true);
        explos2.transform.position = new Vector3(3, 0, 0);
        enemy.leftHandObj.Despawn();
        enemy.leftHandObj = null;
        enemy.rightHandObj.Despawn();
        enemy.rightHandObj = null;
        MessageDispatcher.Instance.SendMessage(new KilledEnemyMsg(enemy));

        enemy.transform.DOMoveY(-7, 3f).SetEase(Ease.Linear).OnComplete(
            () => {
                enemy.gameObject.Despawn();
            }
        );
    }

}
