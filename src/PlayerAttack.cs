/// <summary>
/// Anything the hero's punch rays can hit.
/// </summary>
public interface PlayerAttack
{
    void ApplyDamage();
}
