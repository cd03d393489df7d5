// Recovery of a network battle from its record file.
namespace Wizard.Battle.Recovery
{
	public class NetworkBattleRecoveryManager : RecoveryManagerBase
	{
		public NetworkBattleRecoveryManager(string recoveryFilePath) : base(recoveryFilePath)
		{
		}
	}
}
