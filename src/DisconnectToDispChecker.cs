// Watches the local connection once a second: while it is down the "disconnected" message shows, and it goes when the connection is back.
using System;
using Wizard;

public class DisconnectToDispChecker : NetworkBattleIntervalCheckerBase
{
	private bool _isDisp;

	public event Action OnDisp;
	public event Action OnErase;

	protected override void IntervakCheck()
	{
		base.IntervakCheck();
		bool isOpen = ToolboxGame.RealTimeNetworkBattle != null && ToolboxGame.RealTimeNetworkBattle.isOpen();
		if (!isOpen && !_isDisp)
		{
			_isDisp = true;
			Cute.EventExtension.Call(OnDisp);
		}
		else if (isOpen && _isDisp)
		{
			_isDisp = false;
			Cute.EventExtension.Call(OnErase);
		}
	}
}
