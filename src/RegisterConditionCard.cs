// A card chosen by a condition (e.g. the lowest cost in hand) and moved; random breaks ties.
public class RegisterConditionCard : RegisterActionBase
{
	public readonly bool isSelf;
	public readonly int index;
	public readonly double random;
	public readonly RealTimeNetworkBattleAgent.NetworkCardPlaceState fromPlaceState;
	public readonly RealTimeNetworkBattleAgent.NetworkCardPlaceState toPlaceState;
	public readonly CardSendObj.ConditionState conditionState;

	public RegisterConditionCard(bool isPlayer, int cardIndex, double rand, RealTimeNetworkBattleAgent.NetworkCardPlaceState from, RealTimeNetworkBattleAgent.NetworkCardPlaceState to, CardSendObj.ConditionState condition)
	{
		isSelf = isPlayer;
		index = cardIndex;
		random = rand;
		fromPlaceState = from;
		toPlaceState = to;
		conditionState = condition;
	}
}
