// Started when the server reports the opponent gone: unless the battle ends otherwise in time, the local player wins by the opponent's disconnection.
using System;

public class OpponentDisconnectToWinChecker : NetworkBattleIntervalCheckerBase
{
	private const int OPPONENT_DISCONNECT_WIN_SECONDS = 60;

	private readonly NetworkBattleMgr _battleMgr;

	public event Action OnOpponentDisconnectToWin;

	public OpponentDisconnectToWinChecker(NetworkBattleMgr battleMgr)
	{
		_battleMgr = battleMgr;
	}

	protected override void IntervakCheck()
	{
		base.IntervakCheck();
		if (_battleMgr.GetbattleFinishStatus() != (int)TaskManager.BattleFinishStatus.NotFinish)
		{
			StopChecker();
			return;
		}
		if (NetworkUtility.GetTimeSpanSecond(startTick) >= OPPONENT_DISCONNECT_WIN_SECONDS)
		{
			StopChecker();
			Cute.EventExtension.Call(OnOpponentDisconnectToWin);
		}
	}
}
