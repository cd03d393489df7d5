// After each received message of a network battle, moves the opponent's timers: a disconnect report starts the counts to the message and to a win, any other message shows the opponent is back.
using NetworkDataURI = RealTimeNetworkBattleAgent.NetworkDataURI;

public class ReceiveIntervalTrigger
{
	public static void ReceiveDataCheck(NetworkBattleMgr networkBattleMgr, NetworkBattleData networkBattleData)
	{
		NetworkBattleReceiver.ReceiveData receiveData = networkBattleData.GetReceiveData();
		if (receiveData == null || networkBattleMgr.GetbattleFinishStatus() != (int)TaskManager.BattleFinishStatus.NotFinish)
		{
			return;
		}

		if (receiveData.dataUri == NetworkDataURI.OppoDisconnect)
		{
			// The server reports the opponent gone: after a while the message shows, later the local player wins.
			if (!networkBattleMgr.opponentDisconnectToWinChecker.IsChecking)
			{
				networkBattleMgr.opponentDisconnectToWinChecker.StartChecker();
				networkBattleMgr.opponentDisconnectToDispChecker.StartChecker();
			}
			return;
		}

		// Any other message comes from a present opponent.
		if (networkBattleMgr.opponentDisconnectToWinChecker.IsChecking)
		{
			networkBattleMgr.opponentDisconnectToWinChecker.StopChecker();
			networkBattleMgr.opponentDisconnectToDispChecker.ResetChecker();
		}

		switch (receiveData.dataUri)
		{
		case NetworkDataURI.TurnStart:
			TaskManager.GetInstance().AccumulateTraceLog("ReceiveTurnStart " + networkBattleMgr.TurnCount);
			break;
		case NetworkDataURI.TurnEndActions:
		case NetworkDataURI.TurnEnd:
			// The opponent ended its turn itself, so it need not be ended for it.
			networkBattleMgr.opponentTurnEndSender.StopChecker();
			break;
		}
	}
}
