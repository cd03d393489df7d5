// The evolution drag in a tutorial: only the follower the current evolution step names can be chosen.
using Wizard.Battle.Resource;
using Wizard.Battle.Touch;

namespace Wizard.Battle.Tutorial
{
	public class TutorialEvolutionTouchProcessor : EvolutionTouchProcessor
	{
		private readonly TutorialBattleMgrBase _tutorialBattleMgr;

		public TutorialEvolutionTouchProcessor(TutorialBattleMgrBase tutorialBattleMgr, InputMgr inputMgr, IBattleResourceMgr resourceMgr, bool isDetailEvolution = false)
			: base(tutorialBattleMgr, inputMgr, resourceMgr, isDetailEvolution)
		{
			_tutorialBattleMgr = tutorialBattleMgr;
		}

		protected override bool CanSelect(BattleCardBase target)
		{
			// The card's own can-evolve check follows the dialogue step, so the drag step asks the tutorial directly.
			return target.IsPlayer && _battleMgr.CanEvolve(target)
				&& _tutorialBattleMgr.IsCardSelectableDuringCurrentAction(target, TutorialAction.ActionType.EVOLVE_DRAG);
		}
	}
}
