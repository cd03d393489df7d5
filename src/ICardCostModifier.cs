// A change to a card's play cost (add, set, halve); applied in the order they were added.
public interface ICardCostModifier
{
	int CalcCost(int cost);
}
