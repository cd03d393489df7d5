/*
 * Builds the special-win server message, which carries only the side flag: 1 for self and 0
 * otherwise.
 */
using System.Collections.Generic;

/// <summary>
/// スペシャル勝利(相手のデッキ切れ)
/// </summary>
public class RegisterSpecialWin : RegisterActionBase
{
	private bool _isSelf;

	public RegisterSpecialWin( bool isSelf )
	{
		_isSelf = isSelf;
	}

    public override Dictionary<string, object> MakeSendData()
    {
        return new Dictionary<string, object>()
		{
			{ RealTimeNetworkBattleAgent.NetworkPram.isSelf.ToString(), (_isSelf ? 1 : 0) }
		};
    }
}
