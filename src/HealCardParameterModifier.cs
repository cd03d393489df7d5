// Healing received by a card: raises its current life (capped at max life by CardBaseData).
public class HealCardParameterModifier : ICardLifeModifier
{
	private readonly int m_heal;

	public HealCardParameterModifier(int heal)
	{
		m_heal = heal;
	}

	public bool IsClearBeforeModifier
	{
		get { return false; }
	}

	public int CalcLife(int baseLife, int baseMaxLife)
	{
		return baseLife + m_heal;
	}

	public int CalcMaxLife(int baseMaxLife)
	{
		return baseMaxLife;
	}
}
