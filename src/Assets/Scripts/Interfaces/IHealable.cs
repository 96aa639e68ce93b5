/// <summary>
/// A contract for anything that can be healed by an integer amount.
/// </summary>
public interface IHealable
{
    void TakeHeal(int healAmmount);
}
