// Ends the player's draw: each drawn card still in the hand joins the hand view (a card that died on the way is destroyed).
using System.Collections.Generic;
using System.Linq;

namespace Wizard.Battle.View.Vfx
{
	public class PlayerEndDrawVfx : SequentialVfxPlayer
	{
		private const float InHandTime = 0.3f;

		public PlayerEndDrawVfx(IEnumerable<BattleCardBase> drawCards)
		{
			var parallel = ParallelVfxPlayer.Create();
			foreach (var drawCard in drawCards.ToList())
			{
				var player = drawCard.SelfBattlePlayer;
				if (player.HandCardList.Contains(drawCard))
				{
					parallel.Register(InstantVfx.Create(() =>
					{
						GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SET_CARD_TO_HAND);
						iTween.Stop(drawCard.BattleCardView.GameObject);
						player.BattleView.HandView.AddCardToView(drawCard.BattleCardView, InHandTime);
						player.HandControl.AttachCardView(drawCard.BattleCardView);
						drawCard.SetOnDraw(false);
					}));
				}
				else
				{
					parallel.Register(drawCard.DestroyInHand(null));
				}
			}
			Register(parallel);
			Register(WaitVfx.Create(InHandTime));
		}
	}
}
