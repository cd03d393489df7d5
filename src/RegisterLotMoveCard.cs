// A card picked at random by a skill and moved; random is the draw that chose it.
public class RegisterLotMoveCard : RegisterLotCardBase
{
	public readonly bool isSelf;
	public readonly int index;
	public readonly double random;
	public readonly RealTimeNetworkBattleAgent.NetworkCardPlaceState fromPlaceState;
	public readonly RealTimeNetworkBattleAgent.NetworkCardPlaceState toPlaceState;

	public RegisterLotMoveCard(bool isPlayer, int cardIndex, double rand, RealTimeNetworkBattleAgent.NetworkCardPlaceState from, RealTimeNetworkBattleAgent.NetworkCardPlaceState to, BattleCardBase skillCard)
		: base(rand, isPlayer, from, to, cardIndex, skillCard)
	{
		isSelf = isPlayer;
		index = cardIndex;
		random = rand;
		fromPlaceState = from;
		toPlaceState = to;
	}
}
