// Damage taken by a card: lowers its current life, not its max life.
public class DamageCardParameterModifier : ICardLifeModifier
{
	private readonly int m_damage;

	public DamageCardParameterModifier(int damage)
	{
		m_damage = damage;
	}

	public bool IsClearBeforeModifier
	{
		get { return false; }
	}

	public int CalcLife(int baseLife, int baseMaxLife)
	{
		return baseLife - m_damage;
	}

	public int CalcMaxLife(int baseMaxLife)
	{
		return baseMaxLife;
	}
}
