/// <summary>
/// Holds one card's values as plain settable properties, with no logic that checks or links them.
/// </summary>
public class CardDataModel
{
    public int Index { get; set; }
    public int CardId { get; set; }
    public bool isSelf { get; set; }
    /// <summary>
    /// The from and to states use the place-state type nested in RealTimeNetworkBattleAgent.
    /// </summary>
    public RealTimeNetworkBattleAgent.NetworkCardPlaceState fromState { get; set; }
    public RealTimeNetworkBattleAgent.NetworkCardPlaceState toState { get; set; }
    public int skillIndex { get; set; }
    public int playCardCost { get; set; }
}
