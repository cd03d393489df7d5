// Stands for the common mulligan flow: both sides' controllers, the player's submit, the opponent's swap, and the closing of the mulligan screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Mulligan
{
	/// <summary>
	/// Call InitMulligan first: it stores the mulligan screen and builds both side controllers from
	/// the battle manager singleton's player and enemy, and the later methods use PlayerMlgCtrl and
	/// m_OpponentMlgCtrl without null checks. MulliganStartDraw orders the two opening draws by who
	/// attacks first. Submit only marks the screen as submitted and raises OnSubmit; a subclass
	/// chooses when PlayerChangeCardVfx and EnemyChangeCardVfx run. Each change method asks its
	/// controller for the given-back cards, builds the swap effect, then records the mulligan on
	/// that side. CompleteMulligan closes the screen, and the stock lists read the current decks
	/// through the singleton.
	/// </summary>
	public abstract class MulliganMgrBase : IMulliganMgr
	{
		protected MulliganInfoControl m_MulliganInfo;
		protected OpponentMulliganCtrl m_OpponentMlgCtrl;
		protected IList<int> opponentIndexList;

		public event Action OnSubmit;

		public PlayerMulliganCtrl PlayerMlgCtrl { get; protected set; }

		public OpponentMulliganCtrl OpponentMlgCtrl { get { return m_OpponentMlgCtrl; } }

		public virtual VfxBase InitMulligan(MulliganInfoControl mulliganInfo, BattlePlayerView view)
		{
			m_MulliganInfo = mulliganInfo;
			BattleMgrBase battleMgr = BattleMgrBase.GetIns();
			PlayerMlgCtrl = new PlayerMulliganCtrl(battleMgr.BattlePlayer, mulliganInfo, view);
			m_OpponentMlgCtrl = new OpponentMulliganCtrl(battleMgr.BattleEnemy, mulliganInfo, true);
			return NullVfx.GetInstance();
		}

		// Both opening hands are drawn; the first attacker's side goes first.
		public VfxBase MulliganStartDraw(BattlePlayer battlePlayer, BattleEnemy battleEnemy, bool firstAttack, SkillProcessor skillProcessor)
		{
			VfxBase playerDraw = PlayerMlgCtrl.StartMulliganVfx(battlePlayer, skillProcessor);
			VfxBase enemyDraw = m_OpponentMlgCtrl.StartMulliganVfx(skillProcessor);
			// Both effects are built before the order is picked. With firstAttack true the
			// player's draw plays first; with false the enemy's does.
			return firstAttack ? SequentialVfxPlayer.Create(playerDraw, enemyDraw) : SequentialVfxPlayer.Create(enemyDraw, playerDraw);
		}

		public virtual VfxBase Submit(BattleMgrBase m_BtlMgrIns)
		{
			if (m_MulliganInfo != null)
			{
				// The screen is updated before the OnSubmit subscribers run, so they already see
				// IsSubmitted as true.
				m_MulliganInfo.OnMulliganSubmit();
			}
			if (OnSubmit != null)
			{
				OnSubmit();
			}
			return NullVfx.GetInstance();
		}

		// The player's given-back cards are recorded and swapped.
		public virtual VfxBase PlayerChangeCardVfx(BattleMgrBase btlMgrIns)
		{
			List<BattleCardBase> cards;
			List<int> indexes;
			// The cards decide both the swap and the record. The index list the record gets is the
			// received after-mulligan list when one was set, else the current hand's indices.
			PlayerMlgCtrl.GetAbandonCardList(btlMgrIns, out cards, out indexes);
			VfxBase vfx = PlayerMlgCtrl.SubmitMulliganVfx(cards);
			btlMgrIns.BattlePlayer.CallRecordingMulligan(cards, PlayerMlgCtrl.GetMulliganAfterCardIndexList());
			return vfx;
		}

		public virtual VfxBase EnemyChangeCardVfx(BattleMgrBase btlMgrIns)
		{
			List<BattleCardBase> cards;
			List<int> indexes;
			m_OpponentMlgCtrl.GetAbandonCardList(btlMgrIns, out cards, out indexes);
			// The enemy is passed as the owner so the stock comes from its deck.
			VfxBase vfx = m_OpponentMlgCtrl.SubmitMulliganVfx(cards, btlMgrIns.BattleEnemy);
			btlMgrIns.BattleEnemy.CallRecordingMulligan(cards, m_OpponentMlgCtrl.GetMulliganAfterCardIndexList());
			return vfx;
		}

		// The mulligan screen closes; its end handlers' effects follow.
		public virtual VfxBase CompleteMulligan(BattleMgrBase battleMgr)
		{
			// Without a stored screen, which means InitMulligan was not called, there is nothing
			// to close and no effect is returned.
			return (m_MulliganInfo != null) ? m_MulliganInfo.EndMulligan() : NullVfx.GetInstance();
		}

		// The deck cards a swap would take, top first.
		public List<BattleCardBase> GetPlayerMulliganStockList()
		{
			return StockOf(BattleMgrBase.GetIns().BattlePlayer);
		}

		public List<BattleCardBase> GetEnemyMulliganStockList()
		{
			return StockOf(BattleMgrBase.GetIns().BattleEnemy);
		}

		private static List<BattleCardBase> StockOf(BattlePlayerBase player)
		{
			// This is at most three cards: with 30 cards in the deck it gives the first 3, with 2
			// it gives both, and with an empty deck an empty list.
			return player.DeckCardList.Take(PlayerMulliganCtrl.FIRST_DRAW_COUNT).ToList();
		}

		public MulliganInfoControl GetMulliganInfo()
		{
			return m_MulliganInfo;
		}
	}
}
