/*
 * Declares the message types, some carrying data and some empty, that the UI, the player and
 * enemies exchange through the garlavio message system.
 */
using garlavio;

public class PlayerAttackMsg : Message {
	/// <summary>
	/// 0 is left, 1 is right and 2 is special, as mapped by PlayerController.AttackCharacter.
	/// </summary>
	public readonly int AttackTrend;
	public PlayerAttackMsg (int attackTrend) {
		this.AttackTrend = attackTrend;
	}
}

public class AttackDelayMsg : Message {
	public AttackDelayMsg () {
	}
}

public class SkillDelayMsg : Message {
	/// <summary>
	/// PoppyController sends 0 when the skill starts and 1 when its effect fires.
	/// </summary>
	public readonly int DelayTrend;
	public SkillDelayMsg (int delayTrend) {
		this.DelayTrend = delayTrend;
	}
}

public class SuicideMsg : Message {
	public SuicideMsg () {
	}
}

public class SpecialAttackMsg : Message {
	public SpecialAttackMsg () {
	}
}

public class GameOverMsg : Message {
	public GameOverMsg () {
	}
}

public class StartSpawningMsg : Message {
	public StartSpawningMsg() {
	}
}

public class BackToHomeMsg : Message {
	public BackToHomeMsg() {
	}
}

public class KilledEnemyMsg : Message
{
  public readonly EnemyController enemyController;

  public KilledEnemyMsg (EnemyController enemyController) {
    this.enemyController = enemyController;
  }
}
