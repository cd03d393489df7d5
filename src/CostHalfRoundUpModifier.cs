// Halves a card's cost, rounding up (5 becomes 3).
public class CostHalfRoundUpModifier : ICardCostModifier
{
	public int CalcCost(int cost)
	{
		return (cost + 1) / 2;
	}
}
