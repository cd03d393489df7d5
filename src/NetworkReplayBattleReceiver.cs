/*
 * Receives replay battle data like the watch receiver, but converts each integer field by parsing
 * its string form.
 */
using System;

/// <summary>
/// リプレイ用ネットワーク対戦での受信
/// </summary>
public class NetworkReplayBattleReceiver : NetworkWatchBattleReceiver
{
	public NetworkReplayBattleReceiver(NetworkBattleManagerBase battlemgr) : base(battlemgr) { }

    protected override int ConvertToInt(System.Object intStr)
    {
        return int.Parse(intStr.ToString());
    }
}
