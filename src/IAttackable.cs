/// <summary>
/// Exposes the damage an attacker deals as a read-only integer.
/// </summary>
public interface IAttackable
{
    int AttackPower { get; }
}
