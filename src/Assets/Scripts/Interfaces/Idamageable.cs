/// <summary>
/// A contract for anything that can take damage as an integer amount.
/// </summary>
public interface Idamageable
{
    void TakeDamage(int damage);
}
