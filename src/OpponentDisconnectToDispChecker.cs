// Shows "the opponent is disconnected" when nothing was heard from the opponent for a while; each received message restarts it (StartChecker), which also clears the message.
using System;

public class OpponentDisconnectToDispChecker : NetworkBattleIntervalCheckerBase
{
	private const int DISP_SECONDS = 30;

	private bool _isDisp;

	public event Action OnDisp;
	public event Action OnErase;

	// needed by ReceiveIntervalTrigger: the opponent is back, so the count stops and a shown message goes.
	public void ResetChecker()
	{
		StopChecker();
		if (_isDisp)
		{
			_isDisp = false;
			Cute.EventExtension.Call(OnErase);
		}
	}

	protected override void IntervakCheck()
	{
		base.IntervakCheck();
		if (_isDisp && NetworkUtility.GetTimeSpanSecond(startTick) < DISP_SECONDS)
		{
			_isDisp = false;
			Cute.EventExtension.Call(OnErase);
		}
		else if (!_isDisp && NetworkUtility.GetTimeSpanSecond(startTick) >= DISP_SECONDS)
		{
			_isDisp = true;
			Cute.EventExtension.Call(OnDisp);
		}
	}
}
