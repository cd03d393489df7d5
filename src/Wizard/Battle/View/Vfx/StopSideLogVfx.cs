// Clears the side log of the card's owner.
namespace Wizard.Battle.View.Vfx
{
	public class StopSideLogVfx : VfxBase
	{
		private readonly BattleCardBase _card;

		public StopSideLogVfx(BattleCardBase card)
		{
			_card = card;
		}

		public override void Play()
		{
			var sideLog = ShowSideLogVfx.GetSideLog(_card);
			if (sideLog != null)
			{
				sideLog.RemoveAllLog();
			}
			IsEnd = true;
		}
	}
}
