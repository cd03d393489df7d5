// Effect manager of a recovered battle: while the record is replayed, queued effects are run to their end at once.
namespace Wizard.Battle.View.Vfx
{
	public class RecoveryVfxMgr : VfxMgr
	{
		private const int MAX_STEPS_PER_FRAME = 10000;
		private const float STEP = 1.0f;

		private bool _isRecovering;

		// true while the record is replayed (the recovery resource manager loads nothing then)
		public bool IsRecovering { get { return _isRecovering; } }

		public void StartDataRecovery()
		{
			_isRecovering = true;
		}

		public void EndDataRecovery()
		{
			_isRecovering = false;
		}

		public override void Update(float dt)
		{
			if (!_isRecovering)
			{
				base.Update(dt);
				return;
			}
			for (int i = 0; i < MAX_STEPS_PER_FRAME && _isRecovering; i++)
			{
				base.Update(STEP);
				if (IsEnd)
				{
					break;
				}
			}
		}
	}
}
