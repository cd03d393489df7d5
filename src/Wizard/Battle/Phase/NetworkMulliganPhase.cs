// Mulligan of a network battle: the opening hands are drawn, the player's redraw is sent through the network mulligan manager,
// the opponent's redraw is replayed when it arrives, and the battle starts when the end of the mulligan is received.
using System.Collections.Generic;
using Wizard.Battle.Mulligan;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Phase
{
	public class NetworkMulliganPhase : MulliganPhase
	{
		private readonly NetworkBattleMgr _networkBattleMgr;
		private readonly NetworkMulliganMgr _networkMulliganMgr;

		public NetworkMulliganPhase(NetworkBattleMgr battleMgr) : base(battleMgr)
		{
			_networkBattleMgr = battleMgr;
			_networkMulliganMgr = new NetworkMulliganMgr(battleMgr.NetworkSender);
			battleMgr.m_MulliganMgr = _networkMulliganMgr;
			battleMgr.OperateReceive.OnEndMulligan += EndMulligan;
			battleMgr.OperateReceive.OnReceiveOpponentMulligan += ReceiveOpponentMulligan;
		}

		// The battle starts from EndMulligan, when the opponent's side is known, not from the local submit.
		public override VfxWith<IPhase> Update(float dt)
		{
			UpdateOperation();
			return new VfxWith<IPhase>(NullVfx.GetInstance(), null);
		}

		public override VfxBase Teardown()
		{
			_networkBattleMgr.OperateReceive.OnEndMulligan -= EndMulligan;
			_networkBattleMgr.OperateReceive.OnReceiveOpponentMulligan -= ReceiveOpponentMulligan;
			return base.Teardown();
		}

		private VfxBase EndMulligan()
		{
			_networkBattleMgr.ClearRegisterCardList();
			return _networkMulliganMgr.CompleteMulligan(_networkBattleMgr);
		}

		private VfxBase ReceiveOpponentMulligan(List<int> mulliganAfterCardIndexes)
		{
			_networkMulliganMgr.SetOpponentHandCardIndexList(mulliganAfterCardIndexes);
			return _networkMulliganMgr.EnemyChangeCardVfx(_networkBattleMgr);
		}
	}
}
