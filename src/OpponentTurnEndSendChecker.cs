/*
 * Timer that raises OnOpponentTurnEndSend once 95 seconds have passed since the start tick, then
 * stops itself. Unlike the two win checkers, only a disconnect suspends it; the battle finish
 * status is not checked.
 */
using System;

using Wizard;
using Wizard.Battle.View.Vfx;

public class OpponentTurnEndSendChecker : NetworkBattleIntervalCheckerBase
{
	#region 定数

	private const float TURN_END_OPPONENT_INTERVAL = 95; // 通信遅延チェックの間隔

	#endregion

	#region メンバ変数

	private NetworkBattleManagerBase networkBattleManager;

	#endregion

	#region プロパティ

	public event Action OnOpponentTurnEndSend;

	#endregion

	#region メソッド

	public OpponentTurnEndSendChecker(NetworkBattleManagerBase manager)
	{
		this.networkBattleManager = manager;
	}

    protected override void IntervakCheck()
	{
		base.IntervakCheck();

		if (this.networkBattleManager.disconnectToLoseChecker.IsDisconnect())
		{
			return;
		}

		if (NetworkUtility.GetTimeSpanSecond(this.startTick) >= TURN_END_OPPONENT_INTERVAL)
		{
			// 自分のターンエンド
            if (OnOpponentTurnEndSend != null)
            {
                OnOpponentTurnEndSend();
            }
			this.StopChecker();
		}
	}
	#endregion
}
