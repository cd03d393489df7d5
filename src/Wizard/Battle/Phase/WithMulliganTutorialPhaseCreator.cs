// Phase factory of the tutorial that teaches the mulligan: tutorial loading, then a normal opening-hand draw and redraw.
namespace Wizard.Battle.Phase
{
	public class WithMulliganTutorialPhaseCreator : StandardTutorialPhaseCreator
	{
		public WithMulliganTutorialPhaseCreator(BattleMgrBase battleMgr) : base(battleMgr)
		{
		}

		public override IPhase CreateMulliganPhase()
		{
			_battleMgr.m_MulliganMgr = new Wizard.Battle.Mulligan.SingleMulliganMgr();
			return new MulliganPhase(_battleMgr, true);
		}
	}
}
