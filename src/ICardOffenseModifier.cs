// A change to a card's attack (buffs, multipliers).
public interface ICardOffenseModifier
{
	bool IsClearBeforeModifier { get; }

	int CalcOffense(int offense);

	int CalcMaxOffense(int baseOffense);
}
