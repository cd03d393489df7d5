// Phase factory of the scripted tutorials: the tutorial deals the opening hands while loading and no cards are redrawn.
namespace Wizard.Battle.Phase
{
	public class StandardTutorialPhaseCreator : PhaseCreatorBase
	{
		public StandardTutorialPhaseCreator(BattleMgrBase battleMgr) : base(battleMgr)
		{
		}

		public override IPhase CreateFirstPhase()
		{
			var tutorial = _battleMgr as Wizard.Battle.Tutorial.TutorialBattleMgrBase;
			if (tutorial != null)
			{
				return new TutorialLoadingPhase(tutorial);
			}
			return base.CreateFirstPhase();
		}

		public override IPhase CreateMulliganPhase()
		{
			return new MulliganPhase(_battleMgr, false);
		}
	}
}
