// Stands for the opponent's side of the mulligan: its opening draw (face down unless shown), and the swap it made, replayed from the hand it reports.
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Mulligan
{
	public class OpponentMulliganCtrl : PlayerMulliganCtrl
	{
		protected bool _isHideCard = true;
		protected readonly bool _isUseExchangeMark;
		protected readonly OpponentMulliganView _mulliganView;

		public OpponentMulliganCtrl(BattlePlayerBase player, MulliganInfoControl mulliganInfo, bool isUseExchangeMark) : base(player, mulliganInfo, null)
		{
			_isUseExchangeMark = isUseExchangeMark;
			_mulliganView = new OpponentMulliganView(mulliganInfo);
		}

		public virtual VfxBase StartMulliganVfx(SkillProcessor skillProcessor)
		{
			return StartMulliganVfx(_player, skillProcessor);
		}

		// The hand indices to tell the other side once the local player has submitted.
		public IList<int> GetOpponentIndexList()
		{
			BattleMgrBase battleMgr = BattleMgrBase.GetIns();
			return battleMgr.BattlePlayer.HandCardList.Select(c => c.Index).ToList();
		}

		// The opponent's given-back cards: its first draws that are not in the hand it reported.
		public List<BattleCardBase> GetEnemyAbandonList(BattleMgrBase battleMgr, IList<int> afterIndexList)
		{
			_mulliganAfterCardIndexList = (afterIndexList != null) ? afterIndexList.ToList() : new List<int>();
			List<BattleCardBase> cards;
			List<int> indexes;
			GetAbandonCardList(battleMgr, out cards, out indexes);
			return cards;
		}

		// Makes sure the opening draw is known before the swap is replayed (the draw may not have been shown yet).
		public void DrawFirstMulliganCard()
		{
			if (_firstDrawList.Count == 0)
			{
				_firstDrawList.AddRange(_player.HandCardList.Take(FIRST_DRAW_COUNT));
			}
		}

		protected override VfxBase _MulliganSwap(IDictionary<int, BattleCardBase> newList, IList<BattleCardBase> oldList)
		{
			return _CardSwapAndMoveToStaticPositionVfx(newList, oldList, false);
		}
	}
}
