// Stands for a regular network battle on the newer base: the local player's moves are sent, the opponent's are received and carried out.
using Wizard.BattleMgr;

public class NetworkStandardBattleMgr : NetworkBattleManagerBase
{
	public NetworkStandardBattleMgr(IBattleMgrContentsCreator contentsCreator) : base(contentsCreator)
	{
		TouchControl = new NetworkTouchControl(this, m_BattleCamera, m_BackGround);
		OperateMgr.SetTouchControl(TouchControl);
		networkBattleData = new NetworkBattleData(this);
		NetworkSender = new NetworkBattleSender(this, registerCardList, registerUnapprovedList, networkBattleData, new NetworkConsistency(this));
		// The existing receiver and card-event classes take the older NetworkBattleMgr, so this manager carries out received operations through OperateReceive only.
		OperateReceive = new OperateReceive(this, registerCardList, OperateMgr, networkBattleData);
		TouchControl.OnTouchCard += card =>
		{
			if (card != null)
			{
				NetworkSender.SendTouch(card.Index, card.IsPlayer);
			}
		};
		opponentDisconnectToDispChecker.OnDisp += () => DispOpponentDisconnect(true);
		opponentDisconnectToDispChecker.OnErase += () => DispOpponentDisconnect(false);
		disconnectToDispChecker.OnDisp += () => StartDisconnect(true);
		disconnectToDispChecker.OnErase += () => StartDisconnect(false);
	}

	protected override void SetupEvent()
	{
		base.SetupEvent();
		BattlePlayer.OnTurnStart += () => NetworkSender.SendTurnStart();
	}
}
