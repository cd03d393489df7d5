/*
 * Serializes an evolution action into a send dictionary that holds the target index and the isSelf
 * flag encoded as 1 or 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 進化(フォロワー、リーダー兼用)
/// </summary>
public class RegisterEvolution : RegisterActionBase
{
	private bool _isSelf;
	private int _idx;

	public RegisterEvolution(bool isSelf, int idx)
	{
		this._isSelf = isSelf;
		this._idx = idx;
	}

	public override Dictionary<string, System.Object> MakeSendData()
	{
		return new Dictionary<string, object>()
		{
			{RealTimeNetworkBattleAgent.NetworkPram.idx.ToString(), this._idx},
			{RealTimeNetworkBattleAgent.NetworkPram.isSelf.ToString(), this._isSelf ? 1: 0}
		};
	}
}
