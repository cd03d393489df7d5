// Recovery of a battle against the computer from its record file: the battle's set-up as recorded goes back into the data
// manager, with the computer opponent's AI (level, deck, style) as the practice page sets it.
namespace Wizard.Battle.Recovery
{
	public class SingleBattleRecoveryManager : RecoveryManagerBase
	{
		public SingleBattleRecoveryManager(string recoveryFilePath) : base(recoveryFilePath)
		{
			DataMgr dataMgr = RestoreSetup();
			dataMgr.SetCurrentEnemyDeckDataFromAIDeck(_record.ToIntOrDefault("enemy_class", 0), _record.ToIntOrDefault("enemy_ai_level", 0));
			dataMgr.LoadEnemyClassData();
		}
	}
}
