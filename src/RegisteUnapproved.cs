// A card moved by a skill whose targets only this side knows (deck/hand searches); skillCardIdx is the skill's card.
public class RegisteUnapproved : RegisterActionBase
{
	public readonly BattleCardBase stateCard;
	public readonly RealTimeNetworkBattleAgent.NetworkCardPlaceState toPlaceState;
	public readonly RealTimeNetworkBattleAgent.NetworkCardPlaceState fromPlaceState;
	public readonly int skillCardIdx;

	public RegisteUnapproved(BattleCardBase card, RealTimeNetworkBattleAgent.NetworkCardPlaceState to, RealTimeNetworkBattleAgent.NetworkCardPlaceState from, int skillCardIndex)
	{
		stateCard = card;
		toPlaceState = to;
		fromPlaceState = from;
		skillCardIdx = skillCardIndex;
	}
}
