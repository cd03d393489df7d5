// A cost change was taken back: costIndex is its place in the card's cost modifier list.
public class RegisterCostCounteract : RegisterActionBase
{
	public readonly int index;
	public readonly int costIndex;
	public readonly bool isSelf;

	public RegisterCostCounteract(BattleCardBase card, int costModifierIndex)
	{
		index = card.Index;
		isSelf = card.IsPlayer;
		costIndex = costModifierIndex;
	}
}
