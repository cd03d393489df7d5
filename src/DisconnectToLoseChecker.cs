// Counts how long the local connection has been down; past the limit the battle is lost by disconnection.
using System;
using Wizard;

public class DisconnectToLoseChecker : NetworkBattleIntervalCheckerBase
{
	private const int DISCONNECT_LOSE_SECONDS = 60;

	private bool _isDisconnect;

	public event Action OnDisconnectLose;

	public bool IsDisconnect()
	{
		return _isDisconnect;
	}

	protected override void IntervakCheck()
	{
		base.IntervakCheck();
		bool isOpen = ToolboxGame.RealTimeNetworkBattle != null && ToolboxGame.RealTimeNetworkBattle.isOpen();
		if (isOpen)
		{
			_isDisconnect = false;
			startTick = DateTime.Now.Ticks;
			return;
		}
		_isDisconnect = true;
		if (NetworkUtility.GetTimeSpanSecond(startTick) >= DISCONNECT_LOSE_SECONDS)
		{
			StopChecker();
			Cute.EventExtension.Call(OnDisconnectLose);
		}
	}
}
