// Turns the detail card over (half a turn about its vertical axis), then tells the player view the turn is over.
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	public class ReverseCardVfx : SequentialVfxPlayer
	{
		private const float ReverseTime = 0.3f;

		public ReverseCardVfx(GameObject card)
		{
			Register(InstantVfx.Create(() =>
			{
				if (card != null)
				{
					iTween.RotateBy(card, iTween.Hash("y", 0.5f, "time", ReverseTime, "islocal", true));
				}
			}));
			Register(WaitVfx.Create(ReverseTime));
			Register(InstantVfx.Create(() =>
			{
				var battleMgr = BattleMgrBase.GetIns();
				if (battleMgr != null && battleMgr.BattlePlayer != null && battleMgr.BattlePlayer.PlayerBattleView != null)
				{
					battleMgr.BattlePlayer.PlayerBattleView.DetailReverseOver();
				}
			}));
		}
	}
}
