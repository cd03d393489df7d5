/// <summary>
/// Reacts to an outgoing send URI. FirstCard marks the first card as sent unless the mulligan timer
/// is over. TurnStart records turn counts of 1 or more for trace logs. TurnEnd stops the
/// not-turn-end checker.
/// </summary>
public class SendIntervalTrigger
{
    public SendIntervalTrigger()
    {
    }

	public static void SendDataCheck(NetworkBattleMgr networkBattleManager, RealTimeNetworkBattleAgent.NetworkDataURI sendUri)
    {
		switch(sendUri)
		{
			case RealTimeNetworkBattleAgent.NetworkDataURI.FirstCard:
				if(!networkBattleManager.notMulliganEndToJudgeChecker.IsTimeOver())
				{
					networkBattleManager.IsSendFirstCard = true;
				}
				break;

			case RealTimeNetworkBattleAgent.NetworkDataURI.TurnStart:
                int turn = networkBattleManager.TurnCount;
				if(turn >= 1)
				{
					TaskManager.GetInstance().SetLastTraceLogTurn(turn);
				}
				break;
			case RealTimeNetworkBattleAgent.NetworkDataURI.TurnEnd:
				networkBattleManager.notTurnEndToLoseChecker.StopChecker();
				break;
		}
    }
}
