// Runs while the opponent's turn lasts: past the limit (and while the local connection is up) the server is told the opponent's turn is over.
public class OpponentTurnEndSender : NetworkBattleIntervalCheckerBase
{
	private const int TURN_END_OPPONENT_INTERVAL = 95;

	private readonly NetworkBattleMgr _battleMgr;
	private readonly NetworkBattleSender _sender;

	public OpponentTurnEndSender(NetworkBattleMgr battleMgr, NetworkBattleSender sender)
	{
		_battleMgr = battleMgr;
		_sender = sender;
		battleMgr.BattleEnemy.OnPlayerActive += StartChecker;
		battleMgr.BattlePlayer.OnTurnStart += StopChecker;
	}

	protected override void IntervakCheck()
	{
		base.IntervakCheck();
		if (_battleMgr.disconnectToLoseChecker.IsDisconnect())
		{
			return;
		}
		if (NetworkUtility.GetTimeSpanSecond(startTick) >= TURN_END_OPPONENT_INTERVAL)
		{
			StopChecker();
			_sender.SendTurnEndOppo();
		}
	}
}
