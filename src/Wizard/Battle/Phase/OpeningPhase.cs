// The opening of a battle: the leaders and both sides' resources load, the field pans, the start banner plays, then the mulligan phase follows once the effects are done.
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Phase
{
	public class OpeningPhase : IPhase
	{
		protected readonly BattleMgrBase _battleMgr;
		private bool _isSetup;
		private bool _isDone;

		public OpeningPhase(BattleMgrBase battleMgr)
		{
			_battleMgr = battleMgr;
		}

		public virtual VfxBase Setup()
		{
			_isSetup = true;
			return new DefaultOpeningVfx(_battleMgr.BackGround);
		}

		public virtual VfxWith<IPhase> Update(float dt)
		{
			if (!_isSetup || _isDone || !_battleMgr.VfxMgr.IsEnd)
			{
				return new VfxWith<IPhase>(NullVfx.GetInstance(), null);
			}
			_isDone = true;
			return new VfxWith<IPhase>(NullVfx.GetInstance(), _battleMgr.PhaseCreator.CreateMulliganPhase());
		}

		public virtual VfxBase Teardown()
		{
			return NullVfx.GetInstance();
		}

		public virtual void Pause()
		{
		}
	}
}
