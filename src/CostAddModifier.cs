// Adds a fixed amount to a card's cost (negative lowers it).
public class CostAddModifier : ICardCostModifier
{
	public readonly int m_Cost;

	public CostAddModifier(int cost)
	{
		m_Cost = cost;
	}

	public int CalcCost(int cost)
	{
		return cost + m_Cost;
	}
}
