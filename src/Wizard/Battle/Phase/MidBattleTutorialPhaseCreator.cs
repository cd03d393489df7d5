// Phase factory of the story tutorials that start in the middle of a battle: the script sets life, play points and hands, so nothing is redrawn.
namespace Wizard.Battle.Phase
{
	public class MidBattleTutorialPhaseCreator : StandardTutorialPhaseCreator
	{
		public MidBattleTutorialPhaseCreator(BattleMgrBase battleMgr) : base(battleMgr)
		{
		}
	}
}
