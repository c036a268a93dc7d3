public enum StateBossEnemy
{
    Start,
    Idle,
    Attack,
    Died
}

public enum StateMommyEnemy
{
    Move,
    Fall,
    Stand,
    Attack,
    Died
}

public interface IStateBossEnemy
{
    void StartState();
}

public interface IStateMonmyEnemy
{
    void StartState();
}
