// The result of a battle: touch stops, the result screen starts for the winner's side, then OnSetupEnd fires.
using System;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Phase
{
	/// <summary>
	/// Update never returns a next phase, so this phase stays current until something else replaces
	/// it.
	/// </summary>
	public class ResultPhase : IResultPhase
	{
		private readonly BattleMgrBase _battleMgr;
		private readonly bool _winnerIsPlayer;

		public event Action OnSetupEnd;

		public ResultPhase(BattleMgrBase battleMgr, bool winnerIsPlayer)
		{
			_battleMgr = battleMgr;
			_winnerIsPlayer = winnerIsPlayer;
		}

		public VfxBase Setup()
		{
			// The work happens when the effect manager plays this instant effect, not when Setup
			// is called. Touch is switched off first so no input reaches the field while the
			// result is shown.
			return InstantVfx.Create(() =>
			{
				_battleMgr.BattlePlayer.PlayerBattleView.SetTouchable(false);
				if (_battleMgr.m_BattleResultControl != null)
				{
					_battleMgr.m_BattleResultControl.gameObject.SetActive(true);
					_battleMgr.m_BattleResultControl.StartUI(_winnerIsPlayer, _battleMgr.m_BattleCamera);
				}
				// OnSetupEnd still fires when there is no result control.
				if (OnSetupEnd != null)
				{
					OnSetupEnd();
				}
			});
		}

		public VfxWith<IPhase> Update(float dt)
		{
			return new VfxWith<IPhase>(NullVfx.GetInstance(), null);
		}

		public VfxBase Teardown()
		{
			return NullVfx.GetInstance();
		}

		public void Pause()
		{
		}
	}
}
