/*
 * Measures the seconds since startTick on each interval check. Once 95 seconds have passed, it
 * raises OnNotMulliganEndJudge and stops the checker, so the event fires once per run. IsTimeOver
 * applies the same threshold for callers that poll.
 */
using UnityEngine;
using System;

// マリガンしていない場合にゲーム開始時間を起算している
public class NotMulliganEndToJudgeChecker : NetworkBattleIntervalCheckerBase
{
    // 対戦待機時間（秒）
    private const float TURN_END_OPPONENT_INTERVAL = 95;

    public event Action OnNotMulliganEndJudge;

    /// <summary>
    /// 待ち時間を過ぎているか
    /// </summary>
    public bool IsTimeOver()
    {
        if ( NetworkUtility.GetTimeSpanSecond( startTick ) >= TURN_END_OPPONENT_INTERVAL )
        {
            return true;
        }
        return false;
    }

    protected override void IntervakCheck()
    {
        base.IntervakCheck();

        if ( NetworkUtility.GetTimeSpanSecond( startTick ) >= TURN_END_OPPONENT_INTERVAL )
        {
            Cute.EventExtension.Call( OnNotMulliganEndJudge );
            StopChecker();
        }
    }
}
