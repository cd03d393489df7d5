// A change to the evolution points a card needs to evolve.
public interface ICardEpModifier
{
	bool IsClearBeforeModifier { get; }

	int CalcEp(int ep);
}
