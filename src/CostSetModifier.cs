// Sets a card's cost to a fixed value.
public class CostSetModifier : ICardCostModifier
{
	public readonly int m_Cost;

	public CostSetModifier(int cost)
	{
		m_Cost = cost;
	}

	public int CalcCost(int cost)
	{
		return m_Cost;
	}
}
