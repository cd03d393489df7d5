/*
 * Serializes a draw action into a send dictionary. addDraw and setDraw are included only when
 * nonzero, and isSelf is always sent as 1 or 0.
 */
using System;
using System.Collections.Generic;

public class RegisterDraw : RegisterActionBase
{
	private int _addDraw;
	private int _setDraw;
	private bool _isSelf;

	public RegisterDraw(int addDraw, int setDraw, bool isSelf)
	{
		this._addDraw = addDraw;
		this._setDraw = setDraw;
		this._isSelf = isSelf;
	}

	public override Dictionary<string, System.Object> MakeSendData()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
        // A zero count is left out, so the receiving side finds no key at all instead of a 0.
        if(this._addDraw != 0) dic.Add(RealTimeNetworkBattleAgent.DrawParameter.addDraw.ToString(), this._addDraw);
        if(this._setDraw != 0) dic.Add(RealTimeNetworkBattleAgent.DrawParameter.setDraw.ToString(), this._setDraw);
		dic.Add(RealTimeNetworkBattleAgent.NetworkPram.isSelf.ToString(), this._isSelf ? 1 : 0);
		return dic;
	}
}
