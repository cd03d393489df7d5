// A change to a card's life and max life (damage, heal, buffs, multipliers).
public interface ICardLifeModifier
{
	bool IsClearBeforeModifier { get; }

	int CalcLife(int baseLife, int baseMaxLife);

	int CalcMaxLife(int baseMaxLife);
}
