// A card created during the turn (token) and the place it was put.
public class RegisterToken : RegisterActionBase
{
	public readonly BattleCardBase cardObj;
	public readonly RealTimeNetworkBattleAgent.NetworkCardPlaceState toPlaceState;

	public RegisterToken(BattleCardBase card, RealTimeNetworkBattleAgent.NetworkCardPlaceState to)
	{
		cardObj = card;
		toPlaceState = to;
	}
}
