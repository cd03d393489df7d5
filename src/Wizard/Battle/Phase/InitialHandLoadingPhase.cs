// Loading phase of a scripted battle whose manager deals the opening hands itself: the deal plays before loading ends.
using System;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Phase
{
	public class InitialHandLoadingPhase : LoadingPhase
	{
		private readonly BattleMgrBase _battleMgr;
		private readonly Func<VfxBase> _dealInitialHand;

		public InitialHandLoadingPhase(BattleMgrBase battleMgr, Func<VfxBase> dealInitialHand) : base(battleMgr)
		{
			_battleMgr = battleMgr;
			_dealInitialHand = dealInitialHand;
		}

		public override VfxBase Teardown()
		{
			return SequentialVfxPlayer.Create(_dealInitialHand(), new BattleLoadingEndVfx(_battleMgr));
		}
	}
}
