// Decides whether a received message may be carried out: nothing more once the result shows, except the messages that end the battle.
public class OperateReceiveChecker
{
	private readonly NetworkBattleMgr _battleMgr;
	private readonly NetworkBattleData _networkBattleData;

	public OperateReceiveChecker(NetworkBattleMgr battleMgr, NetworkBattleData networkBattleData)
	{
		_battleMgr = battleMgr;
		_networkBattleData = networkBattleData;
	}

	public bool IsOperateReceive()
	{
		NetworkBattleReceiver.ReceiveData data = _networkBattleData.GetReceiveData();
		if (data == null)
		{
			return false;
		}
		switch (data.dataUri)
		{
		case RealTimeNetworkBattleAgent.NetworkDataURI.BattleFinish:
		case RealTimeNetworkBattleAgent.NetworkDataURI.End:
		case RealTimeNetworkBattleAgent.NetworkDataURI.Retire:
			return true;
		}
		return _battleMgr.GetState() != BattleMgrBase.STATE_TYPE.RESULT;
	}
}
