// Stands for the local player's side of the mulligan: the opening draw, the cards marked to give back, and the swap with cards from the deck.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Mulligan
{
	public class PlayerMulliganCtrl : MulliganCtrl
	{
		public const int FIRST_DRAW_COUNT = 3;

		protected readonly BattlePlayerBase _player;
		protected readonly MulliganInfoControl _mulliganInfo;
		protected readonly BattlePlayerView _view;
		protected readonly List<BattleCardBase> _firstDrawList = new List<BattleCardBase>();
		protected readonly List<BattleCardBase> _abandonList = new List<BattleCardBase>();
		protected List<int> _mulliganAfterCardIndexList;

		public PlayerMulliganCtrl(BattlePlayerBase player, MulliganInfoControl mulliganInfo, BattlePlayerView view)
		{
			_player = player;
			_mulliganInfo = mulliganInfo;
			_view = view;
		}

		public List<BattleCardBase> GetFirstDrawList()
		{
			return _firstDrawList;
		}

		// Draws the opening hand (up to three cards) and remembers it as the cards the mulligan may give back.
		public override VfxBase StartMulliganVfx(BattlePlayerBase battlePlayer, SkillProcessor skillProcessor)
		{
			int count = FIRST_DRAW_COUNT - battlePlayer.HandCardList.Count;
			VfxBase vfx = (count > 0) ? battlePlayer.DrawDeckToHand(count, skillProcessor).Vfx : NullVfx.GetInstance();
			_firstDrawList.Clear();
			_firstDrawList.AddRange(battlePlayer.HandCardList.Take(FIRST_DRAW_COUNT));
			return vfx;
		}

		// Marks a first-draw card to be given back (or kept again); index is its place in the opening hand.
		public VfxBase MoveCardToStaticPosition(BattleCardBase card, int index, bool toAbandon)
		{
			_abandonList.Remove(card);
			if (toAbandon)
			{
				_abandonList.Add(card);
			}
			return NullVfx.GetInstance();
		}

		// The hand indices after the mulligan, when they come from the server (watching).
		public void SetMulliganAfterCardIndexList(List<int> list)
		{
			_mulliganAfterCardIndexList = list;
		}

		public List<int> GetMulliganAfterCardIndexList()
		{
			return _mulliganAfterCardIndexList ?? _player.HandCardList.Select(c => c.Index).ToList();
		}

		// The cards given back and their places in the hand; with a received after-list it decides, else the marks do.
		public void GetAbandonCardList(BattleMgrBase battleMgr, out List<BattleCardBase> cards, out List<int> indexes)
		{
			cards = (_mulliganAfterCardIndexList != null)
				? _firstDrawList.Where(c => !_mulliganAfterCardIndexList.Contains(c.Index)).ToList()
				: _abandonList.Where(c => _player.HandCardList.Contains(c)).ToList();
			indexes = cards.Select(c => _player.HandCardList.IndexOf(c)).ToList();
		}

		// Swaps the given-back cards for cards from the deck (the received ones when known, else from the top).
		public VfxBase SubmitMulliganVfx(IList<BattleCardBase> abandonCards, BattlePlayerBase player = null)
		{
			BattlePlayerBase owner = player ?? _player;
			List<BattleCardBase> stock = (_mulliganAfterCardIndexList != null)
				? owner.DeckCardList.Where(c => _mulliganAfterCardIndexList.Contains(c.Index)).ToList()
				: owner.DeckCardList.Where(c => !owner.HandCardList.Contains(c)).Take(abandonCards.Count).ToList();
			if (stock.Count < abandonCards.Count)
			{
				return NullVfx.GetInstance();
			}
			_abandonList.Clear();
			return MulliganCardChange(abandonCards, stock, owner);
		}

		protected override VfxBase MulliganVfx(IDictionary<int, BattleCardBase> newList, IList<BattleCardBase> oldList)
		{
			return _MulliganSwap(newList, oldList);
		}

		protected virtual VfxBase _MulliganSwap(IDictionary<int, BattleCardBase> newList, IList<BattleCardBase> oldList)
		{
			return _CardSwapAndMoveToStaticPositionVfx(newList, oldList, true);
		}

		// After the swap the first-draw list holds the new hand cards; on screen each given-back card's object goes back to the
		// deck's holder and the new card takes its place in the hand, and the hand's marks are refreshed.
		protected VfxBase _CardSwapAndMoveToStaticPositionVfx(IDictionary<int, BattleCardBase> newList, IList<BattleCardBase> oldList, bool isPlayer)
		{
			foreach (BattleCardBase old in oldList)
			{
				_firstDrawList.Remove(old);
			}
			_firstDrawList.AddRange(newList.Values);
			List<BattleCardBase> olds = oldList.ToList(), news = newList.Values.ToList();
			return InstantVfx.Create(() =>
			{
				BattleMgrBase battleMgr = BattleMgrBase.GetIns();
				GameObject holder = _player.IsPlayer ? battleMgr.m_CardHolder : battleMgr.m_ECardHolder;
				for (int i = 0; i < olds.Count; i++)
				{
					_player.BattleView.HandView.Replacement(olds[i].BattleCardView, news[i].BattleCardView, SwapTime);
					olds[i].BattleCardView.Transform.parent = holder.transform;
					olds[i].BattleCardView.Transform.localPosition = Vector3.zero;
				}
				_player.UpdateHandCardsPlayability(!isPlayer);
			});
		}

		private const float SwapTime = 0.3f;
	}
}
