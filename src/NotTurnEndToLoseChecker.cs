// Started when the local player's turn begins; if the turn end is not sent within the limit, the local player loses (SendIntervalTrigger stops it on sending).
using System;

public class NotTurnEndToLoseChecker : NetworkBattleIntervalCheckerBase
{
	private const int TURN_LIMIT_SECONDS = 180;

	public event Action OnNotTurnEndLose;

	protected override void IntervakCheck()
	{
		base.IntervakCheck();
		if (NetworkUtility.GetTimeSpanSecond(startTick) >= TURN_LIMIT_SECONDS)
		{
			StopChecker();
			Cute.EventExtension.Call(OnNotTurnEndLose);
		}
	}
}
