// What is sent with a card over the network battle link; the condition tells which cost condition the card was played under.
public class CardSendObj
{
	public enum ConditionState
	{
		None,
		FewCost,
	}
}
