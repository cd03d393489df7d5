// Ends the evolution choice: the player's field cards drop their choice highlight and show their normal state again.
namespace Wizard.Battle.View.Vfx
{
	public class StopEvolutionChoiceEffectVfx : VfxBase
	{
		public override void Play()
		{
			var battleMgr = BattleMgrBase.GetIns();
			if (battleMgr != null && battleMgr.BattlePlayer != null)
			{
				foreach (var card in battleMgr.BattlePlayer.InPlayCards)
				{
					if (card.BattleCardView != null && card.BattleCardView.GameObject != null)
					{
						card.BattleCardView.ShowInPlayFrameEffect(false);
						card.BattleCardView.UpdateMovability();
					}
				}
			}
			IsEnd = true;
		}
	}
}
