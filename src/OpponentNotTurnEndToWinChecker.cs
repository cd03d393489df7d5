/*
 * Timer that raises OnOpponentNotTurnEndToWin once 125 seconds have passed since the checker's
 * start tick, then stops itself. Each check is skipped while disconnected or once the battle
 * finish status is no longer -1.
 */
using System;

/// <summary>
/// 対戦相手がターンエンドを送って来ない
/// </summary>
public class OpponentNotTurnEndToWinChecker : NetworkBattleIntervalCheckerBase
{
	#region 定数

	private const float RECEIVE_TURNSTART_TO_VICTORY_INTERVAL = 125; // 通信遅延チェックの間隔

	#endregion

	#region メンバ変数

	private NetworkBattleManagerBase networkBattleManager;

	#endregion

	#region プロパティ

	public event Action OnOpponentNotTurnEndToWin;

	#endregion

	#region メソッド

	public OpponentNotTurnEndToWinChecker(NetworkBattleManagerBase manager)
	{
		this.networkBattleManager = manager;
	}

	protected override void IntervakCheck()
	{
		base.IntervakCheck();

		if (this.networkBattleManager.disconnectToLoseChecker.IsDisconnect() || this.networkBattleManager.GetbattleFinishStatus() != -1)
		{
			return;
		}

		// 指定時間を超えたかチェック
		if (NetworkUtility.GetTimeSpanSecond(this.startTick) >= RECEIVE_TURNSTART_TO_VICTORY_INTERVAL)
		{
            if (OnOpponentNotTurnEndToWin != null)
            {
                OnOpponentNotTurnEndToWin();
            }
			// Stopping right after the event keeps it from firing again on later checks.
			this.StopChecker();
		}
	}
	#endregion
}
