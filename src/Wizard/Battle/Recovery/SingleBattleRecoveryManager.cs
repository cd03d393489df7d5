// Recovery of a battle against the computer from its record file.
namespace Wizard.Battle.Recovery
{
	public class SingleBattleRecoveryManager : RecoveryManagerBase
	{
		public SingleBattleRecoveryManager(string recoveryFilePath) : base(recoveryFilePath)
		{
		}
	}
}
