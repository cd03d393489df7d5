// The played card shrinks away from the play queue before its spell or summon resolves.
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	public class PlayCardDisappearVfx : SequentialVfxPlayer
	{
		private const float DisappearTime = 0.2f;

		public PlayCardDisappearVfx(BattleCardView cardView)
		{
			Register(InstantVfx.Create(() =>
			{
				if (cardView.GameObject != null)
				{
					iTween.Stop(cardView.GameObject);
					iTween.ScaleTo(cardView.GameObject, iTween.Hash("scale", Vector3.zero, "time", DisappearTime));
				}
			}));
			Register(WaitVfx.Create(DisappearTime));
			Register(InstantVfx.Create(() =>
			{
				if (cardView.GameObject != null)
				{
					iTween.Stop(cardView.GameObject); // the shrink ends with its wait (a resumed battle's replay runs the wait at once)
					cardView.GameObject.SetActive(false);
					cardView.Transform.localScale = Vector3.one;
				}
				cardView.isCardQueuedToBePlayed = false;
			}));
		}
	}
}
