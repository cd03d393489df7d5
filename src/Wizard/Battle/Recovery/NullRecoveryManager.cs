// Recovery manager of a battle that is not resumed: nothing recorded, so nothing is replayed.
using System;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Recovery
{
	public class NullRecoveryManager : IRecoveryManager
	{
		public event Action OnStartRecovery;

		public event Action OnEndDataRecovery;

		public int RandomSeed { get { return 0; } }

		public int BackGroundId { get { return -1; } }

		public bool HasMulliganInfo { get { return false; } }

		public long RecordTime { get { return 0; } }

		// Nothing to replay: the start and end events fire at once so listeners leave recovery mode.
		public VfxBase StartRecovery(BattleMgrBase battleMgr)
		{
			if (OnStartRecovery != null)
			{
				OnStartRecovery();
			}
			if (OnEndDataRecovery != null)
			{
				OnEndDataRecovery();
			}
			return NullVfx.GetInstance();
		}

		public string RecoveryPopSkillTargetCardName()
		{
			return string.Empty;
		}
	}
}
