// A card moved between places (deck, hand, field, cemetery, banish).
public class RegisterStateChangeCard : RegisterActionBase
{
	public readonly BattleCardBase stateCard;
	public readonly RealTimeNetworkBattleAgent.NetworkCardPlaceState fromPlaceState;
	/// <summary>
	/// Both places are stored exactly as given; nothing checks that from and to differ.
	/// </summary>
	public readonly RealTimeNetworkBattleAgent.NetworkCardPlaceState toPlaceState;

	public RegisterStateChangeCard(BattleCardBase card, RealTimeNetworkBattleAgent.NetworkCardPlaceState from, RealTimeNetworkBattleAgent.NetworkCardPlaceState to)
	{
		stateCard = card;
		fromPlaceState = from;
		toPlaceState = to;
	}

	/// <summary>
	/// Returns the same reference as the public field stateCard.
	/// </summary>
	public BattleCardBase StateCard { get { return stateCard; } }
}
