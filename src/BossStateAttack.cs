/*
 * Starts one attack by picking a hand at random, left for 1 and right for 0, and running its
 * shake-then-strike. Both hand objects must already have been spawned by the idle state.
 */
using UnityEngine;
using garlavio;

public class BossStateAttack : IStateBossEnemy {
    private BossController enemy;
	BossHandController leftHandController;
	BossHandController rightHandController;

    public BossStateAttack(BossController _enemy)
    {
        enemy = _enemy;
    }

    public void StartState()
    {
        AttackPlayer();
    }

    void AttackPlayer()
    {
		int r = Random.Range(0, 2);
		leftHandController = enemy.leftHandObj.GetComponent<BossHandController>();
		rightHandController = enemy.rightHandObj.GetComponent<BossHandController>();
		if (r == 1) 
		{
			leftHandController.ShakeToAttack ();
		} 
		else if (r == 0) 
		{
			rightHandController.ShakeToAttack ();
		}
    }

    
}
