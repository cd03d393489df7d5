// A card's cost was raised/lowered (addCost) or set (setCost).
public class RegisterCostChangeCard : RegisterActionBase
{
	public enum CostChangeType
	{
		addCost,
		setCost,
	}

	public readonly int index;
	public readonly bool isSelf;
	/// <summary>
	/// Both properties hold their defaults (addCost, 0) until a Setting method runs; the last call
	/// wins.
	/// </summary>
	public CostChangeType costChangeType { get; private set; }
	public int costVal { get; private set; }

	public RegisterCostChangeCard(BattleCardBase card)
	{
		// The index and side are read once, here, so card must not be null.
		index = card.Index;
		isSelf = card.IsPlayer;
	}

	public int Index { get { return index; } }
	public bool IsSelf { get { return isSelf; } }

	public void SettingAddCost(int add)
	{
		costChangeType = CostChangeType.addCost;
		// Here costVal is a change rather than a cost: -2 lowers the cost by 2.
		costVal = add;
	}

	public void SettingSetCost(int cost)
	{
		costChangeType = CostChangeType.setCost;
		costVal = cost;
	}
}
