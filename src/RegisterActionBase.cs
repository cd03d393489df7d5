// One recorded board change of a network battle turn, sent to the opponent in the order list.
using System.Collections.Generic;

public class RegisterActionBase
{
	// Actions that SendCardDataMaker turns into order-list entries carry no payload of their own.
	public virtual Dictionary<string, object> MakeSendData()
	{
		return new Dictionary<string, object>();
	}
}
