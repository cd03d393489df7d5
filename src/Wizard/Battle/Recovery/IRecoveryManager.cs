// Stands for the battle-data recovery side of a battle manager: what a resumed battle was recorded with and how it is replayed.
using System;

namespace Wizard.Battle.Recovery
{
	public interface IRecoveryManager
	{
		event Action OnStartRecovery;

		event Action OnEndDataRecovery;

		int RandomSeed { get; }

		// The recorded field id, or -1 when nothing was recorded.
		int BackGroundId { get; }

		bool HasMulliganInfo { get; }

		// Ticks of the moment the record was last written.
		long RecordTime { get; }

		VfxBase StartRecovery(BattleMgrBase battleMgr);

		string RecoveryPopSkillTargetCardName();
	}
}
