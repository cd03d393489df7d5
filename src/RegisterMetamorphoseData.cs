// A card turned into another card: the new id, cost and card type.
using Wizard;

public class RegisterMetamorphoseData : RegisterActionBase
{
	public readonly int idx;
	public readonly bool isPlayer;
	public readonly int afterId;
	public readonly int afterCost;
	public readonly int afterCharaType;

	public RegisterMetamorphoseData(NetworkBattleMgr battleMgr, BattleCardBase card, int metamorphoseId)
	{
		idx = card.Index;
		isPlayer = card.IsPlayer;
		afterId = metamorphoseId;
		var param = CardMaster.GetInstance().GetCardParameterFromId(metamorphoseId);
		afterCost = param.Cost;
		afterCharaType = (int)param.CharType;
	}
}
