/*
 * Mulligan manager for battles with no card swap. Each step returns the shared null effect at
 * once, and every getter returns null, so callers must handle a null controller, null lists and
 * null info. OnSubmit is declared but never raised here.
 */
using System;
using System.Collections.Generic;
using Wizard.Battle.View;

namespace Wizard.Battle.Mulligan {

	//何もしないマリガンマネージャー
	public class NullMulliganMgr : IMulliganMgr{
		public event Action OnSubmit;
		public NullMulliganMgr() {
		}

		public PlayerMulliganCtrl PlayerMlgCtrl {
			get {return null;}
		}

		// マリガン開始前に必要な情報を与える。
		public VfxBase InitMulligan(MulliganInfoControl mulliganInfo, BattlePlayerView view)
		{
			return View.Vfx.NullVfx.GetInstance();
		}

		//提出ボタンが押された
		public VfxBase Submit(BattleMgrBase m_BtlMgrIns) {
			return View.Vfx.NullVfx.GetInstance();
		}
		
		//敵が手札を交換するアニメ
		public VfxBase EnemyChangeCardVfx(BattleMgrBase m_BtlMgrIns) {
			return View.Vfx.NullVfx.GetInstance();
		}
		
		//マリガンが完了してバトルを開始する時のVFX
		public VfxBase CompleteMulligan(BattleMgrBase m_BtlMgrIns) {
			return View.Vfx.NullVfx.GetInstance();
		}

		/// <summary>
		/// Ignores all four arguments and returns the null effect without drawing.
		/// </summary>
		public VfxBase MulliganStartDraw(BattlePlayer battlePlayer,BattleEnemy battleEnemy,bool firstAttack,SkillProcessor skillProcessor) {
			return View.Vfx.NullVfx.GetInstance();
		}
		public List<BattleCardBase> GetPlayerMulliganStockList() {
			return null;
		}

		public List<BattleCardBase> GetEnemyMulliganStockList() {
			return null;
		}
		public MulliganInfoControl GetMulliganInfo() {
			return null;
		}
	}
}
