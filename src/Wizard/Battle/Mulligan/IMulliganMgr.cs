// Stands for the opening-hand redraw (mulligan) of a battle: set-up, the player's submit, the opponent's swap and the finish.
using System;
using System.Collections.Generic;
using Wizard.Battle.View;

namespace Wizard.Battle.Mulligan
{
	public interface IMulliganMgr
	{
		event Action OnSubmit;

		PlayerMulliganCtrl PlayerMlgCtrl { get; }

		VfxBase InitMulligan(MulliganInfoControl mulliganInfo, BattlePlayerView view);

		VfxBase Submit(BattleMgrBase m_BtlMgrIns);

		VfxBase EnemyChangeCardVfx(BattleMgrBase m_BtlMgrIns);

		VfxBase CompleteMulligan(BattleMgrBase m_BtlMgrIns);

		VfxBase MulliganStartDraw(BattlePlayer battlePlayer, BattleEnemy battleEnemy, bool firstAttack, SkillProcessor skillProcessor);

		List<BattleCardBase> GetPlayerMulliganStockList();

		List<BattleCardBase> GetEnemyMulliganStockList();

		MulliganInfoControl GetMulliganInfo();
	}
}
