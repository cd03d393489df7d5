// Puts the player's drawn cards into the hand: each card object moves under the hand control, then joins the hand view.
using System.Collections.Generic;
using System.Linq;

namespace Wizard.Battle.View.Vfx
{
	public class PlayerDrawCardToHandVfx : ParallelVfxPlayer
	{
		private const float InHandTime = 0.3f;

		public PlayerDrawCardToHandVfx(IEnumerable<BattleCardBase> drawCards)
		{
			foreach (var card in drawCards.ToList())
			{
				var player = card.SelfBattlePlayer;
				var cardView = card.BattleCardView;
				Register(SequentialVfxPlayer.Create(new ChangePlayerHandCardParentVfx(cardView), InstantVfx.Create(() =>
				{
					player.BattleView.HandView.AddCardToView(cardView, InHandTime);
					player.HandControl.AttachCardView(cardView);
				})));
			}
		}

		// Moves a card object of the player's hand under the player's hand control (keeping where it is on screen).
		public class ChangePlayerHandCardParentVfx : VfxBase
		{
			private readonly BattleCardView _cardView;

			public ChangePlayerHandCardParentVfx(BattleCardView cardView)
			{
				_cardView = cardView;
			}

			public override void Play()
			{
				var battleMgr = BattleMgrBase.GetIns();
				if (battleMgr != null && _cardView.GameObject != null && battleMgr.BattlePlayer.HandControl != null)
				{
					_cardView.Transform.parent = battleMgr.BattlePlayer.HandControl.transform;
				}
				IsEnd = true;
			}
		}
	}
}
