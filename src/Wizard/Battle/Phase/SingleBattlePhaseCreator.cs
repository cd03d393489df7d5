// Phase factory of a battle against the computer: the common phases.
namespace Wizard.Battle.Phase
{
	public class SingleBattlePhaseCreator : PhaseCreatorBase
	{
		public SingleBattlePhaseCreator(BattleMgrBase battleMgr) : base(battleMgr)
		{
		}
	}
}
