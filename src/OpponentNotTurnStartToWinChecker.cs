/*
 * Timer that raises OnOpponentNotTurnStartToWin once 100 seconds have passed since the checker's
 * start tick, then stops itself. Each check is skipped while disconnected or once the battle
 * finish status is no longer -1.
 */
using System;
using UnityEngine;

/// <summary>
/// 対戦相手がターンスタートを送って来ない
/// </summary>
public class OpponentNotTurnStartToWinChecker : NetworkBattleIntervalCheckerBase
{
	#region 定数

	private const float SEND_TURN_END_TO_VICTORY_INTERVAL = 100; // 通信遅延チェックの間隔

	#endregion

	#region メンバ変数
	private NetworkBattleManagerBase networkBattleManager;

	#endregion

	#region プロパティ
	public event Action OnOpponentNotTurnStartToWin;

	#endregion

	#region メソッド
	public OpponentNotTurnStartToWinChecker(NetworkBattleManagerBase manager)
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
		if (NetworkUtility.GetTimeSpanSecond(this.startTick) >= SEND_TURN_END_TO_VICTORY_INTERVAL)
		{
            if (OnOpponentNotTurnStartToWin != null)
            {
                OnOpponentNotTurnStartToWin();
            }
			// Stopping right after the event keeps it from firing again on later checks.
			this.StopChecker();
		}
	}
	#endregion
}
