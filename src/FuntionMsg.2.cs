using garlavio;

/// <summary>
/// Spawn settings for one enemy group: type, delay mode with its fixed and random values, speed
/// tier, side and how many to spawn.
/// </summary>
[System.Serializable]
public class SpawnPoint {
	public Enemy enemyType;
	public SpawnDelayType spawnDelay;
	public float spawnDelayFixed;
	public float spawnDelayRandomX;
	public float spawnDelayRandomY;
	public SpeedType speedType;
	public DirectionType directionType;
	public int enemyNumber;
}

public class StartSpawningMsg : Message {
	public StartSpawningMsg() {
	}
}

public class BackToHomeMsg : Message {
	public BackToHomeMsg() {
	}
}

/// <summary>
/// Carries the killed enemy so listeners can identify it; it is sent just before ForceKill runs.
/// </summary>
public class KilledEnemyMsg : Message
{
  public readonly EnemyController enemyController;

  public KilledEnemyMsg (EnemyController enemyController) {
    this.enemyController = enemyController;
  }
}
