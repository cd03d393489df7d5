// A field card turns into another: the morph effect plays, then the new card takes the old card's place on the field.
namespace Wizard.Battle.View.Vfx
{
	public class MetamorphoseInPlayCardVfx : SequentialVfxPlayer
	{
		public MetamorphoseInPlayCardVfx(Skill_metamorphose.CardPair cardPair, VfxBase morphVfx)
		{
			var oldCard = cardPair.oldCard;
			var newCard = cardPair.newCard;
			Register(morphVfx);
			Register(InstantVfx.Create(() =>
			{
				var oldView = oldCard.BattleCardView;
				var newView = newCard.BattleCardView;
				if (oldView == null || newView == null || newView.GameObject == null)
				{
					return;
				}
				var inPlayView = newCard.SelfBattlePlayer.BattleView.InPlayView;
				inPlayView.AttachCardView(newView);
				if (oldView.GameObject != null)
				{
					newView.Transform.position = oldView.Transform.position;
					newView.Transform.rotation = oldView.Transform.rotation;
					oldView.GameObject.SetActive(false);
				}
				newView.GameObject.SetActive(true);
				inPlayView.RemoveCardFromView(oldView, 0f);
				inPlayView.AddCardToView(newView, 0.1f);
			}));
			Register(newCard.CreateMaskCardInPlayVfx());
		}
	}
}
