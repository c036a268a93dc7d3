/// <summary>
/// One per enemy prefab, in the order of EnemySetting.EnemyPrefabs.
/// </summary>
public enum Enemy
{
    Tongue,
    Flying,
    Mommy,
    Revival,
    Shadow,
    Boss
}

public enum SpawnDelayType
{
    FIXED,
    Random
}

public enum SpeedType
{
    Speed1,
    Speed2,
    Speed3
}

public enum DirectionType
{
    LEFT,
    Right,
    Random
}
